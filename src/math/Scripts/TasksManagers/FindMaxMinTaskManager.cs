/*
 * Supplies the find-max/min game with its mode, its balloon count and a shuffled list of numbers
 * taken from the saved compare range.
 */
using System.Collections.Generic;

using Assets.CyneTec.Unity3D.StandardClassesExtended;

using math.Scripts.Pages;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;

using UnityEngine;

namespace math.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "FindMaxMinTasksManager", menuName = "Modulario/Create FindMaxMinTasksManager", order = 4)]
    public class FindMaxMinTaskManager : MathGameTasksManager
    {
	    public FindMaxMinType FindMaxMinType;
	    public List<BalloonsTasks> Tasks;
	    private readonly List<int> _randomNumbers = new List<int>();

        public virtual FindMaxMinType GetGameType(object arg)
        {
            // Only the exact text "min" selects min; any other argument selects max.
            return arg.ToString().Equals("min") ? FindMaxMinType.min : FindMaxMinType.max;
        }

        public virtual int GetBalloonsCount(int index)
        {
            // Ignores index and returns the integer value of the saved balloon setting.
            return (int) Application.AppOptions.CountBalloons;
        }

        public virtual List<int> GetBalloonsNumbers(int index)
        {
            _randomNumbers.Clear();
            int compareRange = (int)Application.AppOptions.CompareRange;
            // Fills 1 up to one less than the range's integer value, so a value of 5 gives 1 to 4.
            // The same list instance is cleared and returned on every call.
            for (int i = 1; i < compareRange; i++)
            {
                _randomNumbers.Add(i);
            }
            _randomNumbers.Shuffle();
            return _randomNumbers;
        }
    }
}
