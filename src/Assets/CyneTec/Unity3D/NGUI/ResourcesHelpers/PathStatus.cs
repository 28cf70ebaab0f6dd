/*
 * Reports the result of checking a path: empty, valid, missing, or outside Resources.
 */
namespace Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers {
	public enum PathStatus { 
		EmptyPath,
		CorrectPath,
		FileDoesNotExist,
		OutsideOfResources
	}
}
