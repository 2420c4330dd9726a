/*
 * Fills a weapon tooltip from a WeaponItem's attack data. The type name and the damage are both
 * colored by attack type, and each modifier becomes a line colored by whether it is good. A wrong
 * item type logs a warning and leaves the view as it was.
 */
using TMPro;
using UnityEngine;
using VContainer;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class WeaponDescription : NamedDecriptionView
    {
        public TextMeshProUGUI DescriptionArea;

        public TextMeshProUGUI damageArea;

        public TextMeshProUGUI typeArea;

        [Inject]
        private DescriptionColors colors;

        public override void Show(Item model, string name, string description)
        {
            if (_mouse != null && _mouse.leftButton.isPressed)
            {
                return;
            }
            WeaponItem weaponModel = model as WeaponItem;

            if(weaponModel == null)
            {
                Debug.LogWarning("wrong type WeaponItem. For " + model.InternalName);
                return;
            }
            ShowName(name);

            var attackData = weaponModel.GetAttackData();
            // The label and the value are joined by a non-breaking space, so TextMeshPro does not
            // wrap between them.
            typeArea.text = "Тип:\u00A0" + colors.PaintDamageType(AttackTypeExtensions.ToTypeName(attackData.Type), attackData.Type);
            damageArea.text = colors.PaintDamageType(attackData.Damage.ToString(), attackData.Type);
            // The text is rebuilt from empty on every call, so lines from a previously shown
            // weapon never carry over.
            string descriptionText ="";
            foreach( var modifier in weaponModel.GetModifiers())
            {
                descriptionText += "\u00A0" + colors.Paint(modifier.GenerateDescription().Trim(), modifier.IsGood) + "\n"; 
            }
            DescriptionArea.text = descriptionText;
            gameObject.SetActive(true);
        }

    }
}
