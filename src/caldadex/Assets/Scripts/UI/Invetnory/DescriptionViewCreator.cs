/*
 * Scene component that VContainer injects into. On injection it stores the resolver and registers
 * itself with the provider, so the provider cannot build views until this Init has run.
 */
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class DescriptionViewCreator : MonoBehaviour
    {
        public IObjectResolver _container;

        [Inject]
        public void Init(DescriptionViewProvider descriptionViewProvider, IObjectResolver container)
        {
            _container = container;
            descriptionViewProvider.SetCreator(this);
        }


        public GameObject InstantiateDescription(GameObject gameObject, RectTransform parent)
        {
            // Instantiating through the resolver lets the container inject the new view's fields,
            // such as its DescriptionColors.
            return _container.Instantiate(gameObject, parent);
        }
    }
}
