/*
 * Base task-manager asset for the math games, holding the current formula operands and a pool of
 * candidate numbers. Subclasses call GenerateRandomSelection to refill and shuffle the pool, then
 * GetRandomNumber to take values off its front.
 */
using Assets.CyneTec.Unity3D.Modulario;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using System.Collections.Generic;
using UnityEngine;

namespace math.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "TasksManager", menuName = "Modulario/Create MathGameTasksManager", order = 1)]
    public class MathGameTasksManager : TasksManagerBase
    {
        [System.NonSerialized]
        public int FormulaPart1;
        [System.NonSerialized]
        public int FormulaPart2;
        [System.NonSerialized]
        public static int CorrectAnswer;
        [System.NonSerialized]
        public List<int> Selection;
        [System.NonSerialized]
        public int ScoreToWin = 5;        

        public override void OnGameFinish()
        {
        }

        protected int GetRandomNumber()
        {
            // An empty or never-built pool yields 0.
            if (Selection == null || Selection.Count == 0)
            {
                return 0;
            }
            var value = Selection[0];
            Selection.RemoveAt(0);
            return value;
        }

        protected void GenerateRandomSelection(int from, int to, bool doublingLast)
        {
            if (Selection != null)
            {
                Selection.Clear();
            }
            else
            {
                Selection = new List<int>();
            }

            // Fills from "from" up to but not including "to": (0, 6, false) gives 0 to 5, and (0,
            // 11, true) gives 0 to 10 plus a second 10.
            int i = from;
            for (; i < to; i++)
            {
                Selection.Add(i);
            }

            if (doublingLast)
            {
                Selection.Add(i - 1);
            }
            Selection.Shuffle();
        }
    }
}
