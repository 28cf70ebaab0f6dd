/*
 * Shows flag buttons for picking the app language. Start subscribes to every flag button's
 * OnClick. A click sets the target language on the current Application and reruns UpdateButtons,
 * which marks the button whose CountryPrefix equals the localizer's selected language. OnTick
 * scales HoverSprite's alpha by each tick value.
 */
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Menu
{
	public class LanguagesPopUp : SimpleImagePopUpBase
	{
		public FlagButtonSimple[] FlagButtons;
		public Transform AnimatedBackground;
		public Transform ButtonLight;
		public UISprite HoverSprite;

		protected override Transform ObjectForOpenCloseAnimation
		{
			get
			{
				return AnimatedBackground;
			}
		}

		/// <summary>
		/// Only alpha changes and the sprite keeps its color; a tick value of 0.5 gives half of
		/// MaxAlphaForGrayBackground.
		/// </summary>
		protected override void OnTick (object value)
		{
			if (HoverSprite != null)
			{
				Color color = HoverSprite.color;
				color.a = (float)value * MaxAlphaForGrayBackground;
				HoverSprite.color = color;
			}
		}

		protected override void Start()
		{
			base.Start ();
			foreach (FlagButtonSimple button in FlagButtons)
			{
				button.OnClick += OnClick;
			}
			// Run once here so the current language is marked before any click.
			UpdateButtons ();
		}
		#region Implementation of method
		private void OnClick(string countryPrefix, Transform buttonTransform)
		{
			((Application)EntryPointBase.Current).SetTargetAppLanguage (countryPrefix);
			UpdateButtons ();
		}
		private void UpdateButtons()
		{
			foreach (FlagButtonSimple button in FlagButtons)
			{
				// Equals is called on CountryPrefix, so every flag button needs a non-null prefix.
				if (button.CountryPrefix.Equals(((Application)EntryPointBase.Current).AppLocalizer.SelectedLanguage))
				{
					// Reparenting and zeroing localPosition centres the single light on the
					// matching flag; if no prefix matches, the light stays where it was.
					ButtonLight.parent = button.transform;
					ButtonLight.localPosition = Vector3.zero;
					// The selected flag has no shadow, and every other flag gets a fully opaque
					// one.
					button.Shadow.alpha = 0;
				}
				else
				{
					button.Shadow.alpha = 1;
				}
			}
		}
		#endregion
		#region Override Methods
		/// <summary>
		/// Any of the four buttons may be null; the helper skips null buttons and buttons without a
		/// BoxCollider.
		/// </summary>
		protected override void DisableTouches ()
		{
			DisableBoxColliderForButton (YesButton);
			DisableBoxColliderForButton (LaterButton);
			DisableBoxColliderForButton (CancelButton);
			DisableBoxColliderForButton (CancelCrossButton);
		}

		private void DisableBoxColliderForButton (UIButtonSimpleBase button)
		{
			if (button != null)
			{
				BoxCollider boxCollider = button.GetComponent<BoxCollider>();
				if (boxCollider != null)
				{
					boxCollider.enabled = false;
				}
			}
		}
		#endregion
	}
}
