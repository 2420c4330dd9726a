/*
 * Holds one registered ActionPanel for others to fetch; a later RegisterPanel replaces the earlier
 * panel. HasPanel uses Unity's object comparison, so a destroyed panel counts as absent.
 */
namespace caldadex.Assets.Scripts.Game.Inventory
{
    public class ActionPanelProvider
    {
        private ActionPanel _panel;
        
        public void RegisterPanel(ActionPanel panel)
        {
            _panel = panel;
        }

        public bool HasPanel()
        {
            return _panel != null;
        }

        public ActionPanel GetActionPanel()
        {
            return _panel;
        }
    }
}
