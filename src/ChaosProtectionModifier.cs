public class ChaosProtectionModifier : StatModifier
{
    private int _chaosProtectionToAdd;

    public ChaosProtectionModifier(int chaosProtectionModifier)
    {
        Priority = 10;
        _chaosProtectionToAdd = chaosProtectionModifier;
        // A zero or negative amount makes IsGood false.
        IsGood = _chaosProtectionToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DefenseStats.ChaosProtection += _chaosProtectionToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // The prefix is chosen by sign and the amount is printed without its sign, e.g. -3 prints
        // as "3".
        return (_chaosProtectionToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"защиту от хаоса на {System.Math.Abs(_chaosProtectionToAdd)}";
    }
}
