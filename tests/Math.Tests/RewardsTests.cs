using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer;
using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Strip;
using math.Pages;
using math.Scripts.Pages;
using math.Scripts.Pages.FindMatch;
using math.Scripts.Pages.Rewards;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Application = math.Scripts.Application;

namespace Math.Tests
{
    /// <summary>Find match and the reward puzzle on math's application, the scene built in code.</summary>
    public class RewardsTests : EngineTest
    {
        private GameObject _root;
        private PageBase _menu, _buy;
        private GameMenuPage _gameMenu;
        private MemoryPage _memory;
        private PuzzleAssemblyPage _assembly;
        private PuzzleSelectionPage _selection;
        private RewardsGalleryPage _gallery;

        private static NavigationControllerBase Navigation
        {
            get { return EntryPointBase.NavigationController; }
        }

        /// <summary>Boots to a menu page, with the current theme and its saved pieces.</summary>
        private void Boot(bool full, string rewardIndex, string theme1 = null)
        {
            PlayerPrefs.DeleteAll();
            foreach (var sound in new[] { "PuzzleAppear", "PuzzleSnap", "PuzzleCollected", "AchievementCompleted" })
                EngineHost.RegisteredResources["Sounds/Effects/" + sound] = new AudioClip { name = sound };
            for (var n = 1; n <= 8; n++)
                foreach (var image in new[] { "Thumb", "Thumb_locked", "puzzle_1", "puzzle_2", "puzzle_3", "puzzle_4", "puzzle_5", "puzzle_6" })
                    EngineHost.RegisteredResources["Graphics/Rewards/" + n + "/" + image] = new Texture2D(100, 100) { name = image };
            new GameObject("Camera").AddComponent<Camera>();
            _root = new GameObject("UI Root");
            _root.SetActive(false);
            var app = _root.AddComponent<Application>();
            app.AppLocalizer = _root.AddComponent<AppLocalizer>();
            app.IsFullVersion = full;
            // The free build looks for its full version in the apps' data.
            app.BuildName = "googleFree";
            EngineHost.ResourceFolders.Add(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources"));
            app.NewsNotify = false;
            app.RateAppNotify = false;
            app.CustomAnalyticsId = "01234567890123456789";
            app.LoadTypeBase = EntryPointBase.LoadPage.Scrolling;
            app.StartPage = _menu = Page<PageBase>("Menu");
            _buy = Page<PageBase>("Buy");
            _gameMenu = Page<GameMenuPage>("GameMenu");
            _gameMenu.MaxButton = Child(_gameMenu, "Max").AddComponent<UIButtonSimple>();
            _gameMenu.MinButton = Child(_gameMenu, "Min").AddComponent<UIButtonSimple>();
            _gameMenu.HomeButton = Child(_gameMenu, "Home");
            _gameMenu.CheckMarks = Enumerable.Range(0, 6).Select(i => Child(_gameMenu, "Check" + i)).ToArray();
            BuildMemory();
            BuildAssembly();
            BuildSelection();
            BuildGallery();
            // The UI root shows the screen's height as two world units, as the camera sees it.
            _root.transform.localScale = Vector3.one * (2f / Screen.height);
            _root.SetActive(true);
            EngineHost.Run(1.2f);
            Application.AppOptions.CurrentRewardIndex = rewardIndex;
            if (theme1 != null)
                Application.AppOptions.SetRewardProgres(1, theme1, true);
        }

        private void BuildMemory()
        {
            _memory = Page<MemoryPage>("Memory");
            _memory.MathGameTasksManager = ScriptableObject.CreateInstance<MathGameTasksManager>();
            _memory.ActivityIndex = 5;
            _memory.PuzzleAssemblyPage = _assembly = Page<PuzzleAssemblyPage>("Assembly");
            _memory.PuzzleSelectionPage = _selection = Page<PuzzleSelectionPage>("Selection");
            _memory.CloudsContainer = Child(_memory, "Clouds").transform;
            _memory.ButtonBack = Child(_memory, "Back");
            _memory.SunsContainer = Child(_memory, "Suns");
            _memory.ButtonSettings = Button<UIButtonLockable>(_memory, "Settings");
            var cloud = EngineHost.CreatePrefab("Cloud");
            _memory.CloudPrefab = cloud.AddComponent<Cloud>();
            _memory.CloudPrefab.BoxCollider = cloud.AddComponent<BoxCollider>();
            _memory.CloudPrefab.Sprite = cloud.AddComponent<UISprite>();
            _memory.CloudPrefab.Label = Child(cloud, "Number").AddComponent<UILabel>();
            _memory.ProgressBar = Child(_memory, "Progress").AddComponent<ProgressBar>();
            var star = EngineHost.CreatePrefab("Star");
            _memory.ProgressBar.ProgressItemPrefab = star.AddComponent<ProgressItem>();
            ((ProgressItem)_memory.ProgressBar.ProgressItemPrefab).Sprite = star.AddComponent<UISprite>();
            var segment = EngineHost.CreatePrefab("Segment");
            var progressSegment = segment.AddComponent<ProgressSegment>();
            progressSegment.Empty = segment.AddComponent<UISprite>();
            progressSegment.Fill = Child(segment, "Fill").AddComponent<UISprite>();
            _memory.ProgressBar.ProgressSegmentPrefab = progressSegment;
        }

        private void BuildAssembly()
        {
            var page = _assembly.gameObject;
            _assembly.PuzzleObject = Button<DragAndDropObject>(page, "Piece");
            _assembly.PuzzleObject.gameObject.AddComponent<UITexture>();
            _assembly.Background = Child(page, "Background").transform;
            var grids = Enumerable.Range(1, 3).Select(g =>
            {
                var grid = Child(page, "Grid" + g);
                for (var i = 0; i < 6; i++)
                    Child(grid, "Slot" + i).AddComponent<UITexture>().transform.localPosition = new Vector3(100 * (i % 3), 100 * (i / 3));
                return grid;
            }).ToArray();
            _assembly.GridType1 = grids[0];
            _assembly.GridType2 = grids[1];
            _assembly.GridType3 = grids[2];
            _assembly.InitPoint = Child(page, "Start").transform;
            _assembly.InitPoint.localPosition = new Vector3(-400, -200);
            _assembly.ButtonNext = Button<UIButtonSimple>(page, "Next");
            _assembly.BoardFrame = Child(page, "Frame").AddComponent<UITexture>();
            _assembly.PuzzleSelectionPage = _selection;
            _assembly.GameMenu = _gameMenu;
            _assembly.TapHandHintController = Hand(Child(page, "Hint"));
            _assembly.HintTargetPosition = _assembly.ButtonNext.transform;
        }

        private void BuildSelection()
        {
            var scaler = Child(_selection, "Scaler");
            _selection.BackgroundScaler = scaler.AddComponent<Scaler>();
            _selection.PageScaler = scaler.transform;
            var strip = Child(scaler, "StripManager");
            _selection.StripManager = strip.AddComponent<StripManager>();
            _selection.StripManager.Strip = Child(strip, "Strip");
            _selection.StripManager.Strip.AddComponent<Rigidbody2D>();
            // The springs stand at the centre, on the side they pull back from.
            _selection.StripManager.LeftSpring = Child(strip, "Left").AddComponent<SpringJoint2D>();
            _selection.StripManager.LeftSpring.transform.localPosition = new Vector3(1, 0);
            _selection.StripManager.RightSpring = Child(strip, "Right").AddComponent<SpringJoint2D>();
            _selection.StripManager.RightSpring.transform.localPosition = new Vector3(-1, 0);
            _selection.StripManager.AutoCorrectingPoint = _selection.AutoCorrectingPoint = Child(strip, "Centre").transform;
            _selection.ResetButtonObject = Button<UIButtonSimple>(scaler, "Reset").gameObject;
            _selection.PuzzleAssemblyPage = _assembly;
            _selection.BuyFullPage = _buy;
            _selection.GameMenu = _gameMenu;
            var item = EngineHost.CreatePrefab("Theme");
            item.AddComponent<BoxCollider>();
            var theme = item.AddComponent<RewardThemeItemController>();
            theme.ButtonSimple = item.AddComponent<UIButtonSimple>();
            theme.MainBackground = Child(item, "Picture").AddComponent<UITexture>();
            theme.MainBackground.width = 400;
            theme.FakeBackground = Child(item, "Fake").AddComponent<UITexture>();
            theme.FakeBackground.gameObject.SetActive(false);
            theme.LockedObject = Child(item, "Lock");
            item.AddComponent<StripItem>().Widget = theme.MainBackground;
            _selection.StripItemPrefab = item;
            _selection.TapHandHintPrefab = EngineHost.CreatePrefab("TapHint");
            Hand(_selection.TapHandHintPrefab);
        }

        private void BuildGallery()
        {
            _gallery = Page<RewardsGalleryPage>("Gallery");
            _gallery.RewardsItems = Enumerable.Range(1, 8).Select(n =>
            {
                var item = Button<GalleryRewardItem>(_gallery, "Reward" + n);
                item.Thumb = item.gameObject.AddComponent<UITexture>();
                item.LockedObject = Child(item, "Lock");
                return item;
            }).ToArray();
            _gallery.GrayScaleMaterial = new Material { name = "Gray" };
            _gallery.ImagePreviewUITexture = Child(_gallery, "Preview").AddComponent<UITexture>();
            _gallery.ImagePreviewHoverButton = Button<UIButtonSimple>(_gallery.ImagePreviewUITexture, "Hover");
            _gallery.BuyFullVersionPage = _buy;
            _gallery.Background = Child(_gallery, "Background");
            _gallery.ResetButton = Button<UIButtonLockable>(_gallery, "Reset");
            _gallery.MainMenuPage = _menu;
            var popUp = EngineHost.CreatePrefab("ResetPopUp");
            _gallery.ResetPopUpPrefab = popUp.AddComponent<ResetPopUpController>();
            _gallery.ResetPopUpPrefab.BackgroundTransform = Child(popUp, "Window").transform;
            _gallery.ResetPopUpPrefab.ButtonYes = Button<UIButtonSimple>(_gallery.ResetPopUpPrefab.BackgroundTransform, "Yes");
            _gallery.ResetPopUpPrefab.ButtonNo = Button<UIButtonSimple>(_gallery.ResetPopUpPrefab.BackgroundTransform, "No");
        }

        private T Page<T>(string name) where T : PageBase
        {
            var go = Child(_root, name);
            go.SetActive(false);
            go.AddComponent<UIPanel>();
            return go.AddComponent<T>();
        }

        private static GameObject Child(Object parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent is GameObject ? ((GameObject)parent).transform : ((Component)parent).transform;
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        private static T Button<T>(Object parent, string name) where T : Component
        {
            var go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>();
            return go.AddComponent<T>();
        }

        private static TapHandHint Hand(GameObject parent)
        {
            var hand = Child(parent, "Hand");
            hand.AddComponent<Animator>();
            return hand.AddComponent<TapHandHint>();
        }

        private static void Open(NavigationControl page, object arg = null)
        {
            Navigation.NavitageTo(page, arg);
            EngineHost.Run(0.5f);
        }

        private static void Tap(Component button, float seconds = 0.5f)
        {
            Assert.True(UICamera.Tap(button.gameObject));
            EngineHost.Run(seconds);
        }

        /// <summary>Drags the piece onto its slot, in screen pixels, and lets go.</summary>
        private void PlaceThePiece()
        {
            var piece = _assembly.PuzzleObject;
            var delta = (piece.DestinationPointPosition.position - piece.transform.position) * (Screen.height / 2f);
            UICamera.Press(piece.gameObject, true);
            UICamera.Drag(piece.gameObject, delta);
            EngineHost.Frame();
            UICamera.Press(piece.gameObject, false);
            EngineHost.Run(0.5f);
        }

        /// <summary>Slides the strip slowly by a number of themes (to the left for the next), then lets go.</summary>
        private void SlideThemes(int count)
        {
            var item = _selection.StripManager.Items[0].gameObject;
            UICamera.Press(item, true);
            var pixels = count * 400 * _selection.PageScaler.localScale.x;
            for (var moved = 0f; moved < pixels; moved += 4)
                UICamera.Drag(item, new Vector2(-4, 0));
            UICamera.Press(item, false);
            EngineHost.Run(0.5f);
        }

        private RewardThemeItemController Theme(int n)
        {
            return _selection.StripManager.Items[n - 1].GetComponent<RewardThemeItemController>();
        }

        [Fact]
        public void FindMatch_KeepsAMismatchOpen_ClearsAPair_AndTheWinGivesAPieceThatLeadsToTheCheckMark()
        {
            Boot(true, "1;");
            Open(_memory);
            var clouds = _memory.CloudsContainer.GetComponentsInChildren<Cloud>().ToList();
            Assert.Equal(6, clouds.Count);
            Assert.Equal(3, clouds.Select(c => c.Label.text).Distinct().Count());
            Assert.All(clouds, c => Assert.Same(c, c.Pair.Pair));

            var first = clouds[0];
            var other = clouds.First(c => c != first && c != first.Pair);
            Tap(first, 0);
            Tap(other, 0);
            Assert.True(first.Label.gameObject.activeSelf && other.Label.gameObject.activeSelf);
            Tap(first.Pair, 0);
            Assert.False(first.Label.gameObject.activeSelf || other.Label.gameObject.activeSelf);
            Tap(first, 2.5f);
            Assert.True(first == null);
            Assert.Equal(4, _memory.CloudsContainer.GetComponentsInChildren<Cloud>().Length);

            Tap(other, 0);
            Tap(other.Pair, 0);
            var last = clouds.First(c => c != null && !c.Completed);
            Tap(last, 0);
            Tap(last.Pair, 0);
            Assert.Equal("1;5;", Application.AppOptions.CurrentRewardIndex);
            EngineHost.Run(1.5f);
            Assert.Same(_assembly, Navigation.ActivPage());
            Assert.Contains("Sound: PuzzleAppear", EngineHost.Log);

            PlaceThePiece();
            var piece = _assembly.CurrentPuzzleIndex;
            Assert.Equal("6;" + piece + ";", Application.AppOptions.GetRewardProgres(1));
            Assert.True(_assembly.GridType1.transform.GetChild(piece).gameObject.activeSelf);
            Assert.Contains("Sound: PuzzleSnap", EngineHost.Log);
            Tap(_assembly.ButtonNext);
            Assert.Same(_gameMenu, Navigation.ActivPage());
            Assert.True(_gameMenu.CheckMarks[5].activeSelf);
            Assert.Equal(new NavigationControl[] { _menu, _gameMenu }, NavigationControllerBase.Pages);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheLastPieceCompletesTheTheme_TheSelectionPopsIt_AndAnotherThemeStartsAfresh()
        {
            Boot(true, "1;5;", "6;0;1;2;3;4;");
            Application.AppOptions.SetRewardProgres(2, "6;0;", true);
            Open(_gameMenu);
            Open(_memory);
            Open(_assembly);
            Assert.Equal(5, _assembly.CurrentPuzzleIndex);
            PlaceThePiece();
            Assert.True(Application.AppOptions.GetCompletedList()[0]);
            EngineHost.Run(0.5f);
            Assert.Contains("Sound: PuzzleCollected", EngineHost.Log);

            Tap(_assembly.ButtonNext, 0.1f);
            Assert.Same(_selection, Navigation.ActivPage());
            Assert.True(Theme(1).FakeBackground.gameObject.activeSelf);
            EngineHost.Run(3f);
            Assert.False(Theme(1).FakeBackground.gameObject.activeSelf);
            Assert.False(_selection.ResetButtonObject.activeSelf);
            // The strip has moved on to the first unfinished theme, the second.
            Tap(Theme(2), 1f);
            Assert.Equal("2;", Application.AppOptions.CurrentRewardIndex);
            Assert.Equal("6;", Application.AppOptions.GetRewardProgres(2));
            Assert.Same(_gameMenu, Navigation.ActivPage());
            Assert.Equal(new NavigationControl[] { _menu, _gameMenu }, NavigationControllerBase.Pages);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThemeSelection_TakesOnlyTheCentredTheme_AndTheFreeBuildSendsLockedOnesToTheBuyPage()
        {
            Boot(false, "0;");
            // As the menu's Play does on the first run.
            System.Action toGameMenu = () => Navigation.NavitageTo(_gameMenu);
            Open(_selection, toGameMenu);
            EngineHost.Run(1.5f);
            Assert.True(Theme(3).LockedObject.activeSelf);
            Assert.False(Theme(2).LockedObject.activeSelf);

            Tap(Theme(2));
            Assert.Same(_selection, Navigation.ActivPage());
            SlideThemes(2);
            Tap(Theme(3));
            Assert.Same(_buy, Navigation.ActivPage());
            Assert.Equal(new NavigationControl[] { _menu, _buy }, NavigationControllerBase.Pages);
            Assert.Equal("0;", Application.AppOptions.CurrentRewardIndex);

            Navigation.GoBack();
            EngineHost.Run(0.5f);
            Open(_selection, toGameMenu);
            EngineHost.Run(1.5f);
            SlideThemes(1);
            Tap(Theme(2));
            Assert.Same(_gameMenu, Navigation.ActivPage());
            Assert.Equal(new NavigationControl[] { _menu, _gameMenu }, NavigationControllerBase.Pages);
            Assert.Equal("2;", Application.AppOptions.CurrentRewardIndex);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheGalleryShowsTheCompletedTheme_AndResetClearsEveryTheme()
        {
            Boot(true, "1;5;", "6;0;1;2;3;4;5;");
            Open(_gallery);
            Assert.NotSame(_gallery.GrayScaleMaterial, _gallery.RewardsItems[0].Thumb.material);
            Assert.Same(_gallery.GrayScaleMaterial, _gallery.RewardsItems[1].Thumb.material);

            Tap(_gallery.ResetButton, 1f);
            Tap(_gallery.GetComponentInChildren<ResetPopUpController>().ButtonYes, 1f);
            Assert.Same(_menu, Navigation.ActivPage());
            Assert.Equal(new NavigationControl[] { _menu }, NavigationControllerBase.Pages);
            Assert.Equal("", Application.AppOptions.CurrentRewardIndex);
            Assert.All(Enumerable.Range(1, 8), n => Assert.Equal("6;", Application.AppOptions.GetRewardProgres(n)));
            Open(_gallery);
            Assert.Same(_gallery.GrayScaleMaterial, _gallery.RewardsItems[0].Thumb.material);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
