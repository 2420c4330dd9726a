/*
 * Fills a stats panel from PlayerStats. Start subscribes to the stats change event and draws once,
 * and each change then redraws every field from GetCurrentStats and the cached attack. HP is
 * colored by the share that remains. Defense values are colored through DescriptionColors, and
 * per-type damage values are printed as plain numbers. Any text field left unassigned is skipped,
 * as are the defense or damage groups when those stats are missing.
 */
using TMPro;
using UnityEngine;
using VContainer;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class StatsView : MonoBehaviour
    {
        [Inject] private PlayerStats playerStats;
        [Inject] private DescriptionColors colors;
        
        public TextMeshProUGUI CurrentHP;
        public TextMeshProUGUI PhysicArmor;
        public TextMeshProUGUI MagicArmor;
        public TextMeshProUGUI ChaosArmor;
        public TextMeshProUGUI BlackMagicProtection;
        public TextMeshProUGUI IntelligenceProtection;
        public TextMeshProUGUI MoveSpeed;
        public TextMeshProUGUI ChaosDamage;
        public TextMeshProUGUI BlackMagicDamage;
        public TextMeshProUGUI IntelligenceDamage;
        public TextMeshProUGUI Damage;
        
        /// <summary>
        /// Subscribing in Start and unsubscribing in OnDestroy ties the updates to this object's
        /// lifetime. Without injection before Start, an error is logged and the view never
        /// subscribes.
        /// </summary>
        public void Start()
        {
            if (playerStats != null)
            {
                playerStats.OnStatsChange += UpdateView;
                UpdateView();
            }
            else
            {
                Debug.LogError("PlayerStats is not injected!");
            }
        }

        public void OnDestroy()
        {
            if (playerStats != null)
            {
                playerStats.OnStatsChange -= UpdateView;
            }
        }

        private void UpdateView()
        {
            if (playerStats == null) return;
            
            Stats currentStats = playerStats.GetCurrentStats();
            // A null stats object leaves every field unchanged, including the damage line, because
            // UpdateAttack is skipped too.
            if (currentStats == null) return;
            
            if (CurrentHP != null)
            {
                CurrentHP.text = $"{currentStats.Hp}/{currentStats.MaxHp}";
                
                // Below 30% of MaxHp is red, below 60% is yellow, otherwise green. With MaxHp 100:
                // Hp 20 is red, 45 is yellow, 80 is green.
                if (currentStats.Hp < currentStats.MaxHp * 0.3f)
                    CurrentHP.color = Color.red;
                else if (currentStats.Hp < currentStats.MaxHp * 0.6f)
                    CurrentHP.color = Color.yellow;
                else
                    CurrentHP.color = Color.green;
            }
            
            // Physical and magic protection are colored by PaintDefense with a flag; the other
            // three protections are colored by PaintDamageType with their AttackType.
            if (PhysicArmor != null && currentStats.DefenseStats != null)
                PhysicArmor.text = colors.PaintDefense(currentStats.DefenseStats.PhysicalProtection.ToString(), true);

            if (MagicArmor != null && currentStats.DefenseStats != null)
                MagicArmor.text = colors.PaintDefense(currentStats.DefenseStats.MagicProtection.ToString(), false);

            if (ChaosArmor != null && currentStats.DefenseStats != null)
                ChaosArmor.text = colors.PaintDamageType(currentStats.DefenseStats.ChaosProtection.ToString(), AttackType.Chaos);

            if (BlackMagicProtection != null && currentStats.DefenseStats != null)
                BlackMagicProtection.text = colors.PaintDamageType(currentStats.DefenseStats.BlackMagicProtection.ToString(), AttackType.BlackMagic);

            if (IntelligenceProtection != null && currentStats.DefenseStats != null)
                IntelligenceProtection.text = colors.PaintDamageType(currentStats.DefenseStats.IntelligenceProtection.ToString(), AttackType.Intelligence);
            
            // Per-type damage values are shown uncolored, as the number's default string.
            if (ChaosDamage != null && currentStats.DamageStats != null)
                ChaosDamage.text = $"{currentStats.DamageStats.Chaos}";
            
            if (BlackMagicDamage != null && currentStats.DamageStats != null)
                BlackMagicDamage.text = $"{currentStats.DamageStats.BlackMagic}";
            
            if (IntelligenceDamage != null && currentStats.DamageStats != null)
                IntelligenceDamage.text = $"{currentStats.DamageStats.Intelligence}";
            
            if (MoveSpeed != null)
                MoveSpeed.text = $"{currentStats.MoveSpeed:F1}";
            UpdateAttack();
        }

        private void UpdateAttack()
        {
            // The attack comes from the PlayerStats cache, not from the Stats object. With no
            // attack, the Damage field shows a fixed no-weapon message.
            var attack = playerStats.GetCachedAttack();
            if (attack == null)
            {
                if (Damage != null)
                    Damage.text = "Нет оружия";
                return;
            }

            if (Damage != null)
            {
                Damage.text = colors.PaintDamageType(attack.Damage.ToString(), attack.Type);
            }
        }
        
        public void Refresh()
        {
            // Redraws on demand through the same path a stats change takes.
            UpdateView();
        }
        
        private string FormatPercent(int value)
        {
            return $"{value}%";
        }
        
        private string FormatInt(int value)
        {
            return value.ToString();
        }
    }
}
