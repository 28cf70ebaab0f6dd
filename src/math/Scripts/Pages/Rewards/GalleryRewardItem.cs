using System;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Rewards
{
    /// <summary>
    /// One reward tile of the gallery: enabled (its picture, a tap opens it), disabled (gray, no
    /// tap) or blocked in the free version (gray with a lock, a tap leads to buying).
    /// </summary>
    public class GalleryRewardItem : MonoBehaviour
    {
        /// <summary>
        /// The reward's picture name, passed to the tap action.
        /// </summary>
        public string RewardName;
        public UITexture Thumb;
        public GameObject LockedObject;

        private Material _normalMaterial;
        private Action<string> _onClick;

        private void Awake()
        {
            _normalMaterial = Thumb.material;
        }

        public void SetEnabled(Action<string> onClick)
        {
            Set(onClick, _normalMaterial, false);
        }

        public void SetDisabled(Material grayMaterial)
        {
            Set(null, grayMaterial, false);
        }

        public void SetBlocked(Action<string> onClick, Material grayMaterial)
        {
            Set(onClick, grayMaterial, true);
        }

        private void Set(Action<string> onClick, Material material, bool locked)
        {
            _onClick = onClick;
            Thumb.material = material;
            LockedObject.SetActive(locked);
        }

        private void OnClick()
        {
            if (_onClick != null)
                _onClick(RewardName);
        }
    }
}
