/*
 * Counting task manager asset whose range and round count are read straight from fields set on the
 * asset rather than computed. Finishing the game completes the exercise. Navigation buttons are
 * hidden except for the home button and a repeat button anchored bottom-left.
 */
using System;
using math.Scripts.Pages;
using math.Scripts.Pages.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace math.Scripts.TasksManagers {
	[CreateAssetMenu(fileName = "ModularioCounting", menuName = "Modulario/Create ModularioCounting", order = 3)]
	public class ModularioCountingTaskManager : CountingTaskManager {

		public EnumCountingRange Range;
		public int RoundsCount;

		public override void OnGameFinish() {
			CompleteExercise();
		}

		public override EnumCountingRange GetRange() {
			return Range;
		}

		public override int GetRoundsCount() {
            return RoundsCount;
		}

		public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop) {
			foreach (var button in navigationButtons) {
				button.SetActive(false);
			}
			InitHomeButton(scene, homeButtonPosition);
		}
		public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, 
			Position buttonPosition = Position.LeftBottom) {
			// Passes LeftBottom whatever buttonPosition is given, and existingButton is not used.
			InitRepeatAssignmentButton(action, scene, Position.LeftBottom);
		}
	}
}
