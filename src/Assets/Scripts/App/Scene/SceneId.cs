/*
 * Identifies scenes to load: five named scenes, plus None and Unknown.
 */
namespace Assets.Scripts.App.Scene
{
    public enum SceneId
    {
        None,
        App,
        MainMenu,
        Act1,
        Loading,
        UI,
        Unknown
    }
}
