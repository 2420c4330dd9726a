/// <summary>
/// Adds a signed amount to MoveSpeed on the running stats and returns that same object; the
/// description pairs a sign-chosen prefix with the unsigned amount, so -2 reads as "2".
/// </summary>
public class SpeedModifier : StatModifier
{
    private int _speedToAdd;

    public SpeedModifier(int speedModifier)
    {
        Priority = 10;
        _speedToAdd = speedModifier;
        IsGood = _speedToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.MoveSpeed += _speedToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // Prefix by sign; the amount without its sign follows it.
        return (_speedToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"скорость на {System.Math.Abs(_speedToAdd)}";
    }
}
