/*
 * Bundles what IBullet.Init receives: shooter, target layers, target point, speed, damage.
 */
using UnityEngine;

public struct BulletData
{
    public GameObject Attacker;
    public LayerMask TargetLayers;
    public Vector2 TargetPosition;
    public float Speed;
    public int Damage;
}
