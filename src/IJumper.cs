/// <summary>
/// Declares a jump split into StartJump and EndJump calls, plus a single Jump.
/// </summary>
public interface IJumper
{
    void StartJump();
    void EndJump();
    void Jump();
}
