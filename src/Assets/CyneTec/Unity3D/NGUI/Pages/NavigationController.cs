/*
 * Keeps a stack of NGUI pages in Pages, with CurrentPageIndex pointing at the page being shown,
 * and moves between pages either by a horizontal scroll or behind a loading screen. NavitageTo,
 * GoBack and GoToStartPage first change the stack, then pass the old and new page objects to
 * MakeNavigation, which picks Scrolling or LoadingPage by load type. Both transitions set
 * IsNavigationRan, and every entry point returns early while it is set. Scrolling clears it when
 * its storyboard completes; LoadingPage clears it only when the new page raises OnPageLoaded. A
 * dismissed page leaves Pages when its transition ends, not when the call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Loading;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using NGUI.Scripts.UI;


namespace Assets.CyneTec.Unity3D.NGUI.Pages
{
    public class NavigationController : NavigationControllerBase
    {
		private static readonly TimeSpan NavigationAnimationDuration = TimeSpan.FromMilliseconds(300);
		/// <summary>
		/// Set at the start of each transition and read again in its completion handlers. They are
		/// static, so all controllers share them.
		/// </summary>
		private static NavigationControl _nextPage;
		private static NavigationControl _currentPage;
		/// <summary>
		/// Navigation lock: while it is true, NavitageTo, GoBack and GoToStartPage return without
		/// doing anything, so taps made during a transition are dropped.
		/// </summary>
		protected bool IsNavigationRan;	
		private bool _startPageRan;

		/// <summary>
		/// The value is a sign applied to Screen.width. Present brings the new page in from the
		/// right (+x) and Dismiss brings it in from the left (-x).
		/// </summary>
		protected enum NaivgationDirection
		{
			Dismiss = -1,
			Present = 1
		}
		
	    /// <summary>
	    /// Starts with the given page as the only entry and shows it at once with null arguments;
	    /// RunStartPage finishes this navigation later.
	    /// </summary>
	    public NavigationController(NavigationControl startPage)
	    {
			Pages.Clear();
			Pages.Add(startPage);
			CurrentPageIndex = 0;
			startPage.gameObject.SetActive(true);
			startPage.OnNavigatedTo(null);
	    }

		/// <summary>
		/// The constructor has already navigated to the start page, so this only finishes it as a
		/// loaded page does: hides the loading screen and completes the navigation. The app calls
		/// it whenever the start page reports loaded; only the first call acts.
		/// </summary>
		public override void RunStartPage()
		{
			if (_startPageRan) return;
			_startPageRan = true;
			OnPageLoaded(Pages[0], EventArgs.Empty);
		}

	    public override NavigationControl ActivPage()
	    {
		   // Returns the last entry of Pages. During a dismissal this is still the outgoing page
		   // until its transition removes it, so it can differ from Pages[CurrentPageIndex].
		   return Pages.LastOrDefault();
	    }

		public override bool CanGoBack()
		{
			// True anywhere but the start page, and also whenever the shown page has pop-ups open,
			// because GoBack closes those first.
			return CurrentPageIndex > 0 || Pages[CurrentPageIndex].PopUps.Count > 0;
		}

		public override void NavitageTo(NavigationControl nextPage)
		{
			NavitageTo(nextPage, null, EntryPointBase.Current.LoadTypeBase);			
		}

		public override void NavitageTo(NavigationControl nextPage, EntryPointBase.LoadPage loadType)
		{
			NavitageTo(nextPage, null, loadType);
		}

		public override void NavitageTo(NavigationControl nextPage, object newPageArgs)
		{
			NavitageTo(nextPage, newPageArgs, EntryPointBase.Current.LoadTypeBase);
		}

		public override void NavitageTo(NavigationControl nextPage, object newPageArgs, EntryPointBase.LoadPage loadType)
		{
			if (IsNavigationRan) return;
			var currentPage = Pages[CurrentPageIndex];

		    // Example: with Pages [A, B] at index 1, the index becomes 2 and C is appended. If an
		    // entry already exists at the new index, it is overwritten rather than inserted
		    // before.
		    CurrentPageIndex++;
			if (CurrentPageIndex >= Pages.Count)
			{
				Pages.Add(nextPage);
			}
			else
			{
				Pages[CurrentPageIndex] = nextPage;
			}
			EntryPointBase.NavigateToLoadingType = loadType;
			MakeNavigation(currentPage.gameObject, nextPage.gameObject, NaivgationDirection.Present, newPageArgs, loadType);
		}
		
		public override void GoBack()
		{
			GoBack(null, EntryPointBase.Current.LoadTypeBase);
		}
		
		public override void GoBack(EntryPointBase.LoadPage loadType)
		{
			GoBack(null, loadType);
		}

		public override void GoBack(object prevPageArgs, EntryPointBase.LoadPage loadType)
		{
			if (IsNavigationRan) return;

			if (!CanGoBack())
			{
				Debug.Log ("quit");
				UnityEngine.Application.Quit();
				return;
			}

			var currentPage = Pages[CurrentPageIndex];

			if(currentPage.PopUps.Count > 0)
			{
				// Each call closes only the newest pop-up. It leaves PopUps at once, and its
				// object is deactivated and removed from the page when the Close animation calls
				// back.
				var popUp = currentPage.PopUps.Last();
				currentPage.PopUps.Remove(popUp);
				popUp.Close(()=>{
							        popUp.gameObject.SetActive(false);
							        currentPage.gameObject.Remove(popUp.gameObject);														
								});
				return;
			}

			var prevPage = Pages[CurrentPageIndex - 1];
			MakeNavigation(currentPage.gameObject, prevPage.gameObject, NaivgationDirection.Dismiss, prevPageArgs, loadType);		

			// This runs after MakeNavigation, so the current page was read at the old index. The
			// index points at prevPage before the animation ends.
			CurrentPageIndex--;
		}

		public override void GoToStartPage(EntryPointBase.LoadPage loadType)
		{
			if (IsNavigationRan) return;

			var currentPage = Pages.Last();
			// ToList copies the pop-ups so they can be removed while looping. Unlike GoBack, they
			// are hidden at once with no Close animation.
			foreach (var item in currentPage.PopUps.ToList())
			{
				item.gameObject.SetActive(false);
				currentPage.gameObject.Remove(item.gameObject);
				currentPage.PopUps.Remove(item);
			}

			// On the start page itself there is nowhere to go, so no transition starts.
			var startPage = Pages.First();
			if (currentPage != startPage)
			{
				MakeNavigation(currentPage.gameObject, startPage.gameObject, NaivgationDirection.Dismiss, null, loadType);
			}
			
			Pages.Clear();
			Pages.Add(startPage);
			CurrentPageIndex = 0;
		}

		protected virtual void MakeNavigation(
            GameObject currentPageGameObject, GameObject nextPageGameObject,
            NaivgationDirection direction, object newPageArgs, EntryPointBase.LoadPage loadType)
		{
			// Only Scrolling and LoadingPage start a transition; any other load type starts none.
			if(loadType == EntryPointBase.LoadPage.Scrolling)
			{
				Scrolling(currentPageGameObject,
					nextPageGameObject, direction, newPageArgs);
			}
				
			if(loadType == EntryPointBase.LoadPage.LoadingPage)
			{
				LoadingPage(currentPageGameObject,
					nextPageGameObject, direction, newPageArgs);
			}
		}

		private void Scrolling(
			GameObject currentPageGameObject, GameObject nextPageGameObject,
			NaivgationDirection direction, object newPageArgs)
		{
			IsNavigationRan = true;
			_nextPage = nextPageGameObject.GetComponent<NavigationControl>();
			_currentPage = currentPageGameObject.GetComponent<NavigationControl>();

			nextPageGameObject.transform.localPosition =
				new Vector3((int) direction * Screen.width, 0);
			nextPageGameObject.SetActive(true);

			_currentPage.OnNavigatedFrom();
			_nextPage.OnNavigatedTo(newPageArgs);

			var storyboard = currentPageGameObject.AddComponent<Storyboard>();

			var scrollOutAnim = new DoubleAnimation
            {
                To = Screen.width,
                Duration = NavigationAnimationDuration
            };
            // Example with Screen.width 800 and Present: the new page starts at x 800. At tick
            // value 400 the old page is at -400 and the new one at 400; at 800 the new page
            // reaches 0.
            scrollOutAnim.Tick += (value) =>
            {
                var pos = currentPageGameObject.transform.localPosition;
                pos.x = -(float) value*(int) direction;
				currentPageGameObject.transform.localPosition = pos;
					nextPageGameObject.transform.localPosition =
						new Vector3((int) direction * (Screen.width - (float) value), 0);
			};
            storyboard.Children.Add(scrollOutAnim);
			
            storyboard.Completed += (sender, args) =>
            {
               // The lock is released first. The statics read next still hold this transition's
               // pages, because the lock blocked other navigations on this controller in the
               // meantime.
               IsNavigationRan = false;
               _currentPage.OnNavigatedFromCompleted();
               _nextPage.transform.localPosition = new Vector3(0, 0);               
               _nextPage.OnNavigatedToCompleted();
               var panel = _nextPage.GetComponent<UIPanel>();
               if (panel != null) panel.SetDirty();
               currentPageGameObject.SetActive(false);
			   currentPageGameObject.transform.localPosition = Vector3.zero;
			   if (direction == NaivgationDirection.Dismiss)
               {
                   Pages.Remove(_currentPage);
               }
            };
            storyboard.Begin();
		}

		private void LoadingPage(
			GameObject currentPageGameObject, GameObject nextPageGameObject,
			NaivgationDirection direction, object newPageArgs)
        {
            var preloadPage = EntryPointBase.Loading;
            // Without a loading screen nothing happens and no lock is set, so later navigation
            // calls still run.
            if (preloadPage != null)
            {
                IsNavigationRan = true;
                preloadPage.SetActive(true);
                // The page swap runs in the OnRenderFirstly callback of the loading screen's
                // LoadingPageSplashScreenBase. The lock stays set until OnPageLoaded runs.
                preloadPage.GetComponent<LoadingPageSplashScreenBase>().OnRenderFirstly = ()=>
				{
					_nextPage = nextPageGameObject.GetComponent<NavigationControl>();
            		_currentPage = currentPageGameObject.GetComponent<NavigationControl>();
					_currentPage.OnNavigatedFrom();
					currentPageGameObject.SetActive(false);
					nextPageGameObject.transform.localPosition = Vector3.zero;
					nextPageGameObject.SetActive(true);
					_nextPage.OnNavigatedTo(newPageArgs);
					// Removing the handler before adding it keeps at most one subscription, even
					// if this page was navigated to before.
					_nextPage.OnPageLoaded -= OnPageLoaded;
					_nextPage.OnPageLoaded += OnPageLoaded;
					_currentPage.OnNavigatedFromCompleted();
					if (direction == NaivgationDirection.Dismiss)
                	{
                    	 Pages.Remove(_currentPage);
                	}
				};
            }
        }

		private void OnPageLoaded(object sender, EventArgs eventArgs)
		{
			var page = (NavigationControl) sender;
			page.OnNavigatedToCompleted();
			if (EntryPointBase.Loading != null)
			{
				EntryPointBase.Loading.SetActive(false);
			}
			// Unsubscribes so the handler runs once per navigation, then releases the lock taken
			// by LoadingPage or held since RunStartPage.
			page.OnPageLoaded -= OnPageLoaded;
			IsNavigationRan = false;
		}
	}
}
