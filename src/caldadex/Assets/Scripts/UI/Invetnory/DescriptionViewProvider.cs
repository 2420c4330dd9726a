/*
 * Lazily creates and caches one description view per DescriptionType. GetView checks the cache
 * first. On a miss it uses the registered DescriptionViewCreator to instantiate the first matching
 * prefab from _config under the RectTransform given to Init. Both Init and SetCreator must have
 * been called before a miss can succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VContainer;

namespace caldadex.Assets.Scripts.UI.Invetnory
{
    public class DescriptionViewProvider : MonoBehaviour
    {
        /// <summary>
        /// Inspector-set mapping from type to prefab. _instances uses the same pair shape but holds
        /// the created scene objects instead.
        /// </summary>
        public List<DescriptionPair> _config = new List<DescriptionPair>();
        private List<DescriptionPair> _instances = new List<DescriptionPair>();

        private RectTransform _descriptionRect;
        private DescriptionViewCreator _creator;
        public void Init(RectTransform descriptionRect)
        {
            this._descriptionRect = descriptionRect;
        }
        public void SetCreator(DescriptionViewCreator creator)
        {
            _creator = creator;
        }

        public DescriptionViewBase GetView(DescriptionType descriptionType)
        {
            var description = _instances.FirstOrDefault(pair => pair.type == descriptionType);
            if (description != null)
            {
                return description.descriptionObject.GetComponent<DescriptionViewBase>();
            }

            Debug.Log($"not found. Create new {descriptionType}");
            if (_creator == null)
            {
                Debug.Log("No creator");
                // Without a creator the caller gets null rather than an exception.
                return null;
            }
            return InstantiateAllDescriptions(descriptionType).GetComponent<DescriptionViewBase>();
        }

        public GameObject InstantiateAllDescriptions(DescriptionType descriptionType)
        {
            foreach (var pair in _config)
            {
                // A pair is skipped if its prefab is missing or Init has not set a parent. When no
                // pair qualifies, the method throws instead of returning null.
                if (pair.type == descriptionType && pair.descriptionObject != null && this._descriptionRect != null)
                {
                    var view = _creator.InstantiateDescription(pair.descriptionObject, this._descriptionRect);

                    // Caching the instance means later GetView calls for this type reuse it
                    // instead of creating a duplicate.
                    _instances.Add(new DescriptionPair { type = pair.type, descriptionObject = view});
                    Debug.Log("created");
                    return view;
                }
            }
            Debug.LogError("created");
            throw new Exception("no view in config");
        }

        public string GetItemNameByNameId()
        {
            return "None";
        }
    }

    [Serializable]
    public class DescriptionPair
    {
        public DescriptionType type;
        public GameObject descriptionObject;
    }
}
