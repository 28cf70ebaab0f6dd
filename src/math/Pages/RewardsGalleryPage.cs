/*
 * Shows the reward gallery and lets the player reset it. Each time the page is navigated to, Init
 * marks every reward item as blocked, enabled or grayed out, based on the full-version flag and
 * the stored completed list. Clicking an enabled item loads its preview texture, and clicking a
 * blocked item opens the buy page. Only one preview texture is kept loaded: it is unloaded before
 * each new load and again on leaving the page. The reset button adds a pop-up whose Yes clears the
 * rewards and rebuilds navigation, while No just goes back.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Pages;
using static math.Scripts.Application;
using math.Scripts.Pages.Rewards;
using UnityEngine;
using NGUI.Scripts.UI;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.StandardClassesExtended;

namespace math.Pages
{
	/// <summary>
	/// Gallery of achievements of the game
	/// show reset achievement pop up
	/// </summary>
	public class RewardsGalleryPage : PageBase
	{
		private const string RewardItemsPath = "Graphics/Rewards/RewardsMenu/RewardsItems/";

		public Material GrayScaleMaterial;

		public GalleryRewardItem[] RewardsItems;

		public UITexture ImagePreviewUITexture;
		public UIButtonSimple ImagePreviewHoverButton;

		public PageBase BuyFullVersionPage;

		public GameObject Background;

		public ResetPopUpController ResetPopUpPrefab;

		public UIButtonLockable ResetButton;

		public PageBase MainMenuPage;

		protected override void Awake()
		{
			base.Awake();

			ImagePreviewHoverButton.Click += (sender, args) =>
				{
					// Tapping the open preview hides it; the texture stays loaded until the next
					// preview or leaving the page.
					ImagePreviewUITexture.gameObject.SetActive(false);
				};

			ResetButton.Click += OnResetButtonClick;
		}

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);
			Init();
		}

		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();
			ImagePreviewUITexture.gameObject.SetActive(false);

			// Releases the last preview so the texture does not outlive the page.
			EntryPointBase.ResourcesLoader.Unload(ImagePreviewUITexture.mainTexture);
		}

		private void Init()
		{
			var completedArray = AppOptions.GetCompletedList();

			for (int i = 0; i < RewardsItems.Length; i++)
			{
				var item = RewardsItems[i];

				// In the free version only items 0 and 1 can be shown, so from index 2 on an item
				// is blocked even if completed; completedArray is read with the same index, so it
				// must be at least as long as RewardsItems.
				if (!EntryPointBase.Current.IsFullVersion && (i >= 2))
				{
					item.SetBlocked(OnDisabledItemClickAction, GrayScaleMaterial);
				}
				else if (completedArray[i])
				{
					item.SetEnabled(OnEnabledItemClickAction);
				}
				else
				{
					item.SetDisabled(GrayScaleMaterial);
				}
			}
		}

		private void OnEnabledItemClickAction(string rewardName)
		{
			var path = RewardItemsPath + rewardName;

			// Frees the previous preview before loading the new one.
			EntryPointBase.ResourcesLoader.Unload(ImagePreviewUITexture.mainTexture);

			var tex = EntryPointBase.ResourcesLoader.Load<Texture>(path);
			ImagePreviewUITexture.mainTexture = tex;

			ImagePreviewUITexture.gameObject.SetActive(true);
		}

		private void OnDisabledItemClickAction(string rewardName)
		{
			EntryPointBase.NavigationController.NavitageTo(BuyFullVersionPage);
		}

		/// <summary>
		/// /show pop up with two buttons
		/// pop up can be closed by both buttons
		/// </summary>
		private void OnResetButtonClick(object sender, EventArgs eventArgs)
		{
			var popup = Background.AddChildByComponent(ResetPopUpPrefab);
			PopUps.Add(popup);

			popup.ButtonYes.Click +=
				(o, eventArgsYes) =>
					{
						AppOptions.ClearRewardsData();
						// Rebuilds the items so they show the cleared state.
						Init();
						EntryPointBase.NavigationController.GoBack();
						EntryPointBase.NavigationController.NavitageTo(MainMenuPage);
						// Replaces the navigation history with just the main menu at index 0.
						NavigationControllerBase.Pages.Clear();
						NavigationControllerBase.Pages.Add(MainMenuPage);
						NavigationControllerBase.CurrentPageIndex = 0;
					};

			popup.ButtonNo.Click += (o, eventArgsNo) =>
				{
					EntryPointBase.NavigationController.GoBack();
				};
		}
	}
}
