/*
 * Builds a ProgressBar from a star prefab and a segment prefab, then checks how it lays itself out
 * and how it fills. Three items give four stars, with a segment between each pair of neighbours.
 * FillProgress lights the first star at once. It then fills segments over simulated time, lights
 * the star after each filled segment, and stops at the score.
 */
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class ProgressBarTests : EngineTest
    {
        [Fact]
        public void FillProgress_FillsTheSegmentsUpToTheScore_ThenLightsTheirStars()
        {
            Screen.SetResolution(1000, 600, false);
            var starPrefab = EngineHost.CreatePrefab("Star");
            var star = starPrefab.AddComponent<ProgressItem>();
            star.Sprite = starPrefab.AddComponent<UISprite>();
            star.Sprite.width = star.Sprite.height = 40;
            star.EmptySpriteName = "star_empty";
            star.FilledSpriteName = "star";
            var segmentPrefab = EngineHost.CreatePrefab("Segment");
            var segment = segmentPrefab.AddComponent<ProgressSegment>();
            segment.Empty = segmentPrefab.AddComponent<UISprite>();
            var fill = new GameObject("Fill");
            fill.transform.parent = segmentPrefab.transform;
            segment.Fill = fill.AddComponent<UISprite>();
            var go = new GameObject("ProgressBar");
            // The bar's object stays inactive while it is configured, so Unity runs the bar's
            // Awake and OnEnable only after its prefabs and offsets are set.
            go.SetActive(false);
            var bar = go.AddComponent<ProgressBar>();
            bar.ProgressItemPrefab = star;
            bar.ProgressSegmentPrefab = segment;
            bar.XItemOffset = 1;
            bar.XItemPadding = 0.25f;
            bar.YScreenOffset = 0.05f;
            go.SetActive(true);

            bar.ItemsCount = 3;
            bar.DrawProgressItems();
            var stars = go.GetComponentsInChildren<ProgressItem>();
            var segments = go.GetComponentsInChildren<ProgressSegment>();
            // Four 40 wide stars, 80 apart and centred; segments between them, 60 wide; the bar 30 below the top.
            Assert.Equal(new float[] { -120, -40, 40, 120 }, System.Array.ConvertAll(stars, s => s.transform.localPosition.x));
            Assert.Equal(new float[] { -80, 0, 80 }, System.Array.ConvertAll(segments, s => s.transform.localPosition.x));
            Assert.Equal(60, segments[0].Empty.width);
            // The expected 250 is half the 600 high screen set above, 300, less 0.05 of 600, which
            // is 30.
            Assert.Equal(250, go.transform.localPosition.y);

            // A score of 2 fills two segments, and the first star is lit before any time passes.
            bar.FillProgress(2);
            Assert.Equal("star", stars[0].Sprite.spriteName);
            Assert.Equal("star_empty", stars[1].Sprite.spriteName);
            EngineHost.Run(0.2f);
            // After 0.2 seconds the second segment is part way, neither empty nor at its full 60,
            // and the third star is still dark.
            Assert.InRange(segments[1].Fill.width, 1, 59);
            Assert.Equal("star_empty", stars[2].Sprite.spriteName);
            EngineHost.Run(1f);
            Assert.Equal(new[] { 60, 60, 0 }, System.Array.ConvertAll(segments, s => s.Fill.width));
            Assert.Equal(new[] { "star", "star", "star", "star_empty" }, System.Array.ConvertAll(stars, s => s.Sprite.spriteName));
            // Once the fill has finished, the lit star's scale is back to 1 within three decimals.
            Assert.Equal(1, stars[2].transform.localScale.x, 3);
        }
    }
}
