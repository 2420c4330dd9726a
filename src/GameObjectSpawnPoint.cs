/*
 * Only stores a public GameObject reference in CurObject and has no behaviour.
 */
using UnityEngine;

public class GameObjectSpawnPoint : MonoBehaviour
{
    public GameObject CurObject;
}
