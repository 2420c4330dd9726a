/*
 * Component that asks the injected provider for the view matching its descriptionType and shows an
 * item there with its own Name and Description values. It keeps the last view it fetched so Hide
 * can close it; Hide does nothing before the first successful show.
 */
using VContainer;
using UnityEngine;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class ItemDescription: MonoBehaviour
    {
        public DescriptionType descriptionType;

        public string Name = "Неизвестный предмет";

        public string Description = "Нет описания";

        protected DescriptionViewBase _view;

        [Inject]
        private DescriptionViewProvider descriptionViewProvider;

        public void ShowDescription(Item item)
        {
            _view = descriptionViewProvider.GetView(descriptionType);
            if (_view == null)
            {
                Debug.LogWarning("Not get view");
                return;
            }
            _view.Show(item, Name, Description); 
        }

        public void Hide()
        {
            _view?.Hide();
        }
    }
}
