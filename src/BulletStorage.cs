/*
 * Parent for spawned bullets, returning every active IBullet beneath it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BulletStorage : MonoBehaviour
{
    public List<IBullet> GetBullets()
    {
        return GetComponentsInChildren<IBullet>().ToList();
    }
}
