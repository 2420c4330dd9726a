public class BlackMagicModifier : StatModifier
{
    private int _blackMagicToAdd;

    public BlackMagicModifier(int blackMagicModifier)
    {
        Priority = 10;
        _blackMagicToAdd = blackMagicModifier;
        // Zero counts as not good, so a zero modifier is classed with the penalties.
        IsGood = _blackMagicToAdd > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.DamageStats.BlackMagic += _blackMagicToAdd;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        // The sign of the value picks the verb prefix; the amount after it is printed without its
        // sign.
        return (_blackMagicToAdd > 0 ? DC.Increase : DC.Reduces) +
            $"темную магию на {System.Math.Abs(_blackMagicToAdd)}";
    }
}
