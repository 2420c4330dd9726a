/// <summary>
/// Declares a bullet set up from BulletData through Init and reset by Restart.
/// </summary>
public interface IBullet
{
    void Init(BulletData bulletData);

    void Restart();
}
