/*
 * Loads the configured scene through SceneService as soon as a collider carrying a Player
 * component enters this 2D trigger.
 */
using UnityEngine;
using VContainer;

public class EndTrigger : MonoBehaviour
{
    [Inject] private SceneService _sceneService;
    [SerializeField] private string _sceneName;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<Player>(out Player player))
        {
            _sceneService.LoadSceneByName(_sceneName);
        }
    }
}
