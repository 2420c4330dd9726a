using UnityEngine;

/// <summary>
/// Three weighted modifier pools: common good, common bad and rare good.
/// </summary>
[CreateAssetMenu(fileName = "ModifierConfigBank", menuName = "Game/ModifierConfigBank")]
public class ModifierBank : ScriptableObject
{
    public ModifierConfig basicGood;
    public ModifierConfig basicBad;
    public ModifierConfig superGood;
}
