/*
 * Builds textures at run time from raw image bytes stored as TextAssets under Resources, reading
 * wrap mode and sprite layout from .meta files that are also stored as TextAssets. Any non-texture
 * type goes straight to Resources.Load. ExtractSprites stores each texture together with its
 * sprites in a static cache keyed by path, which every instance shares. Load returns the cached
 * texture when one exists, and Unload destroys a cached texture along with its sprites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    public class ResourcesLoaderBytes : ResourcesLoaderBase
    {
        /// <summary>
        /// Maps a path to its texture and the sprites cut from it. Only ExtractSprites adds
        /// entries, and only Unload removes them.
        /// </summary>
        private static Dictionary<string, KeyValuePair<Texture, List<Sprite>>> _texturesFromBytes = new Dictionary<string, KeyValuePair<Texture, List<Sprite>>>();

        public override T Load<T>(string path)
        {
            if (typeof(Texture).IsAssignableFrom(typeof(T)))
            {
                if (_texturesFromBytes.ContainsKey(path))
                {
                    return _texturesFromBytes[path].Key as T;
                }

                var texturesExtension = new List<string>
                {
                    ".png",
                    ".jpg",
                    ".jpeg",
                    ".bmp",
                    ".tif",
                    ".tga",
                    ".psd",
                };

                // Extensions are tried in the listed order. Because Select is lazy, FirstOrDefault
                // stops loading at the first one that exists.
                var textAsset = texturesExtension.Select(a => Resources.Load<TextAsset>(path + a)).FirstOrDefault(a => a != null);
                if (textAsset == null)
                {
                    throw new ArgumentException("Incorrect asset name:" + path);
                }

                // The 2x2 size is a placeholder: LoadImage resizes the texture to the decoded
                // image. No mipmaps are created.
                var texture = new Texture2D(2, 2, TextureFormat.ARGB32, false) { filterMode = FilterMode.Bilinear };
                // The meta of the file that was loaded sets the wrap mode; a missing meta gives Clamp.
                texture.wrapMode = ReadWrapModeFromMeta(path + System.IO.Path.GetExtension(textAsset.name) + ".meta");
                
                texture.LoadImage(textAsset.bytes);
                texture.name = System.IO.Path.GetFileNameWithoutExtension(path);
                return texture as T;
            }

            return Resources.Load<T>(path);
        }
        
        public override void Unload(UnityEngine.Object asset)
        {
	        var keyValuePair =
		        _texturesFromBytes.FirstOrDefault(v => v.Value.Key == asset as Texture);
	        // An asset with no cache entry is destroyed directly.
	        if (keyValuePair.Equals(default(KeyValuePair<string, KeyValuePair<Texture, List<Sprite>>>)))
            {
                UnityEngine.Object.Destroy(asset);
            }
            else
            {
                // Removing the cache entry first keeps a later Load or ExtractSprites from handing
                // back a destroyed texture; the sprites made from it go with it.
                _texturesFromBytes.Remove(keyValuePair.Key);
                UnityEngine.Object.Destroy(keyValuePair.Value.Key);
                foreach (var sprite in keyValuePair.Value.Value)
                {
                    UnityEngine.Object.Destroy(sprite);
                }
            }
        }

        public override List<Sprite> ExtractSprites(string path, Texture2D texture)
        {
            // On a cache hit the stored list is returned and the texture argument is ignored.
            if (_texturesFromBytes.ContainsKey(path)) return _texturesFromBytes[path].Value;

            var spritesExtension = new List<string>
                {
                    ".png",
                    ".jpg",
                    ".jpeg",
                    ".bmp",
                    ".tif",
                    ".tga",
                    ".psd",
                };

            // Uses the sprite list from the meta of the first image extension that has one.
            var spriteInfo = spritesExtension.Select(a => ReadMeta(path + a + ".meta")).FirstOrDefault(a => a != null);
            var sprites = new List<Sprite>();

            // Without a per-extension meta, one sprite covers the whole texture with a centred
            // pivot. Pixels per unit come from path + ".meta", or 100 if that file is missing.
            // Example: a 256x128 texture gives rect (0, 0, 256, 128).
            if (spriteInfo == null)
            {
                var spriteSize = ReadSpriteSizeFromMeta(path + ".meta");
                var tempSprite = Sprite.Create(
                    texture,
                    new Rect(0f, 0f, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f),
                    spriteSize);
                
                tempSprite.name = System.IO.Path.GetFileNameWithoutExtension(path);
                
                sprites.Add(tempSprite);
            }
            else
            {

                // Each parsed entry becomes a sprite with its own rect and name, and its Size is
                // used as pixels per unit.
                for (var i = 0; i < spriteInfo.Count; i++)
                {
                    var sprite = Sprite.Create(
                        texture,
                        spriteInfo[i].Rect,
                        new Vector2(0.5f, 0.5f),
                        spriteInfo[i].Size);
                    sprite.name = spriteInfo[i].Name;
                    sprites.Add(sprite);
                }
            }
            
            // Add would throw on a duplicate key, but the early return above means only new paths
            // reach this line.
            _texturesFromBytes.Add(path, new KeyValuePair<Texture, List<Sprite>>(texture, sprites));
            
            return sprites;
        }

        private static List<SpriteInfo> ReadMeta(string path)
        {
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                return null;
            }

            var yamlText = Encoding.UTF8.GetString(textAsset.bytes);
            return YAMLParser.ParseSpritesRect(yamlText);
        }

        private static TextureWrapMode ReadWrapModeFromMeta(string path)
        {
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                // Clamp is the wrap mode whenever no meta file exists.
                return TextureWrapMode.Clamp;
            }

            var yamlText = Encoding.UTF8.GetString(textAsset.bytes);
            return YAMLParser.ParseWrapMode(yamlText);
        }

        private static float ReadSpriteSizeFromMeta(string path)
        {
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                // 100 pixels per unit is used when there is no meta file.
                return 100f;
            }
            
            var yamlText = Encoding.UTF8.GetString(textAsset.bytes);
            
            return YAMLParser.ParseSpriteSize(yamlText);
        }

        public override void SetNavigationController(NavigationControllerBase navigationController)
        {
        }
    }
}
