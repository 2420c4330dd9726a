/*
 * Makes a speaker sprite hop once along a sine arc, from a tag value of slot index, duration and
 * height separated by commas. Each slot has at most one tracked jump; a new jump on the same slot
 * stops the old coroutine and puts the sprite back at its recorded start before recording the new
 * start. Coroutines run on the injected CoroutineRunner, and heights go through
 * RootUI.GetSizeFromPercent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using LorraVia.Assets.Scripts.Dialog;
using LorraVia.Assets.Scripts.Dialog.DialogManagment;
using LorraVia.Assets.Scripts.Dialog.DialogTags.TagEntities;
using LorraVia.Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.InputSystem.Controls;
using VContainer;

public class JumpSpriteTag : TagBase
{
    /// <summary>
    /// Where the sprite stood before its jump, so an interrupted jump can be undone.
    /// </summary>
    private struct JumpCoro
    {
        public Vector2 startPos;
        public Coroutine coroutine;
        public RectTransform rectTransform;
    }

    /// <summary>
    /// Keyed by slot index; entries stay after a jump ends and are replaced only by the next jump
    /// on that slot.
    /// </summary>
    private Dictionary<int, JumpCoro> jumps = new Dictionary<int, JumpCoro>();

    [Inject]
    CoroutineRunner CoroutineRunner;

    [Inject]
    RootUI RootUI;

    public override Task Calling(string value)
    {
        var splited = new List<string>(value.Split(','));
        // Missing fields get defaults: "2" means slot 2, 0.4 seconds, height 40; "2,1" keeps 1
        // second and height 40.
        if (splited.Count < 2)
        {
            splited.Add("0.4");
        }
        if (splited.Count < 3)
        {
            splited.Add("40");
        }

        try
        {
            // A bad integer throws FormatException, which is logged below like an ArgumentException.
            int speakerIndex = int.Parse(splited[0].Trim());
            float duration = FloatParse.Parse(splited[1].Trim());
            float height = FloatParse.Parse(splited[2].Trim());
            Debug.Log($"JumpTag pos{speakerIndex} time: {duration} height{height}");


            // An out-of-range slot throws from DialogWindow and is logged below.
            var sprite = _dialogWindow.GetSpeakerSpriteObject(speakerIndex);

            // The reset comes before the new start is read, so a jump cut off mid-air does not
            // start from the raised spot.
            if (jumps.TryGetValue(speakerIndex, out var existingJump))
            {
                CoroutineRunner.Stop(existingJump.coroutine);

                existingJump.rectTransform.anchoredPosition = existingJump.startPos;
                Debug.Log($"Reset start pos to {existingJump.startPos}");
                
                jumps.Remove(speakerIndex);
            }

            var rectTransform = sprite.GetComponent<RectTransform>();
            
            var newJump = new JumpCoro
            {
                startPos = rectTransform.anchoredPosition,
                rectTransform = rectTransform,
                coroutine = CoroutineRunner.Run(JumpSprite(rectTransform, duration, height))
            };
            
            jumps.Add(speakerIndex, newJump);
        }
        catch (Exception err) when (err is ArgumentException || err is FormatException)
        {
            Debug.LogError(err.Message);
        }

        return Task.CompletedTask;
    }

    public IEnumerator JumpSprite(RectTransform rectTransform, float duration, float height)
    {
        if (rectTransform == null)
        {
            yield break;
        }

        Vector2 startPosition = rectTransform.anchoredPosition;

        var timer = 0f;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            
            // Sine over 0 to pi rises to the full height at half time and returns to 0; with 0.4
            // seconds and height 40, at 0.2 seconds the offset is GetSizeFromPercent(0, 40).
            float jumpHeight = Mathf.Sin(timer / duration * Mathf.PI) * height;
            rectTransform.anchoredPosition = startPosition + RootUI.GetSizeFromPercent(0, jumpHeight);
            yield return null;
        }

        // Возвращаем объект на исходную позицию
        rectTransform.anchoredPosition = startPosition;
        Debug.Log($"Reset start from coro pos to {startPosition}");
    }
}
