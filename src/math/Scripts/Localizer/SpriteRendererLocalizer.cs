/*
 * Polls SpritePath every frame and, when it changes, unloads the previously loaded texture. It
 * then loads the new texture and shows the first sprite extracted from it under the path plus
 * ".png". The stored previous path starts null, so a set path loads on the first frame.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace math.Scripts.Localizer
{
    public class SpriteRendererLocalizer : MonoBehaviour
    {
        public SpriteRenderer SpriteRenderer;

        public string SpritePath;

        private Texture2D _texture;

        private string _prevSpritePath;

        private void Update()
        {
            // Comparing with the last loaded path keeps the load to one per change instead of one
            // per frame.
            if (_prevSpritePath == SpritePath) return;
            _prevSpritePath = SpritePath;

            EntryPointBase.ResourcesLoader.Unload(_texture);
            _texture = EntryPointBase.ResourcesLoader.Load<Texture2D>(SpritePath);
            var s = EntryPointBase.ResourcesLoader.ExtractSprites(SpritePath + ".png", _texture).First();
            SpriteRenderer.sprite = s;
        }
    } 
}
