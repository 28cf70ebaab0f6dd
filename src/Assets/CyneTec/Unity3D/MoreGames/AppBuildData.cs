using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    /// <summary>
    /// One app's data for one build (or its defaults) from the AppsData file; fields absent there
    /// stay null.
    /// </summary>
    public class AppBuildData
    {
        public string Id { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// When set, store links go to this listing instead of Id.
        /// </summary>
        public string RedirectId { get; set; }
        public string AnalyticsId { get; set; }
        public List<string> OtherApps { get; set; }
        public List<string> RelatedApps { get; set; }
        public List<string> Promo { get; set; }
    }
}
