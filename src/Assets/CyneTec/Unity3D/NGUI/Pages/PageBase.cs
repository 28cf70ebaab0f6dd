using Assets.CyneTec.Unity3D.Pages;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
	/// <summary>
	/// Base for every NGUI page: clips its panel and refreshes its widgets; navigation callbacks,
	/// pop-ups, texture loading and the hardware back key are in NavigationControl.
	/// </summary>
	public class PageBase : NavigationControl
	{
		public override void OnNavigatedToCompleted()
		{
		    base.OnNavigatedToCompleted();
		    var uiWidgets = transform.GetComponentsInChildren<UIWidget>();

		    foreach (var item in uiWidgets)
		    {
		        item.MarkAsChanged();
		    }
		}

		protected override void Awake()
		{
			base.Awake();
			// Clipping the panel to the screen size hides the page's parts that are off screen
			// while it slides.
			var uiPanel = gameObject.GetComponent<UIPanel>();
			if (uiPanel != null)
			{
				uiPanel.clipping = UIDrawCall.Clipping.AlphaClip;
				uiPanel.clipRange = new Vector4(0, 0, Screen.width, Screen.height);
			}
		}
	}
}
