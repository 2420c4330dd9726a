/// <summary>
/// Adds a signed amount to the chaos damage stat of the running stats and describes it; zero counts
/// as not good and gets the reduce prefix, reading "0".
/// </summary>
public class ChaosModifier : StatModifier
{
    private int _chaosToAdd;

    public ChaosModifier(int chaosModifier)
    {
        Priority = 10;
        _chaosToAdd = chaosModifier;
        IsGood = _chaosToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DamageStats.Chaos += _chaosToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // Prefix depends on sign; the value without its minus follows.
        return (_chaosToAdd > 0 ? DC.Increase : DC.Reduces) +
        $"хаос на {System.Math.Abs(_chaosToAdd)}";
    }
}
