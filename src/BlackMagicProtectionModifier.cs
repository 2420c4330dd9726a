public class BlackMagicProtectionModifier : StatModifier
{
    private int _blackMagicProtectionToAdd;

    public BlackMagicProtectionModifier(int blackMagicProtectionModifier)
    {
        Priority = 10;
        _blackMagicProtectionToAdd = blackMagicProtectionModifier;
        // A zero or negative value marks this modifier as not good.
        IsGood = _blackMagicProtectionToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DefenseStats.BlackMagicProtection += _blackMagicProtectionToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // The prefix is chosen by sign; the number is printed without its sign, so a reduction
        // does not read as a double negative.
        return (_blackMagicProtectionToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"защиту от темной магии на {System.Math.Abs(_blackMagicProtectionToAdd)}";
    }
}
