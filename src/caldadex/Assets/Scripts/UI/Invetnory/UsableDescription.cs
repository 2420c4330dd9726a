/*
 * Fills a usable-item tooltip. After the name, a fixed first line is followed by one colored line
 * per eternal modifier of the UsableItem. A non-usable item logs a warning and leaves the view
 * unchanged, and nothing updates while the left mouse button is held.
 */
using TMPro;
using UnityEngine;
using VContainer;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class UsableDescription : NamedDecriptionView
    {
        public TextMeshProUGUI DescriptionArea;

        [Inject]
        private DescriptionColors colors;
        public override void Show(Item model, string name, string description)
        {
            if (_mouse != null && _mouse.leftButton.isPressed)
            {
                return;
            }
            UsableItem usableItem = model as UsableItem;

            if (usableItem == null)
            {
                Debug.LogWarning("wrong type UsableItem For " + model.InternalName);
                return;
            }
            ShowName(name);
            string descriptionText ="Можно\u00A0использовать\n";
            foreach (var modifier in usableItem.GetEternalModifiers())
            {
                // Modifier text is trimmed and prefixed with a non-breaking space, matching the
                // line format of the other views.
                descriptionText += "\u00A0" + colors.Paint(modifier.GenerateDescription().Trim(), modifier.IsGood) + "\n";
            }
            DescriptionArea.text = descriptionText;
            gameObject.SetActive(true);
        }
    }
}
