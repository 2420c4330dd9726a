/*
 * Creates one panel from the prefab under the spawn point on the first Show, then reactivates that
 * same instance on later calls.
 */
using UnityEngine;

public class AuthorPanel : MonoBehaviour
{
    public GameObject panelPrefab;   // сюда кинуть префаб панели
    public GameObject spawnPos;

    private GameObject instance;

    public void Show()
    {
        if (instance == null)
        {
            instance = Instantiate(panelPrefab, spawnPos.transform);
        }
        instance.SetActive(true);
    }
}
