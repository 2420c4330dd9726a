/*
 * Plain serializable containers for a character's base stats, damage stats and defense stats. The
 * copy constructors also copy the nested damage and defense objects, so modifiers can change a
 * copy in place without touching the stats it came from. Null input never leaves a nested object
 * null: the full constructor and the copy constructor both fall back to zeroed instances.
 */
using System;
using System.Text;

[System.Serializable]
public class Stats
{
    /// <summary>
    /// All values are signed ints; modifiers add to them directly with no floor, so they can go
    /// negative.
    /// </summary>
    public int Hp;
    public int MaxHp;
    public int MoveSpeed;
    public DamageStats DamageStats;
    public DefenseStats DefenseStats;

    public Stats()
    {
        Hp = 0;
        MaxHp = 0;
        MoveSpeed = 0;
        DamageStats = new DamageStats();
        DefenseStats = new DefenseStats();
    }

    public Stats(int hp, int maxHp, int moveSpeed, DamageStats damageStats, DefenseStats defenseStats)
    {
        Hp = hp;
        MaxHp = maxHp;
        MoveSpeed = moveSpeed;
        DamageStats = damageStats ?? new DamageStats();
        DefenseStats = defenseStats ?? new DefenseStats();
    }

    public Stats(Stats other)
    {
        if (other != null)
        {
            Hp = other.Hp;
            MaxHp = other.MaxHp;
            MoveSpeed = other.MoveSpeed;
            // New nested objects keep the copy independent: raising Chaos on the copy leaves
            // other.DamageStats.Chaos as it was.
            DamageStats = new DamageStats(other.DamageStats);
            DefenseStats = new DefenseStats(other.DefenseStats);
        }
        else
        {
            DamageStats = new DamageStats();
            DefenseStats = new DefenseStats();
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("=== Stats ===");
        // With Hp 2 and MaxHp 5 this line reads "HP: 2/5".
        sb.AppendLine($"HP: {Hp}/{MaxHp}");
        sb.AppendLine($"Move Speed: {MoveSpeed}");
        // The null checks cover nested fields set to null after construction, since the fields are
        // public.
        sb.AppendLine(DamageStats?.ToString() ?? "DamageStats: null");
        sb.AppendLine(DefenseStats?.ToString() ?? "DefenseStats: null");
        return sb.ToString();
    }
}

[System.Serializable]
public class DamageStats
{
    public int Chaos; 
    public int BlackMagic; 
    public int Intelligence; 

    /// <summary>
    /// Gives all zeros, matching what a null source produces in the copy constructor.
    /// </summary>
    public DamageStats()
    {
        Chaos = 0;
        BlackMagic = 0;
        Intelligence = 0;
    }

    public DamageStats(int chaos, int blackMagic, int intelligence)
    {
        Chaos = chaos;
        BlackMagic = blackMagic;
        Intelligence = intelligence;
    }

    /// <summary>
    /// A null source leaves all three values at the int default of zero.
    /// </summary>
    public DamageStats(DamageStats other)
    {
        if (other != null)
        {
            Chaos = other.Chaos;
            BlackMagic = other.BlackMagic;
            Intelligence = other.Intelligence;
        }
    }

    public override string ToString()
    {
        return $"DamageStats [Chaos: {Chaos}, BlackMagic: {BlackMagic}, Intelligence: {Intelligence}]";
    }
}

[System.Serializable]
public class DefenseStats
{
    public int PhysicalProtection; 
    public int MagicProtection; 
    public int ChaosProtection; 
    public int BlackMagicProtection; 
    public int IntelligenceProtection; 

    public DefenseStats()
    { 
        PhysicalProtection = 0;
        MagicProtection = 0;
        ChaosProtection = 0;
        BlackMagicProtection = 0;
        IntelligenceProtection = 0;
    }

    public DefenseStats(int physicalProtection, int magicProtection, int chaosProtection, int blackMagicProtection, int intelligenceProtection)
    {
        PhysicalProtection = physicalProtection;
        MagicProtection = magicProtection;
        ChaosProtection = chaosProtection;
        BlackMagicProtection = blackMagicProtection;
        IntelligenceProtection = intelligenceProtection;
    }
    public DefenseStats(DefenseStats other)
    {
        if (other != null)
        {
            // Copies each of the five protections field by field; a field added to the class must
            // be added here too, or copies will leave it at zero.
            PhysicalProtection = other.PhysicalProtection;
            MagicProtection = other.MagicProtection;
            ChaosProtection = other.ChaosProtection;
            BlackMagicProtection = other.BlackMagicProtection;
            IntelligenceProtection = other.IntelligenceProtection;
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("DefenseStats:");
        sb.AppendLine($"  Physical Protection: {PhysicalProtection}");
        sb.AppendLine($"  Magic Protection: {MagicProtection}");
        // F2 on an int adds two decimals, so a ChaosProtection of 2 prints as "2.00%".
        sb.AppendLine($"  Chaos Protection: {ChaosProtection:F2}%");
        sb.AppendLine($"  Black Magic Protection: {BlackMagicProtection:F2}%");
        sb.AppendLine($"  Intelligence Protection: {IntelligenceProtection:F2}%");
        return sb.ToString();
    }
}
