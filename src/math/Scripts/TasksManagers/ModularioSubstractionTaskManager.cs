/*
 * Subtraction task manager asset that plays predefined operand pairs from Tasks instead of random
 * ones. Each question consumes one entry and sets CorrectAnswer to the first operand minus the
 * second. Finishing completes the exercise, and only the home button and a repeat button anchored
 * bottom-left are set up.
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
	[CreateAssetMenu(fileName = "ModularioSubstraction", menuName = "Modulario/Create ModularioSubstraction", order = 3)]
	public class ModularioSubstractionTaskManager : SubstractionTaskManager {

		/// <summary>
		/// Operands are stored as strings at indexes 0 and 1 with no ordering enforced, so
		/// {"3","7"} yields CorrectAnswer -4.
		/// </summary>
		public List<string[]> Tasks = new List<string[]>();
		public override void OnGameFinish() {
			CompleteExercise();
		}

		public override List<string> GenerateSubstractionAnswer() {
			var task = Tasks.Pop();
			FormulaPart1 = Int32.Parse(task[0]);
			FormulaPart2 = Int32.Parse(task[1]);
			CorrectAnswer = FormulaPart1 - FormulaPart2;
			return new List<string> {
				FormulaPart1.ToString(),
				"-",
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
