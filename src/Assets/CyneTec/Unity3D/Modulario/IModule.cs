/*
 * Requires each module to accept a TasksManagerBase through a single setter.
 */
namespace Assets.CyneTec.Unity3D.Modulario {
	public interface IModule {
		void SetTasksManager(TasksManagerBase tasksManager);
	}
}
