/*
 * Caches its UITexture in Start, then in Update reloads the texture whenever TexturePath changes.
 * The texture currently shown is unloaded first. The cached component is ready by the first Update
 * because Start runs before it.
 */
using Assets.CyneTec.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Localizer
{
    public class UITextureLocalizationAdapter : MonoBehaviour
    {
        public string TexturePath;

        private UITexture _uiTexture;

        private string _prevTexturePath;

        private void Start()
        {
            _uiTexture = GetComponent<UITexture>();
        }

        private void Update()
        {
            if (_prevTexturePath == TexturePath) return;
            _prevTexturePath = TexturePath;

            EntryPointBase.ResourcesLoader.Unload(_uiTexture.mainTexture);
            var tex = EntryPointBase.ResourcesLoader.Load<Texture>(TexturePath);
            _uiTexture.mainTexture = tex;
        }
    }
}
