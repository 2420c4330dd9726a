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
        // The prefix is chosen by sign; the number is printed as stored, so a reduction shows a
        // negative amount.
        return (_blackMagicProtectionToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"защиту от темной магии на {_blackMagicProtectionToAdd}";
    }
}
