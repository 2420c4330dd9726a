/*
 * Once injected, builds the main menu prefab under the root UI canvas through the container, so
 * the menu's own [Inject] members are filled, and removes that menu when this creator is
 * destroyed.
 */
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using VContainer;
using VContainer.Unity;
using Object = UnityEngine.Object;

public class MainMenuCreator : MonoBehaviour
{
    [SerializeField] private GameObject _mainMenu;
    private RootUI _rootUI;
    private IObjectResolver _container;

    private GameObject _mainMenuObject;

    [Inject]
    public void Init(RootUI rootUI, IObjectResolver container)
    {
        _rootUI = rootUI;
        _container = container;
        Show();
    }

    public void Show()
    {
        Canvas rootCanvas = _rootUI.RootCanvas();
        _mainMenuObject = _container.Instantiate(_mainMenu, rootCanvas.transform);
        _mainMenuObject.SetActive(true);
    }

    private void OnDestroy()
    {
        Debug.Log("Destroy main menu");
        // The menu is parented to the root canvas rather than to this object, so it has to be
        // destroyed explicitly.
        if (_mainMenuObject != null)
            Destroy(_mainMenuObject.gameObject);
    }
}
