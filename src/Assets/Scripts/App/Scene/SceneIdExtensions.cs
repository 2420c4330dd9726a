/*
 * Converts SceneId values to scene name strings and back. The forward map is a fixed table that
 * yields an empty string for any unlisted value, such as SceneId.Unknown. The reverse map parses
 * the enum by member name.
 */
using UnityEngine;

namespace Assets.Scripts.App.Scene
{
    public static class SceneIdExtensions
    {
        public static string ToSceneName(this SceneId id)
        {
            return id switch
            {
                SceneId.App => "App",
                SceneId.MainMenu => "MainMenu",
                SceneId.Act1 => "Act1",
                SceneId.Loading => "Loading",
                SceneId.UI => "UI",
                _ => string.Empty,
            };
        }

        public static SceneId FromSceneName(string name)
        {
            // Enum.TryParse is case-sensitive and also accepts numeric strings. Any other
            // unmatched name logs and returns SceneId.Unknown.
            if (System.Enum.TryParse(name, out SceneId result))
            {
                return result;
            }
            
            Debug.Log($"Scene name not in enum");
            return SceneId.Unknown;
        }
    }
}
