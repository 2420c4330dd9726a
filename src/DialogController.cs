/*
 * Runs an Ink story through one active dialog window at a time. Windows register by name, or as
 * the default, and SetActiveWindow switches between them. An EnterDialogMode overload creates or
 * receives the story, shows the window and enables input. The Story overload awaits the window's
 * start, raises StartDialog and shows the first line. Each later line comes from ContinueStory,
 * triggered by the skip input, NextPhrase or a choice. ContinueStory runs the before-tags, types
 * the line in a coroutine and then runs the after-tags. When the story cannot continue, StopDialog
 * closes the window and raises EndDialog.
 */
using Ink.Runtime;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using VContainer;

public class DialogController
{
    public Story CurrentStory { get; private set; }
    public event Action StartDialog;
    public event Action EndDialog;

    private IDialogWindow _defaultDialogWindow;
    private IDialogWindow _currentWindow;
    private Tags _dialogTag;
    private InputSystem_Actions _playerInput;
    private bool isPaused;
    private Solrodex.DialogueAsset _dialogAsset;
    Coroutine _displayLineCorutine;
    private CoroutineRunner _coroutineRunner;
	private Pause _pause;
	/// <summary>
	/// Keyed by window tag. Add throws on a duplicate name.
	/// </summary>
	private Dictionary<string, IDialogWindow> _dialogWindows = new();
	private float TextSpeedModifier;
	private bool dialogActive;

	[Inject]
	public void Init(Tags dialogTag, CoroutineRunner coroutineRunner, Pause pause)
    {
		Debug.Log("Head");
		this._coroutineRunner = coroutineRunner;
		this._pause = pause;
		_dialogTag = dialogTag;

        // This controller keeps its own input actions instance. EnterDialogMode enables it again
        // and StopDialog disables it, so skip presses reach TrySkipPhrase only between those calls
        // after the first dialog ends.
        _playerInput = new InputSystem_Actions();
        _playerInput.Enable();

        _playerInput.Dialog.SkipReplic.performed += TrySkipPhrase;

		Debug.Log("INIT");
        this.dialogActive = false;
    }

    
    public void AddDialogWindow(string name, IDialogWindow window)
    {
        // The first window registered while no window is current becomes current.
        if(_currentWindow == null)
        {
            this._currentWindow = window;
        }

        window.SetTextSpeedModifier(0);
        // Each window receives MakeChoice as its choice callback, so a choice picked in any window
        // goes back through this controller.
        window.Init(MakeChoice);
		_dialogWindows.Add(name, window);
		window.SetActive(false);
    }

    public void SetDefaultDialogWindow(IDialogWindow window)
    {
        if (_currentWindow == null)
        {
            this._currentWindow = window;
        }

        window.SetTextSpeedModifier(0);
        window.Init(MakeChoice);
        this._defaultDialogWindow = window;
		window.SetActive(false);

        if (_currentWindow == null)
        {
            _currentWindow = this._defaultDialogWindow;
        }
    }

    public void SetActiveWindow(string name)
    {
        this._currentWindow.SetActive(false);
		// An unknown name falls back to the default window. Tags are re-initialised so tag
		// handlers act on the newly selected window.
		this._currentWindow = this._dialogWindows.GetValueOrDefault(name, _defaultDialogWindow);
        this._dialogTag.InitTags(this, this._currentWindow);
        this._currentWindow.SetActive(true);
	}

    /// <summary>
    /// Closes only the named windows. The default window is not in the dictionary, so it is not
    /// closed here.
    /// </summary>
    public void Start()
    {
        foreach (var window in _dialogWindows.Values)
        {
            window.Close();
        }
	}

    void TrySkipPhrase(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
		// Skip presses are ignored while the game is paused or no dialog is running.
		if (_pause.IsPaused())
            return;

		if (!dialogActive)
            return;

		UnityEngine.Debug.Log("TrySkipPhrase");
        NextPhrase();
    }

    public void NextPhrase()
    {
        Debug.Log("NextPhrase");
		// Advances only when PauseDialog is not in effect, the window is not waiting for an
		// answer, it is playing, and it reports that the current line may be left.
		if (isPaused || _currentWindow.IsStatusAnswer()|| !_currentWindow.IsPlaying() || !_currentWindow.CanContinueToNextLine() )
        {
            Debug.Log($"noooo{isPaused} {_currentWindow.IsStatusAnswer()} {!_currentWindow.IsPlaying()} {!_currentWindow.CanContinueToNextLine() }");
            return;
        }

        ContinueStory();
    }

