/*
 * Plays the find match game and the reward puzzle on the start's scene through text commands, and
 * checks the reward progress kept in the app options. Start can preset a theme, WinFindMatch
 * clears every pair, and PlaceThePiece drags the won piece onto its place on the board. Theme
 * reads a theme's item on the selection strip by its number, counting from 1. Progress strings are
 * ';' separated: they keep a leading "6;" and add each placed piece's index after it.
 */
using System;
using System.Globalization;
using System.Linq;
using Example;
using math.Scripts.Pages.FindMatch;
using math.Scripts.Pages.Rewards;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>Find match and the reward puzzle, played on the start's scene through its commands.</summary>
    public class RewardsTests : StartTest
    {
        private Scene _scene;

        /// <summary>Boots; with a theme, as if it was chosen earlier with these pieces placed.</summary>
        private void Start(string option = "--full", int theme = 0, string pieces = "6;")
        {
            _scene = Start(new[] { option });
            if (theme > 0)
            {
                // CurrentRewardIndex starts with the chosen theme's number and a ';', and each won
                // game's number is appended after it, as in "1;5;".
                Application.AppOptions.CurrentRewardIndex = theme + ";";
                Application.AppOptions.SetRewardProgres(theme, pieces, true);
            }
        }

        private Cloud[] Clouds
        {
            // The clouds are read anew on each use, so cleared ones drop out of the count.
            get { return _scene.FindMatch.CloudsContainer.GetComponentsInChildren<Cloud>(); }
        }

        private RewardThemeItemController Theme(int n)
        {
            return _scene.Selection.StripManager.Items[n - 1].GetComponent<RewardThemeItemController>();
        }

        /// <summary>Opens find match from the game menu and taps each pair.</summary>
        private void WinFindMatch()
        {
            Run("tap FindMatch");
            // Where is lazy, so a cloud's Completed is read only when the loop reaches it, after
            // the taps before it. This lets the partner of a pair already tapped be passed over.
            foreach (var cloud in Clouds.Where(c => !c.Completed))
                Run("tap " + cloud.name, "tap " + cloud.Pair.name);
            Run("wait 1");
        }

        /// <summary>Drags the piece from where it waits onto its place on the board, in screen pixels.</summary>
        private void PlaceThePiece()
        {
            var piece = _scene.Assembly.PuzzleObject;
            // World units are scaled by half the screen height: on a 600 high screen, a gap of 0.1
            // becomes a 30 pixel drag.
            var delta = (piece.DestinationPointPosition.position - piece.transform.position) * (Screen.height / 2f);
            // The invariant culture keeps '.' as the decimal separator whatever the machine's
            // culture is.
            Run(string.Format(CultureInfo.InvariantCulture, "drag Piece {0} {1}", delta.x, delta.y));
        }

        [Fact]
        public void FindMatch_KeepsAMismatchOpenUntilTheNextTap_ClearsAPair_AndAllPairsWin()
        {
            Start();
            Run("tap Play", "wait 2", "tap Theme1", "tap FindMatch");
            Assert.Equal(6, Clouds.Length);
            Assert.Equal(3, Clouds.Select(c => c.Label.text).Distinct().Count());
            var first = Clouds[0];
            // This cloud is neither first nor its pair, so tapping the two makes a mismatch.
            var other = Clouds.First(c => c != first && c != first.Pair);

            Run("tap " + first.name, "tap " + other.name);
            Assert.True(first.Label.gameObject.activeSelf && other.Label.gameObject.activeSelf);
            Run("tap " + first.Pair.name);
            Assert.False(first.Label.gameObject.activeSelf || other.Label.gameObject.activeSelf);
            Run("tap " + first.name, "wait 1");
            // Unity's equality makes a destroyed object compare equal to null; the pair was
            // destroyed during the wait.
            Assert.True(first == null);
            Assert.Equal(4, Clouds.Length);
            Assert.Equal("Sound: lightning_bolt", EngineHost.Log.Last(l => l.StartsWith("Sound")));

            var last = Clouds.First(c => c != other && c != other.Pair);
            Run("tap " + other.name, "tap " + other.Pair.name, "tap " + last.name, "tap " + last.Pair.name);
            // Find match is game 5, so 5 is appended to theme 1's index before the page changes.
            Assert.Equal("1;5;", Application.AppOptions.CurrentRewardIndex);
            Run("wait 1");
            Assert.Same(_scene.Assembly, Page);
        }

        [Fact]
        public void AWin_GivesAPieceToPlace_ThenNextHintedShowsTheGamesCheckMark()
        {
            Start();
            Run("tap Play", "wait 2", "tap Theme1");
            WinFindMatch();
            Assert.Contains("Sound: PuzzleAppear", EngineHost.Log);

            PlaceThePiece();
            // The placed piece's index follows the leading "6;" of theme 1's progress.
            Assert.Equal("6;" + _scene.Assembly.CurrentPuzzleIndex + ";", Application.AppOptions.GetRewardProgres(1));
            Assert.Contains("Sound: PuzzleSnap", EngineHost.Log);
            Assert.Equal("hand_Appears", _scene.Assembly.TapHandHintController.GetComponent<Animator>().State);
            Run("tap Next");
            Assert.Same(_scene.GameMenu, Page);
            Assert.True(_scene.GameMenu.CheckMarks[5].activeSelf);
            Assert.Contains("Sound: AchievementCompleted", EngineHost.Log);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheLastPieceCompletesTheTheme_ThenTheNextThemeIsHinted_AndChosenAfresh()
        {
            // Five of theme 1's six pieces are already placed, so placing the next one completes
            // the theme.
            Start(theme: 1, pieces: "6;0;1;2;3;4;");
            Run("tap Play");
            WinFindMatch();
            PlaceThePiece();
            Assert.Equal(new[] { true, false }, Application.AppOptions.GetCompletedList().Take(2));
            Assert.Contains("Sound: PuzzleCollected", EngineHost.Log);

            Run("tap Next");
            Assert.Same(_scene.Selection, Page);
            Run("wait 4");
            Assert.Equal(new[] { "Thumb", "Thumb_locked" }, new[] { Theme(1), Theme(2) }.Select(t => t.MainBackground.mainTexture.name));
            Assert.True(Theme(1).MainBackground.enabled);
            Assert.NotNull(Theme(2).GetComponentInChildren<Assets.CyneTec.Unity3D.HandHint.Tap.TapHandHint>());
            Run("tap Theme2");
            Assert.Same(_scene.GameMenu, Page);
            // Choosing a new theme restarts the index with that theme's number and gives it fresh
            // progress.
            Assert.Equal("2;", Application.AppOptions.CurrentRewardIndex);
            Assert.Equal("6;", Application.AppOptions.GetRewardProgres(2));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheFreeBuildsLockedThemes_LeadToTheBuyPage_OnlyWhenCentred()
        {
            Start("--free");
            Run("tap Play", "wait 2");
            Assert.False(Theme(2).LockedObject.activeSelf);
            Assert.True(Theme(3).LockedObject.activeSelf);
            // Theme 3 is off centre here, so the tap keeps the selection page. Two 300 pixel drags
            // to the left bring it to the centre.
            Run("tap Theme3");
            Assert.Same(_scene.Selection, Page);

            Run("drag Theme1 -300 0", "drag Theme1 -300 0", "tap Theme3");
            Assert.Same(_scene.BuyFull, Page);
            Assert.Equal("0;", Application.AppOptions.CurrentRewardIndex);
        }

        [Fact]
        public void TheGalleryOpensTheFinishedTheme_AndItsResetClearsEveryTheme()
        {
            Start(theme: 2, pieces: "6;0;");
            // Theme 1 has all six pieces placed, 0 to 5, while theme 2, the current one, has only
            // piece 0.
            Application.AppOptions.SetRewardProgres(1, "6;0;1;2;3;4;5;", true);
            Run("tap Rewards", "tap Bug");
            Assert.False(_scene.Gallery.ImagePreviewUITexture.gameObject.activeSelf);
            Run("tap Worm");
            Assert.True(_scene.Gallery.ImagePreviewUITexture.gameObject.activeSelf);

            Run("tap ClosePreview", "hold Reset", "tap Yes");
            Assert.Same(_scene.Menu, Page);
            Assert.Equal("", Application.AppOptions.CurrentRewardIndex);
            // The reset returns all eight themes to the bare "6;" and clears the index, so Play
            // goes to theme selection as on a fresh install.
            Assert.All(Enumerable.Range(1, 8), n => Assert.Equal("6;", Application.AppOptions.GetRewardProgres(n)));
            Run("tap Play");
            Assert.Same(_scene.Selection, Page);
        }
    }
}
