/*
 * Relays the base Click event to OnClick with CountryPrefix and this transform, so one handler can
 * serve many flag buttons.
 */
using System;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages
{
	public class FlagButtonSimple : UIButtonSimple
	{
		public string CountryPrefix;
		public Action<string, Transform> OnClick;
		public UISprite Shadow;

		private void Start()
		{
			base.Click += delegate(object sender, EventArgs args)
			{
				OnClick (CountryPrefix, transform);
			};
		}
	}
}
