/*
 * Draws an addition task from the saved range and records both operands and their sum.
 */
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Settings;

using math.Scripts.Pages.Settings;
using System.Collections.Generic;
using UnityEngine;

namespace math.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "AdditionTasksManager", menuName = "Modulario/Create AdditionTasksManager", order = 2)]
    public class AdditionTaskManager : MathGameTasksManager
    {
        public virtual List<string> GenerateAdditionAnswer()
        {
            // The trial version is held to 0 to 5, and the setting is saved that way.
            if (!EntryPointBase.Current.IsFullVersion)
            {
                Application.AppOptions.AdditionRange = EnumAdditionRange.From0To5;
            }

            // A range without a case here leaves Selection as the last call left it.
            switch (Application.AppOptions.AdditionRange)
            {
                case EnumAdditionRange.From0To5:
                    {
                        int start = 0;
                        int finish = 6;
                        GenerateRandomSelection(start, finish, false);
                        break;
                    }
                case EnumAdditionRange.From0To10:
                    {
                        int start = 0;
                        int finish = 11;
                        // 0 to 10 uses 0 to 10 with 10 doubled, so 10 + 10 can be drawn, while 0
                        // to 5 always gives two different values.
                        GenerateRandomSelection(start, finish, true);
                        break;
                    }
            }

            // Both operands come off the front of the shuffled pool, so they are never the same
            // entry; a pool starting [3, 0, ...] gives 3 + 0 with CorrectAnswer 3.
            FormulaPart1 = GetRandomNumber();
            FormulaPart2 = GetRandomNumber();

            CorrectAnswer = FormulaPart1 + FormulaPart2;

            return new List<string> { FormulaPart1.ToString(), "+", FormulaPart2.ToString() };
        }
    }
}
