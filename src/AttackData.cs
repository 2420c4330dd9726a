/*
 * Serializable attack values (damage, type, cooldown, speed and weapon name) with a copy
 * constructor and text output, plus AttackType helpers for display names, parsing and colors.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class AttackData
{
    public float Damage = 0;
    public AttackType Type = AttackType.Chaos;
    public float CoolDown = 0;
    public float Speed = 0;
    public string CurWeapon;
    
    
    // Конструктор по умолчанию
    public AttackData()
    {
        Damage = 0f;
        Type = AttackType.Chaos;
        CoolDown = 0f;
        Speed = 0f;
    }
    
    // Конструктор с параметрами
    public AttackData(float damage, AttackType type, float coolDown, float speed, string currentWeapon)
    {
        Damage = damage;
        Type = type;
        CoolDown = coolDown;
        Speed = speed;
        CurWeapon = currentWeapon;
    }
    
    // Копирующий конструктор (Deep Copy)
    public AttackData(AttackData other)
    {
        // A null source leaves the field defaults: zero values, Chaos and a null weapon name.
        if (other != null)
        {
            Damage = other.Damage;
            Type = other.Type;
            CoolDown = other.CoolDown;
            Speed = other.Speed;
            CurWeapon = other.CurWeapon;
        }
    }
    
    // ToString для вывода информации
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("=== Attack Data ===");
        sb.AppendLine($"Type: {AttackTypeExtensions.ToTypeName(Type)}");
        // Numbers print with two decimals, so a damage of 3.5 shows as 3.50.
        sb.AppendLine($"Damage: {Damage:F2}");
        sb.AppendLine($"Cooldown: {CoolDown:F2}s");
        sb.AppendLine($"Speed: {Speed:F2}");
        sb.AppendLine($"CurWeapon: {CurWeapon}");
        
        return sb.ToString();
    }
    
    // Компактный ToString
    public string ToStringCompact()
    {
        return $"[{AttackTypeExtensions.ToTypeName(Type)}] Dmg:{Damage:F2} CD:{CoolDown:F2}s Spd:{Speed:F2}";
    }
}

public static class AttackTypeExtensions
{
    public static string ToTypeName(this AttackType tag)
    {
        // Types without a display name here fall back to their enum identifier.
        return tag switch
        {
            AttackType.Chaos => "Хаос",
            AttackType.BlackMagic => "Темная магия",
            AttackType.Intelligence => "Интеллект",
            _ => tag.ToString()
        };
    }
    
    public static AttackType FromTypeName(string name)
    {
        // Parses enum identifiers such as Chaos, not the display names ToTypeName returns, and
        // throws ArgumentException when parsing fails.
        if (Enum.TryParse<AttackType>(name, out var result))
        {
            return result;
        }
        throw new ArgumentException($"Invalid attack type name: {name}");
    }
    
    public static Color GetColor(this AttackType type)
    {
        // Any type not listed gets white.
        return type switch
        {
            AttackType.Chaos => new Color(0.8f, 0.2f, 0.2f),
            AttackType.BlackMagic => new Color(0.2f, 0.2f, 0.8f),
            AttackType.Intelligence => new Color(0.2f, 0.8f, 0.2f),
            _ => Color.white
        };
    }
}