    public void PauseDialog()
	{ 
        // This flag is separate from the game-wide Pause and is checked only by NextPhrase.
        this.isPaused = true;
    }

	public void ResumeDialog()
	{
		isPaused = false;
	}

    public void EnterDialogMode(Solrodex.DialogueAsset dialogAsset)
    {
        this._dialogAsset = dialogAsset;

		this._currentWindow.SetActive(true);

		// The story is built from the text of the asset's ink file, so every call starts that
		// story from its beginning.
		this.CurrentStory = new Story(dialogAsset.inkFile.text);

		Debug.Log("endable locale " + LocalizationSettings.SelectedLocale.Identifier.Code);
        this._playerInput.Enable();

        // The Story overload does not set _dialogAsset or show the window. Calling it directly
        // keeps whatever asset an earlier call stored.
        EnterDialogMode(CurrentStory);
	}

	public void EnterDialogMode(Solrodex.DialogueAsset dialogAsset, Story story)
	{
		this.CurrentStory = story;
		this._dialogAsset = dialogAsset;

		this._currentWindow.SetActive(true);


		Debug.Log("endable locale " + LocalizationSettings.SelectedLocale.Identifier.Code);
		this._playerInput.Enable();

		EnterDialogMode(CurrentStory);
	}

	/// <summary>
	/// Because this is async void, callers cannot await it. StartDialog and the first line come
	/// only after the window's StartDialog task has finished.
	/// </summary>
	public async void EnterDialogMode(Story story)
    {
		this.dialogActive = true;
		this.CurrentStory = story;
        this._dialogTag.InitTags(this, this._currentWindow);

		await this._currentWindow.StartDialog();

		this.StartDialog?.Invoke();

		ContinueStory();
    }

    public void StopDialog()
    {
        this.dialogActive = false;

		// With input disabled, the skip binding stays silent until the next EnterDialogMode
		// enables it again.
		this._playerInput.Disable();
		Debug.Log("Disable");

		this._currentWindow.Close();


		EndDialog?.Invoke();
	}

	private async void ContinueStory()
    {
        // When Ink has nothing left to continue, the dialog ends instead of showing a line.
        if (!CurrentStory.canContinue)
        {
            Debug.Log("Connot contine");
            StopDialog();

            return;
        } 

        // After Continue, currentTags belong to this line, so both tag passes below see the tags
        // of the line being shown.
        string nextLine = CurrentStory.Continue().Trim();


		Debug.Log("Dialog continue '" + nextLine + "',  len " + nextLine.Length);

        try
        {
            Debug.Log("BEFORE");
            await _dialogTag.HandleBeforeTags(this.CurrentStory.currentTags);
            foreach (string name in CurrentStory.currentTags)
            {
                Debug.Log("after continue " + name);
            }
        }catch(ArgumentException e)
        {
            Debug.LogError(e.Message);
        }

		// Before-tags are fully awaited before display, so they can change the window or story
		// state that the line is typed with. Display starts the coroutine and returns, so the
		// after-tags can run while the line is still typing.
		Display(nextLine);

		try
		{
            Debug.Log("AFTER");
			await _dialogTag.HandleAfterTags(this.CurrentStory.currentTags);
		}
		catch (ArgumentException e)
		{
			Debug.LogError(e.Message);
		}
	}

    public void Display(string nextLine)
    {
		Debug.Log("Display '" + nextLine + "'");

		// Stopping the previous typing coroutine keeps two lines from typing into the window at
		// once.
		if (this._displayLineCorutine != null)
        {
            this._coroutineRunner.StopCoroutine(this._displayLineCorutine);
        }

        //make sure the next line isn't empty
        if (!string.IsNullOrEmpty(nextLine))
        {
            this._displayLineCorutine = this._coroutineRunner.StartCoroutine(_currentWindow.DisplayLine(this.CurrentStory, nextLine, this._dialogAsset));
        }
		else
        {
            // An empty line starts no typing, but the after-tags of that line still run in
            // ContinueStory.
            Debug.Log("dont display '" + nextLine + "'");
        }
    }

    public void MakeChoice(int choiceIndex)
    {
        Debug.Log($"Choice {choiceIndex}");
		// The window leaves its answer state before Ink advances past the choice; the continued
		// story then shows the next line.
		this._currentWindow.MakeChoice(choiceIndex);

		CurrentStory.ChooseChoiceIndex(choiceIndex);
        ContinueStory();
    }
}
