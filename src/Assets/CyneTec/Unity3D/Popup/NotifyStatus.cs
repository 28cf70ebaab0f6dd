/*
 * Marks a notification as either optional or required.
 */
namespace Assets.CyneTec.Unity3D.Popup {
	public enum NotifyStatus {
		Optional,
		Required
	}
}
