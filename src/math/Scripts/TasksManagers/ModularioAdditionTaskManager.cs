/*
 * Addition task manager asset that plays a fixed list of operand pairs from Tasks instead of
 * random ones, consuming one entry per generated question. Finishing the game completes the
 * exercise. Every navigation button is deactivated, and only a home button and a repeat button
 * anchored bottom-left are set up.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using Boomlagoon.JSON;
using math.Scripts.Pages;
using math.Scripts.Pages.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace math.Scripts.TasksManagers {
	[CreateAssetMenu(fileName = "ModularioAddition", menuName = "Modulario/Create ModularioAddition", order = 3)]
	public class ModularioAdditionTaskManager : AdditionTaskManager {

		/// <summary>
		/// Each entry holds the two operands as strings at indexes 0 and 1.
		/// </summary>
		public List<string[]> Tasks = new List<string[]>();
		public override void OnGameFinish() {
			CompleteExercise();
		}

		public override List<string> GenerateAdditionAnswer() {
			// Int32.Parse throws on non-numeric text, and an entry shorter than two elements
			// throws on indexing; for example, {"3","4"} yields 3 + 4 with CorrectAnswer 7.
			var task = Tasks.Pop();
			FormulaPart1 = Int32.Parse(task[0]);
			FormulaPart2 = Int32.Parse(task[1]);
			CorrectAnswer = FormulaPart1 + FormulaPart2;
			return new List<string> {
				FormulaPart1.ToString(),
				"+",
				FormulaPart2.ToString()
			};
		}

		public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop) {
			foreach (var button in navigationButtons) {
				button.SetActive(false);
			}
			InitHomeButton(scene, homeButtonPosition);
		}

		public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, 
			Position buttonPosition = Position.LeftBottom) {
			InitRepeatAssignmentButton(action, scene, Position.LeftBottom);
		}
	}
}
