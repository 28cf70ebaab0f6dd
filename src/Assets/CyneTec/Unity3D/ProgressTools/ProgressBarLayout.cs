using NGUI.Scripts.Internal;
using UnityEngine;
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace Assets.CyneTec.Unity3D.ProgressTools {
	/// <summary>
	/// Places the progress bar at the top or bottom of the screen.
	/// </summary>
	public enum ProgressBarLayout {
		TopOfScreen,
		BottomOfScreen
	}
}
