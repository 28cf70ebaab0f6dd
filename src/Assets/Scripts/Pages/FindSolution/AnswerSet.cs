/*
 * Lays the answer labels out in one row below the screen centre and gives them all the same scale.
 * It also shows or hides all of their labels together.
 */
using UnityEngine;

namespace Assets.Scripts.Pages.FindSolution
{
	public class AnswerSet : MonoBehaviour
	{
		private const float ScreenBorderScaleCoef = 0.8f;
		private const float NumberOffsetXCoef = 0.9f;

		public AnswerController[] Answers;

		public float YOffsetCoef = 2.7f;

		public void Awake()
		{
			PlaceAnswers();
		}

		public void PlaceAnswers()
		{
			// With a screen height of 1080, the row sits at y = -400.
			transform.localPosition = new Vector2(0.0f, -Screen.height / YOffsetCoef);

			var colWidth = Screen.width / (Answers.Length + 1.0f);
			var availableWidth = Screen.width * ScreenBorderScaleCoef;
			var availableHeight = Screen.height * ScreenBorderScaleCoef;
			var wordScaleX = availableWidth / Answers.Length;
			var wordScaleY = availableHeight;
			// With a width of 1000 and three answers, colWidth is 250, and the x positions are
			// -275, -25 and 225.
			float startX = -((float)Screen.width) / 2 + colWidth * NumberOffsetXCoef;

			var index = 0;
			foreach (var controller in Answers)
			{
				controller.Transform.localPosition = new Vector3(startX + (colWidth * index), 0.0f, 0.0f);
				// Every answer gets the same scale, worked out from the last answer's label size:
				// the smaller of the width fit and the height fit, reduced by 0.8.
				controller.Transform.localScale = Vector2.one * Mathf.Min(wordScaleX / Answers[Answers.Length - 1].Text.width * ScreenBorderScaleCoef, wordScaleY / Answers[Answers.Length - 1].Text.height * ScreenBorderScaleCoef);
				index++;
			}
		}

		public void HideAnswers()
		{
			foreach (var item in Answers)
			{
				item.Visible(false);
			}
		}

		public void ShowAnswers()
		{
			foreach (var item in Answers)
			{
				item.Visible(true);
			}
		}
	}
}
