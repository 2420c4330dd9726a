/*
 * Passes a hit's damage amount and the attacking GameObject to IDamageable.TakeHit.
 */
using UnityEngine;

public struct DamageData
{
    public GameObject Attacker;
    public int Damage;
}
