using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Promotions;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using UnityEngine;

/// <summary>
/// One inspector entry: a resource path, the UITexture objects or material that receive it, and the
/// format and filter used to load it.
/// </summary>
[Serializable]
public class ObjectToLoad
{
	public UnityEngine.Object ObjectToLoading;
	public string Path;
	public List<UnityEngine.Object> ObjectsToLoading = new List<UnityEngine.Object>();
	public TextureFormat TextureFormat = TextureFormat.RGBA32;
	public FilterMode FilterMode = FilterMode.Bilinear;
}

namespace Assets.CyneTec.Unity3D.Pages
{
	/// <summary>
	/// Base for every page; handles navigation callbacks, its own pop-ups, texture loading and the
	/// hardware back key.
	/// </summary>
	public abstract class PageBase : MonoBehaviour
	{
		public List<ObjectToLoad> TexturesToLoad;
		public List<ObjectToLoad> MaterialsToLoad;
		
		[HideInInspector]
		public bool IsActiv;
		public float WaitTimeLoadScreen = 1;
		/// <summary>
		/// Ordered oldest first; the newest pop-up is the one closed by back navigation.
		/// </summary>
		public readonly List<PopUpBase> PopUps = new List<PopUpBase>();

		public event EventHandler OnPageLoaded;
		protected virtual void OnOnPageLoaded()
		{
			var handler = OnPageLoaded;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Each Create method adds the pop-up as a child of this page and registers it in PopUps so
		/// back navigation can close it.
		/// </summary>
		public TextPopUp CreatePopUp()
		{
			GameObject popUpGameObject = NGUITools.AddChild(gameObject, ApplicationBase.Current.PopUpPrefab);
			popUpGameObject.transform.localScale = Vector3.one;
			popUpGameObject.transform.localPosition = Vector3.zero;
			var newPopUp = popUpGameObject.GetComponent<TextPopUp>();
			PopUps.Add(newPopUp);
			return newPopUp;
		}

		public ImagePopUp CreateImagePopUp()
		{
			var popUpGameObject = NGUITools.AddChild(gameObject, ApplicationBase.Current.ImagePopUpPrefab);
			popUpGameObject.transform.localScale = Vector3.one;
			popUpGameObject.transform.localPosition = Vector3.zero;
			var newPopUp = popUpGameObject.GetComponent<ImagePopUp>();
			PopUps.Add(newPopUp);
			return newPopUp;
		}

		public InputPopUp CreateInputPopUp()
		{
			GameObject popUpGameObject = NGUITools.AddChild(gameObject, ApplicationBase.Current.InputPopUpPrefab);
			popUpGameObject.transform.localScale = Vector3.one;
			popUpGameObject.transform.localPosition = Vector3.zero;
			var newPopUp = popUpGameObject.GetComponent<InputPopUp>();
			PopUps.Add(newPopUp);
			return newPopUp;
		}


		public SimpleImagePopUp CreateSimpleImagePopUp(GameObject prefab)
		{
			GameObject popUpGameObject = NGUITools.AddChild(gameObject, prefab);
			popUpGameObject.transform.localScale = Vector3.one;
			popUpGameObject.transform.localPosition = Vector3.zero;
			var newPopUp = popUpGameObject.GetComponent<SimpleImagePopUp>();
			PopUps.Add(newPopUp);
			return newPopUp;
		}

		public virtual void OnNavigatedTo(object arg)
		{
			IsActiv = true;
			// A negative wait is reset to one second before the delay coroutine runs.
			if (WaitTimeLoadScreen < 0)
			{
				WaitTimeLoadScreen = 1;
			}

			if (ApplicationBase.Current.LoadBytes)
			{
				LoadTextures();
			}

			// OnPageLoaded is raised only after this delay, which keeps the loading screen up at
			// least WaitTimeLoadScreen seconds.
			StartCoroutine(Wait());
		}

		private void LoadTextures()
		{
			for (int i = 0; i < TexturesToLoad.Count; i++)
			{
				if (TexturesToLoad[i] != null)
				{
				    // Entries without a path are skipped, leaving the textures already assigned in
				    // the scene.
				    if(string.IsNullOrEmpty(TexturesToLoad[i].Path)) continue;
					var texture = ResourcesWrapper.Load(TexturesToLoad[i].Path, TexturesToLoad[i].TextureFormat, TexturesToLoad[i].FilterMode) as Texture;
					if (TexturesToLoad[i].ObjectToLoading != null)
					{
						((GameObject) TexturesToLoad[i].ObjectToLoading).GetComponent<UITexture>().mainTexture =
							texture;
					}
					// Every listed object gets the same loaded texture, which is why unloading
					// frees only the first one.
					for (var j = 0; j < TexturesToLoad[i].ObjectsToLoading.Count; j++)
					{
						((GameObject)TexturesToLoad[i].ObjectsToLoading[j]).GetComponent<UITexture>().mainTexture =
							texture;
					}
					
				}
			}

			for (int i = 0; i < MaterialsToLoad.Count; i++)
			{
				if (MaterialsToLoad[i] != null)
				{
				    if(string.IsNullOrEmpty(MaterialsToLoad[i].Path)) continue;
					((Material)MaterialsToLoad[i].ObjectToLoading).mainTexture = ResourcesWrapper.Load(MaterialsToLoad[i].Path, MaterialsToLoad[i].TextureFormat, MaterialsToLoad[i].FilterMode) as Texture;
				}
			}
		}

		private void UnLoadTextures()
		{
		    for (int i = 0; i < TexturesToLoad.Count; i++)
			{
				if (TexturesToLoad[i] != null)
				{
					if (TexturesToLoad[i].ObjectToLoading != null)
					{
						ResourcesWrapper.UnloadAsset(((GameObject) TexturesToLoad[i].ObjectToLoading).GetComponent<UITexture>().mainTexture);
					}
					if (TexturesToLoad[i].ObjectsToLoading.Count > 0)
					{
					    ResourcesWrapper.UnloadAsset(((GameObject)TexturesToLoad[i].ObjectsToLoading[0]).GetComponent<UITexture>().mainTexture);
					}
				}
			}

			for (int i = 0; i < MaterialsToLoad.Count; i++)
			{
				if (MaterialsToLoad[i] != null)
				{
					ResourcesWrapper.UnloadAsset(((Material)MaterialsToLoad[i].ObjectToLoading).mainTexture);
				}
			}
		}

		/// <summary>
		/// Waiting to the end of the frame lets the page render once before it reports being
		/// loaded.
		/// </summary>
		private IEnumerator Wait()
		{
			yield return new WaitForSeconds(WaitTimeLoadScreen);
			yield return new WaitForEndOfFrame();
			OnOnPageLoaded();
		}

		public virtual void OnNavigatedToCompleted()
		{
		    var uiWidgets = transform.GetComponentsInChildren<UIWidget>();

		    foreach (var item in uiWidgets)
		    {
		        item.MarkAsChanged();
		    }
		}

		public virtual void OnNavigatedFrom()
		{
			IsActiv = false;
			if (ApplicationBase.Current.LoadBytes)
			{
				UnLoadTextures();
			}		
		}

		public virtual void OnNavigatedFromCompleted()
		{		
			// Runs after the old page is hidden, so its textures are no longer referenced and can
			// be freed.
			Resources.UnloadUnusedAssets();
		}

		protected virtual void Start()
		{
		}

		protected virtual void Awake()
		{
			// Clipping the panel to the screen size hides the page's parts that are off screen
			// while it slides.
			var uiPanel = gameObject.GetComponent<UIPanel>();
			if (uiPanel != null)
			{
				uiPanel.clipping = UIDrawCall.Clipping.AlphaClip;
				uiPanel.clipRange = new Vector4(0, 0, Screen.width, Screen.height);
			}
		}

        protected virtual void Update()
        {
			// Every active page runs this check on the same frame; the IsNavigationRan guard stops
			// the back request from taking effect more than once while a transition runs.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// On the last page with no pop-ups, Escape shows the promotion instead of
				// quitting, and turns off Escape back navigation.
				if (ApplicationBase.Current.ShowPromotion && !ApplicationBase.NavigationController.CanGoBack())
				{
					ApplicationBase.Current.BackNavigationByEscape = false;
					var promotionsManager = new PromotionsHelper();
					promotionsManager.PreparePromotion(this);
				}
				else
				{
					if (ApplicationBase.Current.BackNavigationByEscape)
					{
						GoBackLoadingType();
					}
				}
			}           
        }

		private void GoBackLoadingType()
		{
			if (ApplicationBase.Current.GoBackLoadType == ApplicationBase.GoBackType.NextPageType)
			{
				ApplicationBase.NavigationController.GoBack(ApplicationBase.Current.LoadTypeBase);
			}
			if (ApplicationBase.Current.GoBackLoadType == ApplicationBase.GoBackType.NavigateToType)
			{
				ApplicationBase.NavigationController.GoBack(ApplicationBase.NavigateToLoadingType);
			}
			if (ApplicationBase.Current.GoBackLoadType == ApplicationBase.GoBackType.ChildrenButtonBackType)
			{
				// Uses the load type set on the page's own back button if it has one and it is not
				// left at the default.
				var child = gameObject.GetComponentInChildren<UIButtonGoBack>();
				if (child != null && !child.LoadTypyDefault)
				{
					ApplicationBase.NavigationController.GoBack(child.LoadTypy);	
				}
				else
				{
					ApplicationBase.NavigationController.GoBack(ApplicationBase.Current.LoadTypeBase);
				}
			}
		}

		protected virtual void OnDestroy() {}
	}
}
