/*
 * On Start, sets the sprite name to the application's ChildlockLanguage; the cast requires
 * ApplicationBase.Current to be this app's Application.
 */
namespace Assets.Scripts.Localizer {
	// ReSharper disable once CheckNamespace
	using CyneTec.Unity3D.Application;
	using UnityEngine;

	public class ChildlockLocalizer : MonoBehaviour {

		public UISprite Text;

		private void Start()
		{
			var lang = ((Scripts.Application) ApplicationBase.Current).ChildlockLanguage;
			Text.spriteName = lang;
		}
	}
}
