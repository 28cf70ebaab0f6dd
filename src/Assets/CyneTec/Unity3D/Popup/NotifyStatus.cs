using NGUI.Scripts.Internal;
using UnityEngine;
using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace Assets.CyneTec.Unity3D.Popup {
	/// <summary>
	/// Says whether a notification must be acted on.
	/// </summary>
	public enum NotifyStatus {
		Optional,
		Required
	}
}
