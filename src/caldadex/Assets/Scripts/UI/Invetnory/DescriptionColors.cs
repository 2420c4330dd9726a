/*
 * ScriptableObject asset that holds color strings and wraps text in TextMeshPro rich-text color
 * tags. The description views inject it and use Paint for modifier lines, PaintDefense for armor
 * values and PaintDamageType for weapon type and damage.
 */
using UnityEngine;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    [CreateAssetMenu(fileName = "New DescriptionColors", menuName = "UI/Description Colors")]
    public class DescriptionColors : ScriptableObject
    {
        public string _positiveColor = "#4cac4c";
        public string _negativeColor = "#ad4242";
        public string _physicalDefColor = "#FFD16B";
        public string _magicDefColor = "#9BBAFF";

        public string Chaos = "#ca3218";
        public string BlackMagic = "#e20c94";
        public string Intelligence = "#1d80cc";

        public string PaintDamageType(string input, AttackType type)
        {
            // Attack types other than the three checked below keep the white fallback. Each check
            // compares one enum value, so at most one branch replaces the color.
            string color = "white";
            if (type == AttackType.Chaos)
            {
                color = Chaos;
            }
            if (type == AttackType.BlackMagic)
            {
                color = BlackMagic;
            }
            if (type == AttackType.Intelligence)
            {
                color = Intelligence;
            }
            return $"<color={color}>{input}</color>";
        }

        public string Paint(string input, bool isGood)
        {
            // Produces for example <color=X>text</color>, where X is whichever of the two fields
            // isGood selects.
            string color = isGood ? _positiveColor : _negativeColor;
            return $"<color={color}>{input}</color>";
        }

        public string PaintDefense(string input, bool isPhysic)
        {
            string color = isPhysic ? _physicalDefColor : _magicDefColor;
            return $"<color={color}>{input}</color>";
        }
    }
}
