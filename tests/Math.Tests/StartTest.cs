using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Example;
using math.Scripts.Pages.Rewards;
using math.Scripts.TasksManagers;
using UnityEngine.Hosting;

namespace Math.Tests
{
    /// <summary>A job played on the start's scene through its commands, as a person would.</summary>
    public abstract class StartTest : EngineTest, IDisposable
    {
        protected Player Player;

        protected StartTest()
        {
            ForgetAppsData();
        }

        public virtual void Dispose()
        {
            ForgetAppsData();
        }

        /// <summary>The apps data is read once per process; the start ships its own and the other tests theirs.</summary>
        private static void ForgetAppsData()
        {
            ((IList)typeof(AppData).GetField("AllAppsData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            BuildsRelation.AllBuilds.Clear();
        }

        /// <summary>A launch of the game: a new process, so the news helper starts afresh too.</summary>
        protected Scene Start(params string[] options)
        {
            NewsHelper.Instance.IsFetched = NewsHelper.Instance.IsShowed = false;
            NewsHelper.Instance.Notification = null;
            Player = new Player(Options.Parse(options));
            return Player.Scene;
        }

        protected string Run(params string[] commands)
        {
            return string.Join("", commands.Select(c => Player.Run(c)));
        }

        protected static NavigationControl Page
        {
            get { return EntryPointBase.NavigationController.ActivPage(); }
        }

        /// <summary>Play; a fresh install first chooses the puzzle theme, the first one, centred.</summary>
        protected void Play()
        {
            Run("tap Play");
            if (Page is PuzzleSelectionPage)
                Run("wait 2", "tap Theme1");
        }

        /// <summary>Answers the rounds right; the last one wins.</summary>
        protected void Win(int rounds)
        {
            for (var i = 0; i < rounds; i++)
                Run("tap " + MathGameTasksManager.CorrectAnswer, "wait 1.5");
        }

        protected static bool Logged(string end)
        {
            return EngineHost.Log.Any(l => l.EndsWith(end));
        }
    }
}
