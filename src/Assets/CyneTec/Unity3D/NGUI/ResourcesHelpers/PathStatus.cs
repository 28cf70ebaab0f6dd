using UnityEngine;

using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers {
	/// <summary>
	/// The possible results of checking a resource path.
	/// </summary>
	public enum PathStatus { 
		EmptyPath,
		CorrectPath,
		FileDoesNotExist,
		OutsideOfResources
	}
}
