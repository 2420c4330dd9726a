/*
 * Creates the pause panel once injected and toggles it with the Esc action. The panel is built
 * through the container under the root UI canvas, given the TogglePause callback and hidden.
 * PauseMenu requests a pause in OnEnable and releases it in OnDisable, so flipping the panel's
 * active state is what pauses and resumes the game.
 */
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;
using VContainer.Unity;
using Object = UnityEngine.Object;

public class PauseMenuCreator : MonoBehaviour
{
    [SerializeField] private GameObject _pausePanel;
    private RootUI _rootUI;
    private IObjectResolver _container;
    private UIController _uiController;
    private GameObject _pauseObject;
    private PauseMenu _pauseMenu;
    
    private InputSystem_Actions _input;

    [Inject]
    public void Init(RootUI rootUI, IObjectResolver container)
    {
        _rootUI = rootUI;
        _container = container;
        CreateMenuObject();
    }

    private void Awake()
    {
        _input = new InputSystem_Actions();
    }

    private void OnEnable()
    {
        _input.Enable();
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps Esc from reaching
        // SwitchMenu while this object is disabled.
        _input.UI.Esc.performed += SwitchMenu;
    }

    private void OnDisable()
    {
        _input.UI.Esc.performed -= SwitchMenu;
        _input.Disable();
    }

    private void SwitchMenu(InputAction.CallbackContext context)
    {
        Debug.Log("Switch pause menu");
        _pauseObject.SetActive(!_pauseObject.activeSelf);
    }

    private void CreateMenuObject()
    {
        Debug.Log("Create Pause Menu");
        _pauseObject = _container.Instantiate(_pausePanel, _rootUI.RootCanvas().transform);
        _pauseMenu = _pauseObject.GetComponent<PauseMenu>();
        _pauseMenu.Init(TogglePause);
        _pauseObject.SetActive(false);
    }

    private void TogglePause()
    {
        _uiController.TogglePause();
    }

    private void OnDestroy()
    {
        if (_pauseObject != null)
        {
            if (_uiController != null && _uiController.IsPauseOpen)
            {
                _uiController.ClosePause();
            }
            // The panel sits under the root canvas rather than under this object, so it is
            // destroyed here explicitly.
            Destroy(_pauseObject);
        }
    }
}
