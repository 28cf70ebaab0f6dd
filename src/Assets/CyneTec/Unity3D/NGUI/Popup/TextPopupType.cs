/*
 * Chooses whether a text popup fills the screen or sits centered.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Popup {
	public enum TextPopupType { 
		FullScreenPopup,
		CenteredPopup
	}
}
