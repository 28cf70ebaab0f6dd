/*
 * Base for a MonoBehaviour that lays out a more-games list from prefabs. Subclasses supply item,
 * header and spacer creation and Init, and ShowModularioBlock adds one fixed app while advancing a
 * running item index.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.MoreGames
{
    public abstract class UIMoreGamesBase : MonoBehaviour
    {
        public GameObject HeaderPrefab;
        public GameObject ItemPrefab;
        public string RelatedApplications = "Related applications";
        public string OtherApplications = "Other applications";

        public string ModularioBlock = "Fenvilor Early Learning Academy";
        public string ModularioApp = "modulario";

        protected abstract void AddItem(int itemIndex, AppBuildData app, bool isLast);
        protected abstract void AddHeader(string text, int itemIndex);
        protected abstract void AddEmptySpace();

        public void Init()
        {
            Init(false);
        }

        public abstract void Init(bool showModulario);

        /// <summary>
        /// Asks AppData.GetApps for a list that names only ModularioApp, ignoring the store lists,
        /// and takes the one resolved entry. Without an entry the index comes back unchanged;
        /// otherwise header and item take consecutive indices. For example, passing 3 gives header
        /// 3 and item 4, and returns 5.
        /// </summary>
        protected int ShowModularioBlock(int itemIndex)
        {
            var modularioAppData = AppData.GetApps(EntryPointBase.Current.ShortName,
                                                    EntryPointBase.Current.BuildName,
                                                    data => new List<string> { ModularioApp }).
                                                    FirstOrDefault();
            if (modularioAppData == null)
            {
                return itemIndex;
            }
            AddHeader(ModularioBlock, itemIndex);
            itemIndex++;
            AddItem(itemIndex, modularioAppData, true);
            itemIndex++;
            AddEmptySpace();
            return itemIndex;
        }
    }
}
