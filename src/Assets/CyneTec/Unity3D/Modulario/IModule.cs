using CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;

namespace Assets.CyneTec.Unity3D.Modulario {
	/// <summary>
	/// A module receives its tasks manager through this method.
	/// </summary>
	public interface IModule {
		void SetTasksManager(TasksManagerBase tasksManager);
	}
}
