/*
 * Places a progress bar at the top or the bottom of the screen.
 */
namespace Assets.CyneTec.Unity3D.ProgressTools {
	public enum ProgressBarLayout {
		TopOfScreen,
		BottomOfScreen
	}
}
