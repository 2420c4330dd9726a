/// <summary>
/// Adds a signed amount to magic protection in the defense stats; MagicProtection() exposes the raw
/// amount, and the description prints it unsigned after a prefix chosen by sign.
/// </summary>
public class MagicProtectionModifier : StatModifier
{
    private int _value;

    public MagicProtectionModifier(int value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DefenseStats.MagicProtection += _value;
        return currentStats;
    }

    public int MagicProtection()
    {
        return _value;
    }

    public override string GenerateDescription()
    {
        return (_value > 0 ? DC.Increase : DC.Reduces) +
            $"магическую защиту на {System.Math.Abs(_value)}";
    }
}
