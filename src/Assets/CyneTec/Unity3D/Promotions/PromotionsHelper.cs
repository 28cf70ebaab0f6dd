/*
 * Chooses between a banner, a promotion popup or plain back navigation. A banner for the full
 * version of one fixed app is shown at most three times, when that app is not installed and the
 * options allow it. Otherwise the first promo whose free and full apps are both missing and that
 * is not yet marked shown appears in an image popup. With neither, it navigates back. The popup's
 * buttons open the store or quit the application.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.NativePlugins;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Promotions
{
    public class PromotionsHelper
    {
        private const string PromosImagesPath = "Promotion/";

        public void PreparePromotion(NavigationControl pageBase)
        {
            var nativePlugin = new NativePluginFactory().GetNativePlugin();
            var modularioFullPackage = AppData.GetFullVersionId("modulario");
            // True when the native plugin finds no installed app with this full-version id.
            var doesntPlayersPhoneContainsModularioFull =
                nativePlugin.CountInstalledApps(new List<string> {modularioFullPackage}) == 0;

            if ( EntryPointBase.Current.ShowModularioPromo && doesntPlayersPhoneContainsModularioFull
                 && EntryPointBase.FullVersionHelper != null && EntryPointBase.Options.NeedToShowFullVersionModularioPromo 
                 && EntryPointBase.Options.ModularioPromoShowsCount < 3
                )
            {
                // Counted before showing, so with the limit below 3 the banner appears at counts
                // 0, 1 and 2, three times in all.
                EntryPointBase.Options.ModularioPromoShowsCount++;

                EntryPointBase.FullVersionHelper.ShowModularioBanner( EntryPointBase.NavigationController.GoBack, false );

                // GoBack is not called here; it is handed to the banner instead.
                return;
            }

            if ( EntryPointBase.Current.ShowPromotion )
            {
                var relations = BuildsRelation.AllBuilds[EntryPointBase.Current.BuildName];
                var freeBuildName = relations.Free;
                var fullBuildName = relations.Full;
                var allPromosList = EntryPointBase.Current.Promos;

                // Keeps, in list order, only promos whose free and full versions are both absent.
                // Each promo costs one native install query.
                var promoList =
                    allPromosList.Where(
                        (a) =>
                            {
                                var fullPackage = AppData.GetFullVersionId(a);
                                var litePackage = AppData.GetFreeVersionId(a);
                                var foundedApps = nativePlugin.CountInstalledApps(new List<string>{ litePackage, fullPackage});
                                
                                return foundedApps == 0;
                            }).ToList();

                // The first such promo not yet marked shown wins. It is null when all were shown,
                // which falls through to GoBack.
                var firstNotShowedPromo = promoList.FirstOrDefault(a => !EntryPointBase.Options.IsPromoShown(a));

                if (firstNotShowedPromo != null)
                {
                    ShowPromotion(pageBase, firstNotShowedPromo, fullBuildName, freeBuildName);
                    return;
                }
            }

            EntryPointBase.NavigationController.GoBack();
        }

        private void ShowPromotion(NavigationControl pageBase, string promo, string fullBuildName, string liteBuildName)
        {
            // Build data is looked up under the free build name first, and under the full one only
            // if that gives null.
            var buildData = AppData.GetAppBuildData( promo, liteBuildName ) ??
                                     AppData.GetAppBuildData( promo, fullBuildName );

            // The store page opened is RedirectId when it is set, else Id.
            var promoId = !string.IsNullOrEmpty( buildData.RedirectId ) ? buildData.RedirectId : buildData.Id;

            var promoImagePath = PromosImagesPath + promo;
            var texture = EntryPointBase.ResourcesLoader.Load<Texture2D>( promoImagePath );

            // With no promo image nothing is shown, and the back action goes on as when no promo
            // is chosen.
            if ( texture == null )
            {
                EntryPointBase.NavigationController.GoBack();
                return;
            }

            var popUp = pageBase.CreateImagePopUp();
            popUp.MarginPercent = 5;
            popUp.Init( texture, 3 );

            var yesButton = EntryPointBase.Current.CreateUiButtonLockable(popUp.YesButton);
            yesButton.UseChildLock = true;
            yesButton.ShowBanner = true;
            // Accepting marks the promo shown, opens its store page and queues a quit for when the
            // player returns from the store.
            yesButton.Click += ( sender, args ) =>
                {
                    EntryPointBase.Options.MarkPromoAsShown(promo);

                    new NativePluginFactory().GetNativePlugin().ShowOtherApp( promoId );

                    EntryPointBase.Current.SetReturnFromStoreAction(() =>
                        {
                            UnityEngine.Application.Quit();

                            Debug.Log("quit");
                        });
                };

            var laterButton = EntryPointBase.Current.CreateUiButtonSimple(popUp.LaterButton);
            // Later quits without marking the promo, so it can be chosen again.
            laterButton.Click += ( sender, args ) =>
                {
                    Debug.Log("quit");
                    UnityEngine.Application.Quit();
                };

            var cancelButton = EntryPointBase.Current.CreateUiButtonSimple(popUp.CancelButton);
            // Cancel marks the promo shown and quits at once.
            cancelButton.Click += ( sender, args ) =>
                {
                    EntryPointBase.Options.MarkPromoAsShown(promo);
                    Debug.Log("quit");
                    UnityEngine.Application.Quit();
                };
        }
    }
}
