/*
 * Debug tooltip that shows the item's name and all its tags, joined with no separator. Like the
 * other views, it skips updating while the left mouse button is held.
 */
using TMPro;
using UnityEngine;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class DebugDescription : NamedDecriptionView
    {
        public TextMeshProUGUI DescriptionArea;

        public override void Show(Item model, string name, string description)
        {
            if (_mouse != null && _mouse.leftButton.isPressed)
            {
                return;
            }
            ShowName(name);

            string desc = "";
            foreach (var tag in model.tags)
            {
                desc += tag.ToString();
            }

            DescriptionArea.text = desc;
            gameObject.SetActive(true);
        }
    }
}
