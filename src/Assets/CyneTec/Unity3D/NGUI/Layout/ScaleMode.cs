
/*
 * Selects which screen dimension, or another widget's size, drives a layout's scaling.
 */
namespace Assets.CyneTec.Unity3D.NGUI.Layout {
	public enum ScaleMode {
		ScreenWidth,
		ScreenHeight,
		MinOfWidthAndHeight,
		MaxOfWidthAndHeight,
		BasedOnOtherWidgetKeepingRatio
	};
}
