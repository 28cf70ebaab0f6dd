/*
 * Pairs a store's full and free build names with its platform and store name; AppData fills
 * AllBuilds and indexes each pair under both names.
 */
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    public class BuildsRelation
    {
        public string Full { get; set; }
        public string Free { get; set; }
        public string Platform { get; set; }
        public string StoreName { get; set; }
        public static readonly Dictionary<string, BuildsRelation> AllBuilds = new Dictionary<string, BuildsRelation>();
    }
}
