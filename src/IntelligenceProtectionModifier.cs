/// <summary>
/// Adds a signed amount to intelligence protection in the defense stats, changing currentStats in
/// place and returning that same object; baseStats is ignored.
/// </summary>
public class IntelligenceProtectionModifier : StatModifier
{
    private int _intelligenceProtectionToAdd;

    public IntelligenceProtectionModifier(int intelligenceProtectionModifier)
    {
        // Every modifier subclass here uses priority 10, and IsGood follows the sign, so zero
        // counts as not good.
        Priority = 10;
        _intelligenceProtectionToAdd = intelligenceProtectionModifier;
        IsGood = _intelligenceProtectionToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DefenseStats.IntelligenceProtection += _intelligenceProtectionToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // Prefix picked by sign; a negative amount loses its minus in the text.
        return (_intelligenceProtectionToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"защиту от интеллекта на {System.Math.Abs(_intelligenceProtectionToAdd)}";
    }
}
