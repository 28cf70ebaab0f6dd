/*
 * Generates random subtraction questions within the configured SubtractionRange. The operands are
 * ordered so the answer is never negative, and the formula is returned as three display tokens.
 */
using System.Collections.Generic;
using math.Scripts.Pages;
using math.Scripts.Pages.Settings;
using UnityEngine;

namespace math.Scripts.TasksManagers {
	[CreateAssetMenu(fileName = "SubstractionTasksManager", menuName = "Modulario/Create SubstractionTasksManager", order = 2)]
	public class SubstractionTaskManager : MathGameTasksManager {

		public virtual List<string> GenerateSubstractionAnswer() {
			var min = 0;
			var max = 1;
			// Each case sets max one above the range's bound; a value matching no case keeps min 0
			// and max 1, giving arguments 1 and 1.
			switch (Application.AppOptions.SubtractionRange) {
				case EnumSubtractionRange.From0To5:
					min = 0;
					max = 6;
					break;
				case EnumSubtractionRange.From0To10:
					min = 0;
					max = 11;
					break;
				case EnumSubtractionRange.From0To20:
					min = 0;
					max = 21;
					break;
			}
			GenerateRandomSelection(min + 1, max, false);
			FormulaPart1 = GetRandomNumber();
			FormulaPart2 = GetRandomNumber();
			// Swaps the operands without a temporary: with 3 and 7, FormulaPart2 becomes 10, then
			// FormulaPart1 becomes 7 and FormulaPart2 becomes 3.
			if (FormulaPart1 < FormulaPart2) {
				FormulaPart2 = FormulaPart1 + FormulaPart2;
				FormulaPart1 = FormulaPart2 - FormulaPart1;
				FormulaPart2 = FormulaPart2 - FormulaPart1;
			}
			CorrectAnswer = FormulaPart1 - FormulaPart2;
			return new List<string> {
				FormulaPart1.ToString(),
				"-",
				FormulaPart2.ToString()
			};
		}
	}
}
