using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace math.Scripts.Localizer {
	/// <summary>
	/// Groups the values used under the Localizer namespace.
	/// </summary>
	public enum Category {
		Numbers,
		Balloons,
		Size,
	}
}
