/*
 * Extends the base window with a speaker name, character portrait slots and a background that
 * changes behind a sliding black bar. LoadSprites loads named sprites through the addressables
 * facade into a cache that SetSpeakerSprite and ChangeBackground read, and a name not in the cache
 * throws ArgumentException. CleanSprites runs from StartDialog and at the start of every
 * LoadSprites: it resets every image to the transparent default sprite, parks the bar and empties
 * the cache. Init must supply the facade and RootUI before any of these run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.App.Resources;
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

[RequireComponent(typeof(DialogChoise))]
public class DialogWindow : DialogWindowBase
{
    [SerializeField]
    TMPro.TextMeshProUGUI _displayName;
    [SerializeField]
    List<GameObject> _characterSprites;
    [Header("Background")]
    [SerializeField]
    float _transactionTime = 0.7f;
    [SerializeField]
    float _prepareAndAfterTime = 0.1f;

    /// <summary>
    /// Added to 50 to give the bar's resting spot for GetSizeFromPercent; with 10 it rests at 60
    /// before a change and ends at -60.
    /// </summary>
    [SerializeField]
    float _blackLineOffset = 10f;
    [SerializeField]
    GameObject _backGround;
    /// <summary>
    /// Shows the previous background; during a transition its fill drops from 1 to 0.
    /// </summary>
    [SerializeField]
    GameObject _oldBackGround;
    [SerializeField]
    RectTransform _transBlack;

    /// <summary>
    /// Kept so a new background change can stop a transition still running.
    /// </summary>
    Coroutine _transCoro;

    /// <summary>
    /// While true, the next background is shown at once without a transition; CleanSprites sets it
    /// back.
    /// </summary>
    bool _firstBackgroundSetup = true;

    /// <summary>
    /// Requested name to loaded sprite; CleanSprites replaces it with an empty dictionary.
    /// </summary>
    Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Given to every cleared image; loaded once under the key "default" and kept across dialogs.
    /// </summary>
    Sprite _defaultCharacterSprite;
    IAddressableManagementFacade _addressables;
    RootUI _rootUI;

    public void Init(IAddressableManagementFacade addressables, RootUI rootUI)
    {
        _addressables = addressables;
        _rootUI = rootUI;
    }

    protected override void SetTextSize(int size)
    {
        base.SetTextSize(size);
        _displayName.enableAutoSizing = true;
        _displayName.fontSizeMin = 10;
        _displayName.fontSizeMax = size;
    }

    /// <summary>
    /// If loading fails the default stays null, so the next call tries again.
    /// </summary>
    protected async Task LoadDefaultSpriteIfNeed()
    {
        if (_defaultCharacterSprite != null)
        {
            return;
        }
    
        await LoadDefaultSprite();
    }

    protected async Task LoadDefaultSprite()
    {
        var result = await _addressables.LoadByKeyAsyncSafety<Sprite>("default");

        if (result.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
        {
            Debug.Log("DEFAUTL LOADED");
            _defaultCharacterSprite = result.Asset;
            
            // Reached from inside CleanSprites on the first load; this nested call finds the
            // default set and does not load again, so images are cleared twice that time.
            await CleanSprites();
        }
        else
        {
            Debug.Log("Not found default");
        }
    }

    public override async Task StartDialog()
    {
        await base.StartDialog();
        // Runs after the base activates the object, so each dialog starts with clear images and an
        // empty cache.
        await CleanSprites();
    }

    public override async Task CleanSprites()
    {
        await LoadDefaultSpriteIfNeed();
        foreach (var item in _characterSprites)
        {
            ClearSprite(item);
        }
       ClearSprite(_backGround);
       ClearSprite(_oldBackGround);

        // Returns the bar to its resting spot, where BeginTransaction starts.
        _transBlack.anchoredPosition = _rootUI.GetSizeFromPercent(50 + _blackLineOffset, 0);


        _sprites = new Dictionary<string, Sprite>();
        _firstBackgroundSetup = true;
    }

    private void ClearSprite(GameObject characterSprite)
    {
        // Each slot object must carry an Image; alpha 0 hides it, so setters only need to raise
        // alpha to 1.
        Image img = characterSprite.GetComponent<Image>();
        img.sprite = _defaultCharacterSprite;
        var color = img.color;

        color.a = 0;
        img.color = color;
    }

    public override void SetName(string namePerson)
    {
        _displayName.text = namePerson;
    }
    
    public override GameObject GetSpeakerSpriteObject(int spritePosition)
    {
        // Valid positions are 0 to count minus 1; with 3 slots, 3 throws. This exception is an
        // ArgumentException, so tags catching that type log it.
        if (spritePosition < 0 || spritePosition >= _characterSprites.Count)
        {
            throw new ArgumentOutOfRangeException(
                $"Sprite postion is more than sprites count: {spritePosition}"
            );
        }

        return _characterSprites[spritePosition];
    }

    public override void ChangeBackground(string spriteName)
    {
        if (_sprites.ContainsKey(spriteName))
        {
            var nextSprite = _sprites.GetValueOrDefault(spriteName, _defaultCharacterSprite);

            var img = _backGround.GetComponent<Image>();
            var oldImg = _oldBackGround.GetComponent<Image>();
            // The on-screen sprite moves to the old layer before the new one is set, and each
            // layer's fitter follows its own sprite.
            oldImg.sprite = img.sprite;
            ChagneImageRaito(img.sprite, _oldBackGround);
            img.sprite = nextSprite;
            ChagneImageRaito(nextSprite, _backGround);

            // Both layers become opaque, since CleanSprites left them at alpha 0.
            var imgColor = img.color;
            imgColor.a = 1;
            img.color = imgColor;

            var oldColor = oldImg.color;
            oldColor.a = 1;
            oldImg.color = oldColor;

            // Stopped first so two runs never drive the bar and fill at once.
            if (_transCoro != null)
            {
                StopCoroutine(_transCoro);
            }

            // Setting the same name again, such as "room" twice, gives equal sprites and takes the
            // instant branch.
            if (!_firstBackgroundSetup && oldImg.sprite != img.sprite)
            {
                _transCoro = StartCoroutine(BeginTransaction(
                    oldImg,
                    _transactionTime,
                    _prepareAndAfterTime,
                    _blackLineOffset
                ));
            }
            else
            {
                _firstBackgroundSetup = false;
                oldImg.fillAmount = 0;
                // A stopped slide leaves the bar where it was, so it is parked off screen again.
                _transBlack.anchoredPosition = _rootUI.GetSizeFromPercent(50 + _blackLineOffset, 0);
            }
        }
        else
        {
            // Names must come from LoadSprites first.
            throw new ArgumentException("There is not sprite " + spriteName + " in SpeakerSprites Tag");
        }
    }

    /// <summary>
    /// Three phases driven by Time.deltaTime: the bar moves from 50 + offset to 50, then over
    /// duration the old fill falls from 1 to 0 while the bar goes from 50 to -50, then it moves to
    /// -50 - offset. Halfway through duration, fill is 0.5 and the bar is at 0.
    /// </summary>
    IEnumerator<object> BeginTransaction(Image oldBackgroundImage, float duration, float prepareTime, float offsetPersent)
    {
        // A stopped run may have left the fill part way.
        oldBackgroundImage.fillAmount = 1;

        var timerBefore = 0f;
        while (timerBefore <= prepareTime)
        {
            timerBefore += Time.deltaTime;
            var timerPercent = 1 - (timerBefore / prepareTime);
            _transBlack.anchoredPosition = _rootUI.GetSizeFromPercent(50 + offsetPersent * timerPercent, 0);

            yield return null;
        }

        var timer = 0f;
        while (timer <= duration)
        {
            timer += Time.deltaTime;
            var timerPercent = timer / duration;
            oldBackgroundImage.fillAmount = 1 - timerPercent;
            _transBlack.anchoredPosition = _rootUI.GetSizeFromPercent(50 - timerPercent * 100, 0);
            yield return null;
        }
        // Time is added before the fraction is taken, so the last step can overshoot; the fill is
        // pinned to 0 here.
        oldBackgroundImage.fillAmount = 0;

        var timerAfter = 0f;
        while (timerAfter <= prepareTime)
        {
            timerAfter += Time.deltaTime;
            var timerPercent = (timerAfter / prepareTime);
            _transBlack.anchoredPosition = _rootUI.GetSizeFromPercent(-50 - offsetPersent * timerPercent, 0);

            yield return null;
        }

    }

    /// <summary>
    /// Sizes the fitter from the sprite rect, not the texture, so atlas-packed sprites keep their
    /// own ratio. A missing sprite leaves the ratio as it is.
    /// </summary>
    public void ChagneImageRaito(Sprite sprite, GameObject obj)
    {
        if (sprite == null)
        {
            return;
        }
        var fitter = obj.GetComponent<AspectRatioFitter>();

        // A 1920 by 1080 rect gives a ratio near 1.78; the object must carry an AspectRatioFitter.
        var newRatio = sprite.rect.width / sprite.rect.height;
        Debug.Log($"Set raito {newRatio} by w:{sprite.rect.width} h: {sprite.rect.height} ");
        fitter.aspectRatio = newRatio;
    }

    public override void SetSpeakerSprite(string spriteName, int spritePosition)
    {
        if (_sprites.ContainsKey(spriteName))
        {
            // Checked after the name, so an unknown name is reported first.
            if (spritePosition >= _characterSprites.Count || spritePosition < 0)
            {
                throw new ArgumentException("There is not sprite position" + spritePosition + " available : 0 -" + (_characterSprites.Count - 1));
            }
            var sprite = _sprites.GetValueOrDefault(spriteName, _defaultCharacterSprite);
            var img = _characterSprites[spritePosition].GetComponent<Image>();
            img.sprite = sprite;

            var imgColor = img.color;
            imgColor.a = 1;
            img.color = imgColor;
        }
        else
        {
            throw new ArgumentException("There is not sprite " + spriteName + " in SpeakerSprites Tag");
        }
    }

    public override async Task LoadSprites(string[] spriteNames)
    {
        // Clearing first means only the names of this call stay available.
        await CleanSprites();
        // All loads start together; WhenAll keeps their order, so result i belongs to name i.
        var tasks = spriteNames.Select(name => _addressables.LoadByKeyAsyncSafety<Sprite>(name)).ToList();

        var results = await Task.WhenAll(tasks);

        for (int i = 0; i < spriteNames.Length; i++)
        {
            // Failed loads are skipped, so using that name later throws not-found; a repeated name
            // makes Add throw ArgumentException.
            if (results[i].Succeeded)
            {
                _sprites.Add(spriteNames[i], results[i].Asset);
            }
        }
    }
}
