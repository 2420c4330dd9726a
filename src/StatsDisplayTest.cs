/*
 * Debug view that prints fixed base stats on Awake. Once SetInventory is called, it prints the
 * stats and the equipped weapon's attack recomputed from that inventory whenever its equipment
 * changes.
 */
using TMPro;
using UnityEngine;

public class StatsDisplayTest : MonoBehaviour
{
    public TextMeshProUGUI textMesh;
    public TextMeshProUGUI textMeshForAttack;

    private Inventory _inventory;

    private Stats _basicStats;

    StatsCalculator _statsCalculator;

    private void Awake()
    {
        _basicStats = new Stats(2, 5, 3,
            new DamageStats(2, 3, 4),
            new DefenseStats(4, 3, 2, 2, 2));

        textMesh.text = _basicStats.ToString();
    }

    public void SetInventory(Inventory inventory)
    {
        // Unsubscribing first lets SetInventory be called again without the old inventory still
        // triggering redraws.
        Unsub();
        _inventory = inventory;
        _statsCalculator = new StatsCalculator(_inventory);
        UpdateView();
        // Subscribed after the first draw; the previous inventory was unsubscribed above.
        _inventory.OnEquipmentChanged += UpdateView;
    }

    private void OnDestroy()
    {
        Unsub();
    }

    private void Unsub()
    {
        if (_inventory != null)
        {
            _inventory.OnEquipmentChanged -= UpdateView;
        }
    }

    private void UpdateView()
    {
        // The attack below is computed from these updated stats, so equipment stat changes reach
        // the attack numbers.
        var newStats = _statsCalculator.CalculateStats(_basicStats);

        textMesh.text = newStats.ToString();

        var weapon = _inventory.GetEquipedWeapon();
        if (weapon == null) {
            textMeshForAttack.text = "No weapon";
            return;
        }
        var attack = weapon.GetAttackData();
        var newAttack = _statsCalculator.CalculateAttack(attack, newStats);

        textMeshForAttack.text = newAttack.ToString();
    }

    private void Update()
    {
    }
}
