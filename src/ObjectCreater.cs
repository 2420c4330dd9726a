/*
 * Instantiates prefabs through the injected VContainer resolver, so [Inject] fields on the new
 * objects are filled. Objects are placed at a world point or a transform's current position, with
 * no rotation.
 */
using VContainer;
using VContainer.Unity;
using Object = UnityEngine.Object;
using UnityEngine;

public class ObjectCreater : MonoBehaviour
{
    [Inject]
    private IObjectResolver _objectResolver;

    public GameObject GameObjectCreate(GameObject gameObject, Vector2 worldPos)
    {
        return _objectResolver.Instantiate(gameObject,worldPos,Quaternion.identity);
    }

    public GameObject GameObjectCreate(GameObject gameObject, Transform spawnPos)
    {
        // The new object is not parented to spawnPos; only its position at this moment is used.
        return _objectResolver.Instantiate(gameObject, spawnPos.position, Quaternion.identity);
    }
}
