// Stand-in for TextMeshPro (TMPro): text components keep the text and the properties the game sets;
// the dropdown keeps its options and raises onValueChanged. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";

        public string text { get => m_text; set => m_text = value ?? ""; }
        public bool enableAutoSizing { get; set; }
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// The value stays within the options; with no options it does not change.
    /// </summary>
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int m_Value;

        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        public void AddOptions(List<string> optionTexts)
        {
            foreach (string optionText in optionTexts) options.Add(new OptionData { text = optionText });
        }

        public void RefreshShownValue()
        {
            if (captionText != null && m_Value < options.Count) captionText.text = options[m_Value].text;
        }
    }
}
