/// <summary>
/// Raises or lowers MaxHp on the running stats by a signed amount; StatsCalculator clamps Hp to the
/// new MaxHp after all modifiers have run.
/// </summary>
public class MaxHPModifier : StatModifier
{
    private int _maxHPChangeValue;

    public MaxHPModifier(int maxHPToAdd)
    {
        Priority = 10;
        _maxHPChangeValue = maxHPToAdd;
        IsGood = _maxHPChangeValue > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.MaxHp += _maxHPChangeValue;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        return (_maxHPChangeValue > 0 ? DC.Increase : DC.Reduces) +
            $"максимальное здоровье на {System.Math.Abs(_maxHPChangeValue)}";
    }
}
