/*
 * Supplies the counting range, held to 1 to 5 and saved that way outside the full version, and a
 * fixed count of 5 rounds.
 */
using Assets.CyneTec.Unity3D.Application;

using math.Scripts.Pages.Settings;
using UnityEngine;

namespace math.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "CountingTasksManager", menuName = "Modulario/Create CountingTasksManager", order = 2)]
    public class CountingTaskManager : MathGameTasksManager
    {
        public virtual EnumCountingRange GetRange()
        {
            if (!EntryPointBase.Current.IsFullVersion)
            {
                Application.AppOptions.CountningRange = EnumCountingRange.From1To5;
            }
            return Application.AppOptions.CountningRange;
        }

        public virtual int GetRoundsCount()
        {
            return 5;
        }
    }
}
