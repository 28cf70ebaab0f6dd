/*
 * Find-max-min task manager asset that reads each round's balloon count and numbers from the
 * inherited Tasks by index. It returns the inherited FindMaxMinType whatever argument is passed.
 * Finishing completes the exercise, and only the home and bottom-left repeat buttons remain.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using math.Scripts.Pages;
using math.Scripts.Pages.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace math.Scripts.TasksManagers {
	[CreateAssetMenu(fileName = "ModularioFindMaxMin", menuName = "Modulario/Create ModularioFindMaxMin", order = 5)]
	public class ModularioFindMaxMinTaskManager : FindMaxMinTaskManager {

		public override void OnGameFinish() {
			CompleteExercise();
		}

		public override FindMaxMinType GetGameType(object arg) {
			return FindMaxMinType;
		}

		public override int GetBalloonsCount(int index) {
			return Tasks[index].BalloonsCount;
		}

		public override List<int> GetBalloonsNumbers(int index) {
			// Copies IncorrectAnswers into a new list and appends CorrectAnswer, so {3, 8} with 5
			// becomes {3, 8, 5} before Shuffle, leaving the stored task's list untouched.
			var numbers = new List<int>(Tasks[index].IncorrectAnswers) {Tasks[index].CorrectAnswer};
			numbers.Shuffle();
			return numbers;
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
