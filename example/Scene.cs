/*
 * Builds the whole UI in code. The constructor creates an inactive root, adds the localizer and
 * the Application to it, copies the Options onto Application fields, and then calls the builders
 * in a fixed order. BuildMenus fills Menu, GameMenu and BuyFull, which the later builders link to.
 * BuildModule comes after it so that a module's page can replace the main menu as the start page.
 * BuildRewards comes after the game builders whose pages it wires. The helpers at the end (Page,
 * Child, Sprite, Label, Button, NavigateTo) make each object as a named child with its components.
 */
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using Assets.CyneTec.Unity3D.NGUI.ChildLock;
using Assets.CyneTec.Unity3D.NGUI.Loading;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.Popup;
using Assets.CyneTec.Unity3D.NGUI.SplashScreen;
using math.Scripts;
using math.Scripts.Localizer;
using math.Scripts.Pages;
using math.Scripts.Pages.Menu;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Application = math.Scripts.Application;

namespace Example
{
    /// <summary>
    /// The scene the engine would load, built in code under an inactive root: the application
    /// object with its localizer, every page as its child, and the prefabs the code instantiates,
    /// each with the inspector fields the code reads. Activating Root starts the game. The other
    /// parts of this class build the game pages by area.
    /// </summary>
    public partial class Scene
    {
        /// <summary>
        /// Read by the builders, for example by BuildPrefabs for the splash option and by
        /// BuildModule for the module name.
        /// </summary>
        public readonly Options Options;
        public readonly GameObject Root;
        public readonly Application App;
        /// <summary>
        /// Set by BuildMenus; the reward, settings and module parts link to these pages.
        /// </summary>
        public MenuPage Menu;
        public GameMenuPage GameMenu;
        public BuyFullPage BuyFull;

        public Scene(Options options)
        {
            Options = options;
            Root = new GameObject("UI Root");
            // The root is made inactive before anything is added. Unity does not call Awake or
            // Start on scripts in an inactive hierarchy, so no page script runs until every field
            // has been set and Root is activated.
            Root.SetActive(false);
            var localizer = Root.AddComponent<AppLocalizer>();
            localizer.SystemLanguage = false;
            localizer.SupportedLanguages = new List<SystemLanguage>
            {
                SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.French, SystemLanguage.Italian, SystemLanguage.German,
                SystemLanguage.Spanish, SystemLanguage.Korean, SystemLanguage.Chinese, SystemLanguage.Japanese
            };
            App = Root.AddComponent<Application>();
            App.AppLocalizer = localizer;
            App.ShortName = "ma";
            // Free builds are the only ones that are not the full version.
            App.IsFullVersion = !options.Free;
            App.BuildName = options.BuildName;
            // News notification is on only when a news address was given, and the same value
            // becomes NewsUrl.
            App.NewsNotify = options.News != null;
            App.NewsUrl = options.News;
            App.UseActivationCode = options.Activation;
            App.ShowPromotion = options.Promotion;
            App.ShowModularioPromo = options.ModularioPromo;
            // The apps the exit promotion offers (AppsData holds their ids, Resources/Promotion their pictures).
            App.Promos = new List<string> { "ab" };
            // Order matters: the menus must exist before the settings, game, module and reward
            // builders link to them.
            BuildPrefabs();
            BuildMenus();
            BuildSettingsPrefabs();
            BuildFindSolution();
            BuildFindMaxMin();
            BuildLoadModes();
            BuildModule();
            // The reward part reads Menu, GameMenu, BuyFull and the four game pages, so it runs
            // after all of them exist.
            BuildRewards();
            BuildFindMatch();
            BuildLanguage();
        }

        /// <summary>The puzzle and gallery pages, and their links from the menus and the games.</summary>
        partial void BuildRewards();

        /// <summary>The find-match page and its button on the game menu.</summary>
        partial void BuildFindMatch();

