/*
 * Screen that starts the IActivatable on the music object in Start and loads the configured scene
 * through SceneService each time the UI Click action is performed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using VContainer;
using VContainer.Unity;

public class SceneScreen : MonoBehaviour
{
    [Inject] private SceneService _sceneService;
    [SerializeField] private string _nameScene;
    private InputSystem_Actions _action;
    [SerializeField] private GameObject _activeMusic;

     private void Awake()
    {
        _action = new InputSystem_Actions();
    }

    private void OnEnable()
    {
        _action.Enable();
        // The handler is attached only while the component is enabled and removed in OnDisable, so
        // a disabled screen ignores clicks.
        _action.UI.Click.performed += LoadScene;
    }

    private void OnDisable()
    {
        _action.Disable();
        _action.UI.Click.performed -= LoadScene;
    }

    private void Start()
    {
        if (_activeMusic.TryGetComponent<IActivatable>(out IActivatable activatable))
        {
            activatable.Activate();
        }
    }

    public void LoadScene(InputAction.CallbackContext context)
    {

        _sceneService.LoadSceneByName(_nameScene);
    }
}
