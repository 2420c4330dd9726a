/// <summary>
/// Shifts current Hp by a signed amount. Positive amounts read as restoring health, while zero and
/// negative ones take the damage wording with the number printed as is, sign included.
/// </summary>
public class HpModifier : StatModifier
{
    private int _value;

    public HpModifier(int value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override Stats Apply(Stats baseStats, Stats currentStats)
    {
        currentStats.Hp += _value;
        return currentStats;
    }

    public override string GenerateDescription()
    {
        if (_value > 0)
        {
            return $" +\u00A0Восстанавливает {_value} здоровья";
        }
        else
        {
            return $" +\u00A0Наносит {_value} урона";
        }
    }
}