        private void BuildPrefabs()
        {
            // The loading screen is built in every build. The splash logo is built only when
            // Options.Splash is set.
            App.LoadingSplashScreenPrefab = EngineHost.CreatePrefab("Loading");
            App.LoadingSplashScreenPrefab.AddComponent<UIPanel>();
            App.LoadingSplashScreenPrefab.AddComponent<LoadingPageSplashScreen>();
            Sprite(App.LoadingSplashScreenPrefab, "Background", "loading");

            // The logo shown at launch (--splash); it fades out as the start page comes up.
            if (Options.Splash)
            {
                App.ShowSplashScreen = true;
                App.SplashScreenPrefab = EngineHost.CreatePrefab("Splash");
                App.SplashScreenPrefab.AddComponent<UIPanel>();
                // The logo stays up for three seconds.
                App.SplashScreenPrefab.AddComponent<SplashScreenPage>().ShowSeconds = 3;
                Sprite(App.SplashScreenPrefab, "Logo", "splash");
            }

            // The text pop-up keeps OK, Later and Cancel as game objects. OK and Cancel each get a
            // child label for their text; Later has none.
            var popUp = EngineHost.CreatePrefab("TextPopUp");
            var text = popUp.AddComponent<TextPopUp>();
            text.Panel = popUp.AddComponent<UIPanel>();
            text.GrayBackground = Sprite(popUp, "Gray", "gray");
            text.PopUpLayout = Child(popUp, "Layout");
            text.Background = Sprite(text.PopUpLayout, "Window", "popup_window");
            text.Title = Label(text.PopUpLayout, "Title", "");
            text.Message = Label(text.PopUpLayout, "Message", "");
            text.OkButton = Button<UIButtonSimple>(text.PopUpLayout, "Ok", "button").gameObject;
            text.OkLabel = Label(text.OkButton, "Label", "");
            text.LaterButton = Button<UIButtonSimple>(text.PopUpLayout, "Later", "button").gameObject;
            text.CancelButton = Button<UIButtonSimple>(text.PopUpLayout, "Cancel", "button").gameObject;
            text.CancelLabel = Label(text.CancelButton, "Label", "");
            App.PopUpPrefab = popUp;

            // The image pop-up shows a texture with four buttons: Yes, Later, Cancel and Close.
            App.ImagePopUpPrefab = EngineHost.CreatePrefab("ImagePopUp");
            App.ImagePopUpPrefab.AddComponent<UIPanel>();
            var image = App.ImagePopUpPrefab.AddComponent<ImagePopUp>();
            image.GrayBackground = Sprite(App.ImagePopUpPrefab, "Gray", "gray");
            image.PopUpLayout = Child(App.ImagePopUpPrefab, "Layout");
            image.Image = Child(image.PopUpLayout, "Image").AddComponent<UITexture>();
            image.YesButton = Button<UIButtonSimple>(image.PopUpLayout, "Yes", "yes").gameObject;
            image.LaterButton = Button<UIButtonSimple>(image.PopUpLayout, "Later", "later").gameObject;
            image.CancelButton = Button<UIButtonSimple>(image.PopUpLayout, "Cancel", "cancel").gameObject;
            image.CloseButton = Button<UIButtonSimple>(image.PopUpLayout, "Close", "close").gameObject;

            // Both pop-ups are built by one helper and differ only in name and picture.
            App.RateUsPrefab = SimpleImagePopUp("RateUs", "rate_us");
            App.ModularioPopUpPrefab = SimpleImagePopUp("Modulario", "modulario_banner");

            App.ChildLockPrefab = EngineHost.CreatePrefab("ChildLock");
            App.ChildLockPrefab.AddComponent<UIPanel>();
            // The child-lock balloon keeps its background and a text group. Its sprites are made
            // as children of that text group, and a ChildlockLocalizer on the prefab gets the
            // "Hold" sprite, which has an empty sprite name.
            var balloon = App.ChildLockPrefab.AddComponent<UIChildLockBannerBalloon>();
            balloon.Background = Sprite(App.ChildLockPrefab, "Background", "child_lock_balloon").transform;
            balloon.Text = Child(App.ChildLockPrefab, "Text").transform;
            balloon.Seconds = Sprite(balloon.Text.gameObject, "Seconds", "3");
            balloon.Suffix = Sprite(balloon.Text.gameObject, "Suffix", "plural_suffix");
            App.ChildLockPrefab.AddComponent<ChildlockLocalizer>().Text = Sprite(balloon.Text.gameObject, "Hold", "");
        }

        /// <summary>A pop-up drawn whole in its prefab, with Yes (child-locked by its caller), Later and Cancel.</summary>
        private static GameObject SimpleImagePopUp(string name, string picture)
        {
            // Yes is a lockable button with its child lock left unset here, unlike Later and
            // Cancel, which are simple buttons.
            var prefab = EngineHost.CreatePrefab(name);
            prefab.AddComponent<UIPanel>();
            var popUp = prefab.AddComponent<SimpleImagePopUp>();
            popUp.GrayBackground = Sprite(prefab, "Gray", "gray");
            popUp.PopUpLayout = Child(prefab, "Layout");
            Sprite(popUp.PopUpLayout, "Picture", picture);
            popUp.YesButton = Button<UIButtonLockable>(popUp.PopUpLayout, "Yes", "yes");
            popUp.LaterButton = Button<UIButtonSimple>(popUp.PopUpLayout, "Later", "later");
            popUp.CancelButton = Button<UIButtonSimple>(popUp.PopUpLayout, "Cancel", "cancel");
            return prefab;
        }

