/*
 * Lays out the answer controls in a row below the screen middle when the object awakes, and hides
 * or shows all their labels together. PlaceAnswers can be called again to recompute the layout
 * from the current screen size.
 */
using UnityEngine;

namespace math.Scripts.Pages.FindSolution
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
            transform.localPosition = new Vector2(0, -Screen.height / YOffsetCoef);
            // With width 1200 and three answers, the interval is 300 and startX is -600 + 270 =
            // -330, so answers sit at -330, -30 and 270.
            float xInterval = Screen.width / (Answers.Length + 1f);
            float widthForAnswers = Screen.width * ScreenBorderScaleCoef;
            float heightForAnswers = Screen.height * ScreenBorderScaleCoef;
            float scaleWidth = widthForAnswers / Answers.Length;
            float scaleHeight = heightForAnswers;
            var startX = -(float)Screen.width / 2 + xInterval * NumberOffsetXCoef;
            var i = 0;
            foreach (var ans in Answers)
            {
                ans.Transform.localPosition = new Vector3(startX + xInterval * i, 0, 0);
                // Every answer gets the same uniform scale, sized from the last answer's label. It
                // takes the smaller of the width share and the height limit, each shrunk by 0.8.
                // With 320 px per answer and a 100-wide label, the width term is 2.56.
                ans.Transform.localScale = Vector2.one * Mathf.Min(scaleWidth / Answers[Answers.Length - 1].Text.width * ScreenBorderScaleCoef, scaleHeight / Answers[Answers.Length - 1].Text.height * ScreenBorderScaleCoef);
                i++;
            }
        }

        public void HideAnswers()
        {
            foreach (var answerController in Answers)
            {
                answerController.Visible(false);
            }
        }

        public void ShowAnswers()
        {
            foreach (var answerController in Answers)
            {
                answerController.Visible(true);
            }
        }
    }
}
