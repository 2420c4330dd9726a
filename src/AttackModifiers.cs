/*
 * Attack modifiers that change an AttackData during calculation: one adds to attack speed, and
 * three add damage scaled by one of the player's damage stats. Each sets priority 10 and counts as
 * good only for a positive value. Apply changes currentData in place and returns that same object;
 * the base AttackModifier returns it unchanged.
 */
using UnityEngine;


public class AttackSpeedModifier : AttackModifier
{
    private float _value;

    public AttackSpeedModifier(float value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override AttackData Apply(AttackData baseData, AttackData currentData, Stats stats)
    {
        currentData.Speed += _value;
        return currentData;
    }
    
    public override string GenerateDescription()
    {
        // The sign picks the Increase or Reduces prefix and only the magnitude is printed, so -2
        // reads as reducing by 2; a value of 0 counts as not good and uses Reduces.
        return (_value > 0 ? DC.Increase : DC.Reduces)+ $"cкорость атаки на  {System.Math.Abs(_value)}" ;
    }
}
public class BlackMagicScale : AttackModifier
{
    private float _value;

    public BlackMagicScale(float value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override AttackData Apply(AttackData baseData, AttackData currentData, Stats stats)
    {
        // Adds the stat times the value: BlackMagic 4 with a value of 0.5 adds 2 damage, and a
        // negative value subtracts.
        currentData.Damage += stats.DamageStats.BlackMagic * _value;
        return currentData;
    }
    
    public override string GenerateDescription()
    {
        return (_value > 0 ? DC.Increase : DC.Reduces)+ $"урон от оружия на {System.Math.Abs(_value)} за каждую единицу темной магии";
    }
}
public class ChaosScale : AttackModifier
{
    private float _value;

    public ChaosScale(float value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override AttackData Apply(AttackData baseData, AttackData currentData, Stats stats)
    {
        currentData.Damage += stats.DamageStats.Chaos * _value;
        return currentData;
    }
    
    public override string GenerateDescription()
    {
        return (_value > 0 ? DC.Increase : DC.Reduces)+ $"урон от оружия на {System.Math.Abs(_value)} за каждую единицу хаоса";
    }
}
public class IntelligenceScale : AttackModifier
{
    private float _value;

    public IntelligenceScale(float value)
    {
        Priority = 10;
        _value = value;
        IsGood = _value > 0;
    }

    public override AttackData Apply(AttackData baseData, AttackData currentData, Stats stats)
    {
        currentData.Damage += stats.DamageStats.Intelligence * _value;
        return currentData;
    }
    
    public override string GenerateDescription()
    {
        return (_value > 0 ? DC.Increase : DC.Reduces)+ $"урон от оружия на {System.Math.Abs(_value)} за каждую единицу интеллекта";
    }
}

    public class AttackModifier
    {
        public int Priority;

        public virtual AttackData Apply(AttackData baseStats, AttackData currentData, Stats stats)
        {
            return currentData;
        } 
        
        public virtual string GenerateDescription()
        {
            return "";
        } 
        
        /// <summary>
        /// Stays true for any modifier that does not set it in its constructor.
        /// </summary>
        public bool IsGood = true;
    }
