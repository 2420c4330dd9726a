/// <summary>
/// Adds a signed amount to physical protection in the defense stats; PhysicalProtection() returns
/// the raw amount, and zero is treated as not good and described with the reduce prefix.
/// </summary>
public class PhysicalProtectionModifier : StatModifier
{
    private int _value;

    public PhysicalProtectionModifier(int value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DefenseStats.PhysicalProtection += _value;
        return currentStats;
    }

    public int PhysicalProtection()
    {
        return _value;
    }

    public override string GenerateDescription()
    {
        return (_value > 0 ? DC.Increase : DC.Reduces) +
            $"физическую защиту на {System.Math.Abs(_value)}";
    }
}
