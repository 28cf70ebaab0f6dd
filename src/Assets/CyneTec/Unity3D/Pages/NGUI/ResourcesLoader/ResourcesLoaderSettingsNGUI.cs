using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Pages.ResourcesLoader;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.NGUI.ResourcesLoader
{
    /// <summary>
    /// Resources loader settings for NGUI pages: a UITexture takes its texture without reflection.
    /// Inside this namespace the name NGUI means Assets.CyneTec.Unity3D.Pages.NGUI, so the NGUI
    /// toolkit is imported only at file level.
    /// </summary>
    public class ResourcesLoaderSettingsNGUI : ResourcesLoaderSettingsBase
    {
        public override void InitComponentsWithoutReflection()
        {
            base.InitComponentsWithoutReflection();

            ComponentsWithoutReflection.Add(typeof(UITexture), new List<AccessResources>
            {
                new AccessResources
                {
                    GetResources = c => ((UITexture)c).mainTexture,
                    SetResources = (c, value) => ((UITexture)c).mainTexture = value as Texture,
                    Type = typeof(Texture)
                }
            });
        }
    }
}
