/*
 * Sets up the main menu from the entry point's flags when it starts. The more-games button is
 * hidden when external links are off, and the buy button is hidden in the full version. When both
 * are hidden, the play button moves to a single-button position. Play goes straight to the game
 * menu when the first reward-activity value is positive. Otherwise it opens puzzle selection first
 * and hands over navigation to the game menu as the follow-up action.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using math.Scripts.Pages.Settings;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Screen = UnityEngine.Screen;

namespace math.Scripts.Pages
{
	/// <summary>
	/// Menu Page  
	/// </summary>
	public class MenuPage : PageBase
	{
		#region Constants

		/// <summary>
		/// The play button's vertical position when it is the only button left.
		/// </summary>
		private const int ButtonPlaySingleOffset = -48;

		#endregion Constants

		#region Fields

		public Transform ButtonPlay;
		public GameObject ButtonMoreGames;
    	public GameObject ButtonBuyFullVersion;

        public UISprite ButtonPlaySprite;
        public UISprite ButtonMoreGamesSprite;
        public UISprite ButtonBuyFullVersionSprite;

		public PageBase PuzzleSelectionPage;
		public PageBase GameMenuPage;

		#endregion Fields

		#region Properties

		#endregion Properties

		#region Methods

		protected override void Start()
		{
			// Without an entry point nothing here is configured, and the play button gets no click
			// handler.
			if (EntryPointBase.Current != null)
			{
				if (!EntryPointBase.Current.ShowExternalLinks)
				{
					ButtonMoreGames.SetActive(false);
				}
				else
				{
					ButtonMoreGames.GetComponent<UIButtonLockable>().Click += ShowMoreGames;
				}

				if (EntryPointBase.Current.IsFullVersion)
				{
					ButtonBuyFullVersion.SetActive(false);
				}

				if (EntryPointBase.Current.IsFullVersion &&
					!EntryPointBase.Current.ShowExternalLinks)
				{
					// This runs only when both the buy and more-games buttons are hidden.
					ButtonPlay.localPosition = new Vector2(0, ButtonPlaySingleOffset);
				}

				UIEventListener.Get(ButtonPlay.gameObject).onClick += OnPlayButtonClicked;
			}

			// The base Start runs after the buttons have been configured.
			base.Start();
		}

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);
			FlurryAgent.Instance.logEvent("MainActivity");
		}



		private void ShowMoreGames(object sender, EventArgs args)
		{
			ResetButtonsColors(); //Android fix
			new NativePluginFactory().GetNativePlugin().ShowPublisherApps();
		}

		//Android fix
		private void ResetButtonsColors()
		{
			// Sets all three menu sprites back to white, removing any tint left on them before the
			// native screen opens.
			ButtonBuyFullVersionSprite.color = Color.white;
			ButtonMoreGamesSprite.color = Color.white;
			ButtonPlaySprite.color = Color.white;
		}

		private void OnPlayButtonClicked(GameObject go)
		{
			var rewardActivity = OptionsProvider.GetCurrentRewardActivity();

			// The first entry of the reward activity data decides which route is taken.
			var isPlaying = rewardActivity[0] > 0;

			if (isPlaying)
			{
				EntryPointBase.NavigationController.NavitageTo(GameMenuPage);
			}
			else
			{
				Action action = () => { EntryPointBase.NavigationController.NavitageTo(GameMenuPage); };
				// Puzzle selection is shown first, and the action is passed along so navigation
				// can continue to the game menu.
				EntryPointBase.NavigationController.NavitageTo(PuzzleSelectionPage, action);
			}
		}
		#endregion Methods
	}
}
