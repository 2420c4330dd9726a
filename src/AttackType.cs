/// <summary>
/// Names three attack types: Chaos, BlackMagic and Intelligence.
/// </summary>
public enum AttackType
{
    Chaos,
    BlackMagic,
    Intelligence,
}
