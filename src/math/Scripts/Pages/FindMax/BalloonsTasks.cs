/*
 * Holds one balloon task as Unity-serializable data: a balloon count, the correct number and the
 * incorrect numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace math.Scripts.Pages.FindMax
{
    [Serializable]
    public class BalloonsTasks
    {
        public int BalloonsCount;
        public int CorrectAnswer;
        public List<int> IncorrectAnswers = new List<int>();
    }
}
