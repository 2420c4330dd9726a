/// <summary>
/// Adds a signed amount to intelligence in the damage stats; positive counts as good, and zero or
/// negative gets the reduce prefix with the amount printed without its sign.
/// </summary>
public class IntelligenceModifier : StatModifier
{
    private int _intToAdd;

    public IntelligenceModifier(int intModifier)
    {
        Priority = 10;
        _intToAdd = intModifier;
        IsGood = _intToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DamageStats.Intelligence += _intToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // Prefix chosen by sign; amount printed without its sign.
        return (_intToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"интелект на {System.Math.Abs(_intToAdd)}";
    }
}
