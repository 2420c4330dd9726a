using System;
using System.Collections.Generic;
using Ink.Runtime;
using Solrodex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the story's choices as buttons of a dialogue window; clicking button i reports choice i.
/// </summary>
public class DialogChoise : MonoBehaviour
{
    [SerializeField]
    private List<Button> _choiceButtons = new List<Button>();

    private Action<int> _chosen;

    private void Awake()
    {
        for (int i = 0; i < _choiceButtons.Count; i++)
        {
            int index = i;
            _choiceButtons[i].onClick.AddListener(() => _chosen?.Invoke(index));
        }
    }

    public void Init(Action<int> chosen)
    {
        _chosen = chosen;
    }

    public void HideChoices()
    {
        foreach (Button button in _choiceButtons)
        {
            button.gameObject.SetActive(false);
        }
    }

    public List<Choice> GetChoces(Story story)
    {
        return story.currentChoices;
    }

    /// <summary>
    /// One button per choice, labelled through the dialogue's string table; the buttons left over
    /// are hidden. Returns whether any choice is shown.
    /// </summary>
    public bool DisplayChoices(List<string> choices, DialogueAsset dialogueAsset)
    {
        bool shown = false;
        for (int i = 0; i < _choiceButtons.Count; i++)
        {
            bool used = i < choices.Count;
            _choiceButtons[i].gameObject.SetActive(used);
            if (used)
            {
                SetLabel(_choiceButtons[i], choices[i], dialogueAsset);
                shown = true;
            }
        }
        return shown;
    }

    private async void SetLabel(Button button, string key, DialogueAsset dialogueAsset)
    {
        string label = await dialogueAsset.GetLocalizedTextAsync(key);
        button.GetComponentInChildren<TextMeshProUGUI>(true).text = label;
    }
}
