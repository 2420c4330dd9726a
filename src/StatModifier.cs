/// <summary>
/// Base for stat modifiers: by default Apply passes current stats through unchanged and the
/// description is empty.
/// </summary>
public class StatModifier
{
    public int Priority;
    public virtual Stats Apply(Stats baseStats, Stats currentStats)
    {
        return currentStats;
    }
    public virtual string GenerateDescription()
    {
        return "";
    }
    public bool IsGood = true;
}