        private void BuildMenus()
        {
            Menu = Page<MenuPage>("MainMenu");
            // This start page applies unless BuildModule later replaces it.
            App.StartPage = Menu;
            // Play takes a UIEventListener instead of a button script, plus a ButtonScaling
            // component. Its UISprite, added by Button, is read back for the menu.
            var play = Button<UIEventListener>(Menu, "Play", "play");
            play.gameObject.AddComponent<ButtonScaling>();
            Menu.ButtonPlay = play.transform;
            Menu.ButtonPlaySprite = play.GetComponent<UISprite>();
            // More games is child-locked, so it works only after the child-lock gesture.
            var moreGames = Button<UIButtonLockable>(Menu, "MoreGames", "more_games");
            moreGames.UseChildLock = true;
            Menu.ButtonMoreGames = moreGames.gameObject;
            Menu.ButtonMoreGamesSprite = moreGames.GetComponent<UISprite>();

            GameMenu = Page<GameMenuPage>("GameMenu");
            App.GameMenu = GameMenu.gameObject;
            Menu.GameMenuPage = GameMenu;
            GameMenu.HomeButton = Button<UIButtonGoHome>(GameMenu, "Home", "home").gameObject;
            GameMenu.MaxButton = Button<UIButtonSimple>(GameMenu, "Largest", "find_largest");
            GameMenu.MinButton = Button<UIButtonSimple>(GameMenu, "Smallest", "find_smallest");
            // Six check marks named Check0 to Check5 are added to the game menu and start hidden.
            GameMenu.CheckMarks = new GameObject[6];
            for (var i = 0; i < GameMenu.CheckMarks.Length; i++)
            {
                GameMenu.CheckMarks[i] = Sprite(GameMenu.gameObject, "Check" + i, "check_mark").gameObject;
                GameMenu.CheckMarks[i].SetActive(false);
            }

            BuyFull = Page<BuyFullPage>("BuyFull");
            BuyFull.BuyFullButton = Button<UIButtonLockable>(BuyFull, "Buy", "buy_full_version");
            BuyFull.BuyFullButton.UseChildLock = true;
            Button<UIButtonGoBack>(BuyFull, "Back", "back");
            // The menu's buy-full button opens the BuyFull page and is child-locked, like the
            // page's own Buy button.
            var buy = NavigateTo(Menu, "BuyFull", "buy_full", BuyFull);
            buy.UseChildLock = true;
            Menu.ButtonBuyFullVersion = buy.gameObject;
            Menu.ButtonBuyFullVersionSprite = buy.GetComponent<UISprite>();
        }

        // ---- building blocks ----

        private T Page<T>(string name) where T : PageBase
        {
            // Every page is a child of the inactive Root, so it starts inactive too. UIPanel is
            // added before the page script.
            var go = Child(Root, name);
            go.AddComponent<UIPanel>();
            return go.AddComponent<T>();
        }

        private static UIButtonNavigateTo NavigateTo(Component parent, string name, string sprite, Component page)
        {
            // The button opens the given page's game object when tapped.
            var button = Button<UIButtonNavigateTo>(parent, name, sprite);
            button.TargetPanel = page.gameObject;
            return button;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            // Every object built here is named, so the hierarchy can be told apart by name.
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        private static UISprite Sprite(GameObject parent, string name, string spriteName)
        {
            // Adds the child and puts a UISprite on it with the given sprite name; an empty name
            // gives an unnamed sprite.
            var sprite = Child(parent, name).AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            return sprite;
        }

        private static UILabel Label(GameObject parent, string name, string text)
        {
            var label = Child(parent, name).AddComponent<UILabel>();
            // An empty text leaves the label blank for later code to fill.
            label.text = text;
            return label;
        }

        /// <summary>A tappable object: a collider, a sprite and the given script.</summary>
        private static T Button<T>(GameObject parent, string name, string sprite) where T : Component
        {
            // The collider makes the sprite tappable, and the given script is added last and
            // returned.
            var go = Sprite(parent, name, sprite).gameObject;
            go.AddComponent<BoxCollider>();
            return go.AddComponent<T>();
        }

        private static T Button<T>(Component parent, string name, string sprite) where T : Component
        {
            // Lets callers pass a page or widget instead of its game object.
            return Button<T>(parent.gameObject, name, sprite);
        }
    }
}
