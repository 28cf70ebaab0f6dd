/*
 * Contract that every loader fulfils: load an asset by path, release it, get the sprites for a
 * texture at a path, and accept a navigation controller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
	public abstract class ResourcesLoaderBase
	{
		public abstract T Load<T>(string path) where T : UnityEngine.Object;

		public abstract void Unload(UnityEngine.Object asset);

		public abstract List<Sprite> ExtractSprites(string path, Texture2D texture);

		public abstract void SetNavigationController(NavigationControllerBase navigationController);
	}
}
