/*
 * Once the container injects it, waits for the root canvas, instantiates the window prefab through
 * the container, hides it, initializes it and registers it as the controller's default dialog
 * window, then sets IsInited and fires OnInit.
 */
using Assets.Scripts.App.Resources;
using Solrodex;
using LorraVia.Assets.Scripts.UI;
using System;
using UnityEngine;
using VContainer;
using VContainer.Unity;

public class DialogWindowCreator : MonoBehaviour
{
    [SerializeField] GameObject _windowPrefab;
    DialogWindow _defaultDialogWindow;
    [HideInInspector] public bool IsInited = false;

    public event Action OnInit;

    [Inject]
    public async void Init(RootUI rootUI, IAddressableManagementFacade addressables, DialogController controller, IObjectResolver container)
    {
        var canvas = await rootUI.GetCanvasAsync();
        var windowInstance = container.Instantiate(_windowPrefab, canvas.transform);
        windowInstance.SetActive(false);
        _defaultDialogWindow = windowInstance.GetComponent<DialogWindow>();
        _defaultDialogWindow.Init(addressables, rootUI);
        controller.SetDefaultDialogWindow(_defaultDialogWindow);
        // The flag is set before the event fires, so listeners see true; code that subscribes
        // later should check the flag instead.
        IsInited = true;
        OnInit?.Invoke();
    }
}
