/*
 * Tracks the player's stats: the base values, the values StatsCalculator derives from the
 * inventory, and the equipped weapon's attack. SetInventory must be called first, because it
 * creates the calculator and subscribes to equipment changes. Every later change (equipment,
 * damage, used items) ends in CalculateNewStats, which rebuilds the current stats and the cached
 * attack from the base ones. Damage and used items change the base stats, so their effect survives
 * each rebuild. DC holds the increase and decrease prefixes, joined by a non-breaking space, that
 * modifier descriptions start with.
 */
using System;
using UnityEngine;

public static class DC
{
    public static string Increase = " +\u00A0Увеличивает ";
    public static string Reduces = " -\u00A0Уменьшает ";
}

public class PlayerStats
{
    private Stats _defaultStats;
    private Stats _currentStats;
    private Inventory _inventory;
    private StatsCalculator _statsCalculator;
    
    // Кэширование для оптимизации
    private WeaponItem _currentWeapon;
    private AttackData _currentAttack;
    
    public event Action OnStatsChange;
    public event Action PlayerDead;
    
    public PlayerStats(Stats defaultStats)
    {
        _defaultStats = defaultStats;
        _currentStats = _defaultStats;
    }
    
    public void SetInventory(Inventory inventory)
    {
        _inventory = inventory;
        _statsCalculator = new StatsCalculator(_inventory);
        
        // Считаем начальные статы
        CalculateNewStats();

        _inventory.OnEquipmentChanged += CalculateNewStats;
    }
    
    public void CalculateNewStats()
    {
        // Обновляем кэш
        _currentWeapon = _inventory.GetEquipedWeapon();
        
        // Сбрасываем статы на базовые значения
        _currentStats = _defaultStats;
        
        // The weapon is cached before GetAttack reads it. The attack is computed after the stats
        // because CalculateAttack takes the new current stats.
        _currentStats = _statsCalculator.CalculateStats(_currentStats);
        
        // Кэшируем атаку
        _currentAttack = GetAttack();
        
        // Hp at or below zero raises PlayerDead on every recalculation, not only the first time.
        ValidateStats();
        
        // Уведомляем подписчиков об обновлении
        OnStatsChange?.Invoke();
    }
    
    private void ValidateStats()
    {
        if (_currentStats.Hp <= 0)
        {
            PlayerDead?.Invoke();
        }
    }
    
    public AttackData GetAttack()
    {
        if (_currentWeapon == null)
        {
            return null;
        }
        
        return _statsCalculator.CalculateAttack(_currentWeapon.GetAttackData(), _currentStats);
    }
    
    // Получить закэшированную атаку
    public AttackData GetCachedAttack()
    {
        // With no weapon, GetAttack returns null, so the cache stays empty and is retried on each
        // call.
        if (_currentAttack == null)
        {
            _currentAttack = GetAttack();
        }
        return _currentAttack;
    }
    
    public void TakeDamage(AttackData attackData)
    {
        Debug.Log($"Player get hit {attackData}");
        var damage = attackData.Damage;
        if (attackData.Type == AttackType.BlackMagic)
        {
            // Each resist point cuts damage by 10%, floored at zero: BlackMagic 3 turns 20 damage
            // into 14, and a stat of 10 or more blocks all of it.
            float resistBlackMagic = Mathf.Max(0, 1f - 0.1f * _currentStats.DamageStats.BlackMagic);
            damage *= resistBlackMagic;
        }

        if (attackData.Type == AttackType.Intelligence)
        {
            float resistIntelligence = Mathf.Max(0, 1f - 0.1f * _currentStats.DamageStats.Intelligence);
            damage *= resistIntelligence;
        }
        if(attackData.Type == AttackType.Chaos)
        {
            float resistChaos= Mathf.Max(0, 1f - 0.1f* _currentStats.DamageStats.Chaos);
            damage*=resistChaos;
        }
        damage = Mathf.Max(damage, 0);
        Debug.Log($"Damage {damage}");
        // The rounded damage comes off the base Hp, so the next recalculation keeps it.
        _defaultStats.Hp-=Mathf.RoundToInt(damage);
        CalculateNewStats();
        OnStatsChange?.Invoke();
    }
    
    public void UseItem(UsableItem item)
    {
        foreach (StatModifier modifier in item.GetEternalModifiers())
        {
            // Each modifier gets the base stats as both inputs, and its result becomes the new
            // base, so the effect lasts through recalculations.
            _defaultStats = modifier.Apply(_defaultStats, _defaultStats);
        }
        CalculateNewStats();
    }
    
    // Получить актуальные статы
    public Stats GetCurrentStats()
    {
        return _currentStats;
    }
    
}
