/*
 * Names the value kinds a localizer entry can serialize, from primitives to vectors and curves.
 */
using System;

namespace CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer {
	public enum SerializeType {
		Int,
		Boolean,
		Color,
		Object,
		Vector2,
		Vector3,
		Vector4,
		Float,
		String,
		Enum,
		Curve
	}
}
