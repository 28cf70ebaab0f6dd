using Assets.CyneTec.Unity3D.HandHint.Tap;
using Assets.CyneTec.Unity3D.Layout;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.Strip;
using math.Pages;
using math.Scripts.Pages;
using math.Scripts.Pages.Rewards;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The reward puzzle: the assembly page (the won piece, to drag onto its place on the theme's
    /// board, then Next), the theme selection (a strip of eight theme tiles) and the rewards
    /// gallery (from the main menu, with its child-locked reset); every game leads to them on a
    /// win, and the main menu's Play to the selection on the first run.
    /// </summary>
    public partial class Scene
    {
        public PuzzleAssemblyPage Assembly;
        public PuzzleSelectionPage Selection;
        public RewardsGalleryPage Gallery;
        private GameObject _resetPopUpPrefab;

        partial void BuildRewards()
        {
            // The UI's camera sees the screen's height as two world units; the puzzle pages drag and
            // snap in world units.
            Child(Root, "Camera").AddComponent<Camera>();
            _resetPopUpPrefab = ResetPopUpPrefab();
            Assembly = Page<PuzzleAssemblyPage>("PuzzleAssembly");
            Selection = Page<PuzzleSelectionPage>("PuzzleSelection");
            BuildAssembly();
            BuildSelection();
            BuildGallery();
            Menu.PuzzleSelectionPage = Selection;
            foreach (var game in new MathGamesPageBase[] { Addition, Subtraction, Counting, FindMaxMin })
                ToRewards(game);
        }

        private void ToRewards(MathGamesPageBase game)
        {
            game.PuzzleAssemblyPage = Assembly;
            game.PuzzleSelectionPage = Selection;
        }

        /// <summary>
        /// A page in NGUI's units: its content is laid out in screen pixels, and the UI root (here
        /// the page itself) scales them so that the screen's height is two world units.
        /// </summary>
        private static void InUiUnits(Component page)
        {
            page.transform.localScale = Vector3.one * (2f / Screen.height);
        }

        /// <summary>
        /// The piece starts left of the board, level with its top row: boards hold six places, three
        /// to a row, 200 pixels apart (the top row 200 to 600 pixels right of the piece, the bottom
        /// row 200 pixels below).
        /// </summary>
        private void BuildAssembly()
        {
            var page = Assembly.gameObject;
            Assembly.Background = Child(page, "Background").transform;
            Assembly.BoardFrame = Child(Assembly.Background.gameObject, "Frame").AddComponent<UITexture>();
            var boards = new GameObject[3];
            for (var b = 0; b < boards.Length; b++)
            {
                boards[b] = Child(Assembly.Background.gameObject, "Board" + (b + 1));
                for (var i = 0; i < 6; i++)
                {
                    var place = Child(boards[b], "Place" + (i + 1));
                    place.AddComponent<UITexture>();
                    place.AddComponent<UISprite>().spriteName = "placed_piece";
                    place.transform.localPosition = new Vector3(-200 + 200 * (i % 3), 100 - 200 * (i / 3));
                    place.SetActive(false);
                }
            }
            Assembly.GridType1 = boards[0];
            Assembly.GridType2 = boards[1];
            Assembly.GridType3 = boards[2];
            Assembly.InitPoint = Child(page, "PieceStart").transform;
            Assembly.InitPoint.localPosition = new Vector3(-400, 100);
            var piece = Child(page, "Piece");
            piece.AddComponent<UITexture>();
            piece.AddComponent<BoxCollider>();
            Assembly.PuzzleObject = piece.AddComponent<DragAndDropObject>();
            Assembly.ButtonNext = Button<UIButtonSimple>(page, "Next", "next");
            Assembly.ButtonNext.transform.localPosition = new Vector3(500, -300);
            Assembly.HintTargetPosition = Assembly.ButtonNext.transform;
            Assembly.TapHandHintController = TapHand(Child(page, "Hint"));
            Assembly.PuzzleSelectionPage = Selection;
            Assembly.GameMenu = GameMenu;
            InUiUnits(Assembly);
        }

        /// <summary>
        /// The strip's tiles are a design screen's height (1200) apart, one swipe's step; the strip
        /// centres a tile on the page's centre, where the springs wait for a strip pulled past its ends.
        /// </summary>
        private void BuildSelection()
        {
            var scaler = Child(Selection.gameObject, "Scaler");
            Selection.BackgroundScaler = scaler.AddComponent<Scaler>();
            Selection.PageScaler = scaler.transform;
            var manager = Child(scaler, "Strip");
            Selection.StripManager = manager.AddComponent<StripManager>();
            Selection.StripManager.Strip = Child(manager, "Tiles");
            Selection.StripManager.Strip.AddComponent<Rigidbody2D>();
            Selection.StripManager.LeftSpring = Child(manager, "LeftSpring").AddComponent<SpringJoint2D>();
            Selection.StripManager.LeftSpring.transform.localPosition = new Vector3(1, 0);
            Selection.StripManager.RightSpring = Child(manager, "RightSpring").AddComponent<SpringJoint2D>();
            Selection.StripManager.RightSpring.transform.localPosition = new Vector3(-1, 0);
            Selection.AutoCorrectingPoint = Selection.StripManager.AutoCorrectingPoint = Child(manager, "Centre").transform;
            Selection.ResetButtonObject = Button<UIButtonSimple>(scaler, "Reset", "reset").gameObject;
            Selection.ResetPopUpPrefab = _resetPopUpPrefab;
            Selection.PuzzleAssemblyPage = Assembly;
            Selection.BuyFullPage = BuyFull;
            Selection.GameMenu = GameMenu;

            var tile = EngineHost.CreatePrefab("Theme");
            tile.AddComponent<BoxCollider>();
            tile.AddComponent<NamedByPlace>().Prefix = "Theme";
            var theme = tile.AddComponent<RewardThemeItemController>();
            theme.ButtonSimple = tile.AddComponent<UIButtonSimple>();
            theme.MainBackground = Child(tile, "Thumb").AddComponent<UITexture>();
            theme.MainBackground.width = theme.MainBackground.height = 1200;
            theme.FakeBackground = Child(tile, "Pop").AddComponent<UITexture>();
            theme.FakeBackground.gameObject.SetActive(false);
            theme.LockedObject = Sprite(tile, "Lock", "lock").gameObject;
            tile.AddComponent<StripItem>().Widget = theme.MainBackground;
            Selection.StripItemPrefab = tile;
            Selection.TapHandHintPrefab = EngineHost.CreatePrefab("TapHint");
            TapHand(Selection.TapHandHintPrefab);
            InUiUnits(Selection);
        }

        private void BuildGallery()
        {
            Gallery = Page<RewardsGalleryPage>("RewardsGallery");
            Gallery.Background = Child(Gallery.gameObject, "Background");
            Gallery.GrayScaleMaterial = new Material { name = "GrayScale" };
            var names = new[] { "Worm", "Bug", "Butterfly", "Bee", "Grasshoper", "DragonFly", "Ant", "Mosquito" };
            Gallery.RewardsItems = new GalleryRewardItem[names.Length];
            for (var i = 0; i < names.Length; i++)
            {
                var item = Child(Gallery.Background, names[i]);
                item.AddComponent<BoxCollider>();
                Gallery.RewardsItems[i] = item.AddComponent<GalleryRewardItem>();
                Gallery.RewardsItems[i].RewardName = names[i];
                Gallery.RewardsItems[i].Thumb = item.AddComponent<UITexture>();
                Gallery.RewardsItems[i].LockedObject = Sprite(item, "Lock", "lock").gameObject;
            }
            Gallery.ImagePreviewUITexture = Child(Gallery.gameObject, "Preview").AddComponent<UITexture>();
            Gallery.ImagePreviewHoverButton = Button<UIButtonSimple>(Gallery.ImagePreviewUITexture, "ClosePreview", "preview_frame");
            Gallery.ImagePreviewUITexture.gameObject.SetActive(false);
            Button<UIButtonGoBack>(Gallery, "Back", "back");
            Gallery.ResetButton = Button<UIButtonLockable>(Gallery, "Reset", "reset");
            Gallery.ResetButton.UseChildLock = true;
            Gallery.ResetPopUpPrefab = _resetPopUpPrefab.GetComponent<ResetPopUpController>();
            Gallery.BuyFullVersionPage = BuyFull;
            Gallery.MainMenuPage = Menu;
            NavigateTo(Menu, "Rewards", "rewards", Gallery);
        }

        private static GameObject ResetPopUpPrefab()
        {
            var prefab = EngineHost.CreatePrefab("ResetPopUp");
            prefab.AddComponent<UIPanel>();
            var popUp = prefab.AddComponent<ResetPopUpController>();
            popUp.HoverSprite = Sprite(prefab, "Gray", "gray");
            popUp.BackgroundTransform = Sprite(prefab, "Window", "reset_question").transform;
            popUp.ButtonYes = Button<UIButtonSimple>(popUp.BackgroundTransform, "Yes", "yes");
            popUp.ButtonNo = Button<UIButtonSimple>(popUp.BackgroundTransform, "No", "no");
            return prefab;
        }

        /// <summary>The hand of a tap hint: its animator plays the appear, tap and idle clips.</summary>
        private static TapHandHint TapHand(GameObject parent)
        {
            var hand = Child(parent, "Hand");
            hand.AddComponent<Animator>();
            return hand.AddComponent<TapHandHint>();
        }

        /// <summary>
        /// Names a copy of a prefab after its place among its siblings (Theme1, Theme2, ...), as a
        /// person tells the copies apart by where they are; the commands name what they tap.
        /// </summary>
        private class NamedByPlace : MonoBehaviour
        {
            public string Prefix;

            private void Start()
            {
                var parent = transform.parent;
                for (var i = 0; parent != null && i < parent.childCount; i++)
                    if (parent.GetChild(i) == transform)
                        name = Prefix + (i + 1);
            }
        }
    }
}
