/*
 * Fills an armor tooltip from an EquipmentItem. Physical and magic protection modifiers each go to
 * their own colored field, and every other modifier and each attack modifier becomes a colored
 * line in the description text. It relies on the DescriptionColors asset injected by VContainer,
 * and on ShowName and _mouse from its base classes.
 */
using TMPro;
using UnityEngine;
using VContainer;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class ArmorDescription : NamedDecriptionView
    {
        public TextMeshProUGUI DescriptionArea;

        public TextMeshProUGUI magicArea;

        public TextMeshProUGUI physicalArea;

        [Inject]
        private DescriptionColors colors;
        public override void Show(Item model, string name, string description)
        {
            // While the left mouse button is held, the call returns early and leaves the view
            // showing whatever it showed before.
            if (_mouse != null && _mouse.leftButton.isPressed)
            {
                return;
            }
            EquipmentItem armorVest = model as EquipmentItem;

            if (armorVest == null)
            {
                Debug.LogWarning("wrong type EquipmentItem For " + model.InternalName);
                return;
            }
            ShowName(name);
            string descriptionText ="";
            // Both defense fields are first reset to a colored zero, so an item without a matching
            // modifier does not keep the previous item's value. If several modifiers of one kind
            // exist, the last one overwrites the rest.
            physicalArea.text = colors.PaintDefense("0", true);
            magicArea.text = colors.PaintDefense("0", false);
            foreach (var modifier in armorVest.GetModifiers())
            {
                if(modifier is PhysicalProtectionModifier physicModifier)
                {
                    Debug.Log("Physic");
                    physicalArea.text = colors.PaintDefense( physicModifier.PhysicalProtection().ToString(), true);
                }
                else if (modifier is MagicProtectionModifier magicModifier)
                {
                    Debug.Log("magic");
                    magicArea.text = colors.PaintDefense(magicModifier.MagicProtection().ToString(), false);
                }
                else
                {
                    // Each line starts with a non-breaking space and ends with a newline. IsGood
                    // chooses between the positive and negative color.
                    descriptionText += "\u00A0" + colors.Paint(modifier.GenerateDescription().Trim(), modifier.IsGood) + "\n";
                }
            }
            foreach(var modifier in armorVest.GetAttackModifiers())
            {
                descriptionText += "\u00A0" + colors.Paint(modifier.GenerateDescription().Trim(), modifier.IsGood) + "\n";
            }
            DescriptionArea.text = descriptionText;
            gameObject.SetActive(true);
        }
    }
}
