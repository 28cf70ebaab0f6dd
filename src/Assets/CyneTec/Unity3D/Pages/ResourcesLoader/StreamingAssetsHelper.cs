using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    /// <summary>
    /// Loads the listed asset bundles of the streaming assets folder when the loader starts.
    /// </summary>
    public class StreamingAssetsHelper : StreamingAssetsHelperBase
    {
        public List<string> AssetBundles = new List<string>();

        public override void Init(ResourcesLoaderStreamingAssets loader)
        {
            loader.LoadBundles(AssetBundles, false);
        }

        public override void InitNavigationControllerActions(NavigationControllerBase navigationController)
        {
        }
    }
}
