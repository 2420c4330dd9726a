/*
 * Creates a dialog window prefab under the UI canvas for a world object and registers it with the
 * DialogController under windowTag, so the controller can switch to it by name later. VContainer
 * calls the injected Init, which waits for the canvas and then instantiates the prefab through the
 * container so the new window gets its own dependencies. It then gives the window this component,
 * which exposes its position plus worldOffset through CurrentPosition.
 */
using System;
using Cysharp.Threading.Tasks;
using LorraVia.Assets.Scripts.UI;
using VContainer;
using VContainer.Unity;
using UnityEngine;

public class CreateWorldDialogWindow : MonoBehaviour
{
    public Vector3 worldOffset;

    public string windowTag = "none";
    public GameObject dialogWindow;
    DialogController _dialogController;
    private GameObject _windowObject;
    private WorldDialogWindow _window;
	private RootUI _rootUI;
	private bool _isInitialized;

    public Vector3 CurrentPosition()
    {
        return this.transform.position + worldOffset;
    }

	[Inject]
	public async void Init(RootUI rootUI, DialogController dialogController, IObjectResolver container)
	{
		// The flag is set before the await, so a second call made while the canvas is still
		// loading also returns here.
		if(this._isInitialized)
			return;

		this._isInitialized = true;

		Debug.Log($"Init dialog window {rootUI}, {dialogController}");
		this._rootUI = rootUI;
		this._dialogController = dialogController;

        Canvas canvas = await this._rootUI.GetCanvasAsync();

        this._windowObject = container.Instantiate(this.dialogWindow, canvas.transform);
        this._window = _windowObject.GetComponent<WorldDialogWindow>();
        // DialogController stores windows with Dictionary.Add, so two components that share the
        // same windowTag make this call throw.
        this._dialogController.AddDialogWindow(this.windowTag, this._window);
        this._window.Init(this);
		Debug.Log("Init done");

    }
}
