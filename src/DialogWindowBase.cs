/*
 * Types a story line letter by letter into a TextMeshPro field, pausing longer after punctuation
 * and letting the skip action reveal the rest at once. Init must run before DisplayLine, since it
 * fetches DialogChoise and hands it the choice callback. While a line types, choices are refreshed
 * after each letter; when it ends CanContinueToNextLine turns true and MakeChoice starts
 * answering. Text size, speed and typing sound come from injected services, and the sprite, name
 * and background members are empty hooks for subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ink.Runtime;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using VContainer;

[RequireComponent(typeof(DialogChoise))]
public class DialogWindowBase : MonoBehaviour, IDialogWindow
{
    [SerializeField]
    protected TextMeshProUGUI _displayText;

    [SerializeField]
    protected GameObject _dialogWindow;

    /// <summary>
    /// Filled by VContainer; OnEnable reads it without a null check, so injection must come before
    /// the object is enabled.
    /// </summary>
    [Inject]
    Settings _settings;

    [Inject]
    TypingAudio _sounds;

    protected string windowTag = "default";
    /// <summary>
    /// Seconds added to the settings' text speed for every letter; starts at 0.
    /// </summary>
    float _textSpeedModifier;

    protected DialogChoise _dialogChoise;
    protected List<string> _currentChoices = new List<string>();
    protected InputSystem_Actions _playerInput;
    /// <summary>
    /// Set by the skip action; DisplayLine reads and clears it.
    /// </summary>
    protected bool _isSkipPressed;

    /// <summary>
    /// True while DisplayChoices reports shown choices; MakeChoice clears it.
    /// </summary>
    protected bool _isStatusAnswer = false;
    /// <summary>
    /// False while a line types; MakeChoice returns an empty string until it is true.
    /// </summary>
    protected bool _canContinueToNewLine = false;

    public bool _isPlaying = false;
    public bool IsPlaying()
    {
        return _isPlaying;
    }

    public virtual string Tag()
    {
        return windowTag;
    }

    public bool IsStatusAnswer()
    {
        return _isStatusAnswer;
    }

    public bool CanContinueToNextLine()
    {
        return _canContinueToNewLine;
    }

    /// <summary>
    /// Returns the value unchanged unless negative: -0.1 throws, 0 passes.
    /// </summary>
    protected virtual float CheckCooldown(float value)
    {
        if (value < 0)
        {
            throw new ArgumentException("cooldown below zero");
        }
        return value;
    }

    protected virtual void Start()
    {

    }

    public void Init(Action<int> choisen)
    {
        _isStatusAnswer = false;
        _canContinueToNewLine = false;
        // The RequireComponent attribute keeps a DialogChoise on this object for GetComponent to
        // find.
        _dialogChoise = GetComponent<DialogChoise>();
        _dialogChoise.Init(choisen);
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void Awake()
    {
        // Created and subscribed once in Awake; OnEnable and OnDisable only turn the actions on
        // and off.
        _playerInput = new();
        _playerInput.Dialog.SkipReplic.performed += OnSkip;
        OnAwake();
    }

    protected virtual void SetTextSize(int size)
    {
        Debug.Log($"set text size: {size}");
        _displayText.enableAutoSizing = true;
        _displayText.fontSizeMin = 10;
        _displayText.fontSizeMax = size;
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnSkip(InputAction.CallbackContext context)
    {
        _isSkipPressed = true;
    }

    protected virtual void OnEnable()
    {
        // Applies the current size now and follows later changes until OnDisable unsubscribes.
        SetTextSize(_settings.GetTextSize());
        _settings.TextSizeChanged += SetTextSize;
        _playerInput?.Enable();
    }

    protected virtual void OnDisable()
    {
        _settings.TextSizeChanged -= SetTextSize;
        _sounds?.TextPrintStop();
        _playerInput?.Disable();
    }

    public virtual void SetActive(bool active)
    {
        // Toggles only the inner window object; Close hides this whole object instead.
        _isPlaying = active;
        _dialogWindow.SetActive(active);
    }

    public virtual void SetText(string text)
    {
        _displayText.text = text;
    }

    public virtual void Add(string text)
    {
        _displayText.text += text;
    }

    public virtual void Add(char letter)
    {
        _displayText.text += letter;
    }

    public virtual void ClearText()
    {
        SetText("");
    }

    public virtual void SetTextSpeedModifier(float cooldown)
    {
        _textSpeedModifier = cooldown;
    }

    /// <summary>
    /// Returns the trimmed text of the choice from the last refresh; an id outside that list
    /// throws.
    /// </summary>
    public virtual string MakeChoice(int id)
    {
        if (!_canContinueToNewLine) return "";

        _isStatusAnswer = false;
        return _currentChoices[id];
    }

    public virtual IEnumerator DisplayLine(Story story, string nextLine, Solrodex.DialogueAsset dialogueAsset)
    {
        // The whole line is placed at once with nothing visible, so layout stays fixed while
        // maxVisibleCharacters grows.
        ClearText();
        _displayText.maxVisibleCharacters = 0;
        SetText(nextLine);
        _dialogChoise.HideChoices();
        _canContinueToNewLine = false;

        yield return new WaitForSeconds(0.06f / 3);


        // Cleared after the wait, so a press made before or during it does not skip this line.
        _isSkipPressed = false;

        char[] letters = nextLine.ToCharArray();
        var totalVisible = letters.Length;
        Debug.Log(totalVisible);

        _sounds.TextPrintStart();

        for (var i = 0; i < totalVisible; ++i)
        {
            // A skip shows all letters, stops the sound and leaves the loop before that step's
            // choice refresh.
            if (_isSkipPressed)
            {
                _displayText.maxVisibleCharacters = totalVisible;
                _isSkipPressed = false;
                _sounds.TextPrintStop();
                break;
            }

            _displayText.maxVisibleCharacters = i + 1;

            // Расчет паузы в зависимости от символа
            float pauseDuration = i < totalVisible - 1 ?
                GetPauseDuration(letters[i], i, letters) : 0f;

            // The last letter gets no pause; with text speed 0.03, modifier 0 and a period, the
            // wait is 0.53 seconds.
            if (pauseDuration > 0.001)
            {
                // Длинная пауза - приостанавливаем звук
                _sounds.TextPrintStop();
                yield return new WaitForSeconds(_settings.TextSpeed + _textSpeedModifier + pauseDuration);
                _sounds.TextPrintStart(); // Возобновляем звук
            }
            else
            {
                // Обычная пауза для печати
                yield return new WaitForSeconds(_settings.TextSpeed + _textSpeedModifier);
            }

            // Runs after each letter's wait; an empty line never enters the loop, so no choices
            // are shown by this call.
            var choices = _dialogChoise.GetChoces(story);
            _currentChoices = (choices.Select(choice => choice.text.Trim()).ToList());
            _isStatusAnswer = _dialogChoise.DisplayChoices(_currentChoices, dialogueAsset);
        }

        // Reached whether the loop finished or was skipped.
        _canContinueToNewLine = true;
        _isSkipPressed = false;
        _sounds.TextPrintStop();
    }

    // Улучшенная функция расчета паузы
    private float GetPauseDuration(char currentChar, int position, char[] allLetters)
    {
        // Pauses are seconds added to the per-letter wait; unlisted characters, such as «, add
        // nothing.
        switch (currentChar)
        {
            // Конец предложения - длинная пауза
            case '.':
            case '!':
            case '?':
                return 0.5f;

            // Конец фразы/диалога - короткая пауза
            case ',':
            case ';':
                return 0.2f;

            // Пауза перед цитатой или после
            case ':':
                return 0.3f;

            // Тире и скобки - небольшая пауза
            case '-':
            case '—':
                return 0.2f;

            // Многоточие - особая пауза
            case '…':
                return 0.5f;

            // Кавычки, проверяем контекст
            case '"':
            case '»':
            case '“':
                // Если следующий символ - знак препинания после закрывающей кавычки, делаем паузу
                if (position < allLetters.Length - 1)
                {
                    char nextChar = allLetters[position + 1];
                    if (nextChar == '.' || nextChar == '!' || nextChar == '?' || nextChar == ',' || nextChar == ';')
                    {
                        return 0.15f;
                    }
                }
                break;
        }

        // Никаких дополнительных пауз для обычных символов
        return 0f;
    }

    /// <summary>
    /// Leaves _isPlaying as it was.
    /// </summary>
    public virtual void Close()
    {
        ClearText();
        _sounds?.TextPrintStop();
        gameObject?.SetActive(false);
    }

    public virtual Task StartDialog()
    {
        gameObject?.SetActive(true);

        return Task.CompletedTask;
    }

    /// <summary>
    /// These defaults do nothing, so a window without sprites accepts such calls silently;
    /// GetSpeakerSpriteObject gives null.
    /// </summary>
    public virtual Task LoadSprites(string[] spriteNames)
    {
        return Task.CompletedTask;
    }

    public virtual void SetSpeakerSprite(string spriteName, int spritePosition)
    {
    }

    public virtual void SetName(string namePerson)
    {
    }

    public virtual Task CleanSprites()
    {
        return Task.CompletedTask;
    }

    public virtual GameObject GetSpeakerSpriteObject(int spritePosition)
    {
        return null;
    }

    public virtual void ChangeBackground(string spriteName)
    {
    }

    /// <summary>
    /// Stops the typing sound when destroyed mid-line.
    /// </summary>
    void OnDestroy()
    {
        _sounds?.TextPrintStop();
    }
}
