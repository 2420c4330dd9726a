/*
 * Builds stat modifiers from a class name and an int through reflection, limited to the types in
 * the table. An unknown name, or a type without a public constructor that takes an int, logs an
 * error and returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class StatModifierFactory
{   
    /// <summary>
    /// The keys are what Type.ToString gives, which is the namespace-qualified type name, so
    /// callers must pass that exact string.
    /// </summary>
    private static readonly Dictionary<string, Type> _modifierTypes = new Dictionary<string, Type>
    {
        { typeof(IntelligenceModifier).ToString(), typeof(IntelligenceModifier) },
        { typeof(MagicProtectionModifier).ToString(), typeof(MagicProtectionModifier) },
        { typeof(MaxHPModifier).ToString(), typeof(MaxHPModifier) },
        { typeof(BlackMagicModifier).ToString(), typeof(BlackMagicModifier) },
        { typeof(ChaosModifier).ToString(), typeof(ChaosModifier) },
        { typeof(BlackMagicProtectionModifier).ToString(), typeof(BlackMagicProtectionModifier) },
        { typeof(IntelligenceProtectionModifier).ToString(), typeof(IntelligenceProtectionModifier) },
        { typeof(ChaosProtectionModifier).ToString(), typeof(ChaosProtectionModifier) },
        { typeof(SpeedModifier).ToString(), typeof(SpeedModifier) },
        { typeof(PhysicalProtectionModifier).ToString(), typeof(PhysicalProtectionModifier) },
    };

    public static StatModifier CreateModifier(string className, int value)
    {
        if (!_modifierTypes.ContainsKey(className))
        {
            Debug.LogError($"Unknown modifier type: {className}");
            return null;
        }

        ConstructorInfo constructor = _modifierTypes[className].GetConstructor(new[] { typeof(int) });
        
        if (constructor == null)
        {
            Debug.LogError($"No constructor with int parameter found for {className}");
            return null;
        }

        // The as cast yields null, rather than throwing, if the built object is not a
        // StatModifier.
        return constructor.Invoke(new object[] { value }) as StatModifier;
    }
}
