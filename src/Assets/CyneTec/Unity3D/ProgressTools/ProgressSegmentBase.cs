/*
 * Abstract bar segment. The bar sets CountMarketStarsBefore to the segment's index and passes
 * FillProgress the fraction times ItemsCount, such as 2.4 for 0.6 of 4.
 */
using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ProgressTools
{
    public abstract class ProgressSegmentBase : MonoBehaviour
    {
        public float CountMarketStarsBefore;

        public abstract void SetEmpty();

        public abstract void FillProgress(float progress, System.Action callback, bool animate = true);

        public abstract void SetWidth(int width);
    }
}
