/*
 * Base for description views that have a name text field, which ShowName sets directly.
 */
using TMPro;
using UnityEngine;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class NamedDecriptionView : DescriptionViewBase
    {
        public TextMeshProUGUI NameTextArea;

        public void ShowName(string name)
        {
            NameTextArea.text = name;
        }
    }
}
