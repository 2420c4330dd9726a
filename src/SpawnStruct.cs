/*
 * Inspector-editable spawn entry: a prefab plus a spawn point that uses the Transform's current
 * position when one is set, otherwise a fixed world position.
 */
using System;
using UnityEngine;

[Serializable]
public struct SpawnStruct
{
    public GameObject CurGameObject;
    public Vector2 WorldPositon;
    public Transform TransformPosition;

    public Vector2 GetSpawnPos()
    {
        if (TransformPosition == null)
        {
            return WorldPositon;
        }
        else
        {
            return TransformPosition.position;
        }
    }
}
