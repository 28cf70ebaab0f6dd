/*
 * Builds the addition, subtraction and counting game pages on one shared skeleton and puts a
 * button for each on the game menu. FindSolutionPage makes the common parts of a page: a task
 * manager of the given type, the activity index, an Items parent, a formula label, three answers,
 * and the back and settings buttons. BuildFindSolution then adds each game's own items and
 * settings panel. Fruit makes the hanging apple and pear prefabs of the addition page.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using math.Scripts.Pages;
using math.Scripts.Pages.FindSolution;
using math.Scripts.TasksManagers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The "find the solution" games: addition (apples and pears on two trees), subtraction
    /// (bitten apples) and counting (flowers), each with its formula, three answers, its items and
    /// a settings panel, and their buttons on the game menu.
    /// </summary>
    public partial class Scene
    {
        public AdditionPage Addition;
        public SubstractionPage Subtraction;
        public CountingPage Counting;

        private void BuildFindSolution()
        {
            Addition = FindSolutionPage<AdditionPage, AdditionTaskManager>("Addition", 0);
            Addition.miniAppleGO = Fruit("Apple", "apple");
            Addition.miniPearGO = Fruit("Pear", "pear");
            // Each tree is a button with an event listener; the fruit prefabs from Fruit stay
            // kinematic, hanging, until a tree is tapped.
            Addition.ApplesTreeEvents = Button<UIEventListener>(Addition, "AppleTree", "apple_tree");
            Addition.PearsTreeEvents = Button<UIEventListener>(Addition, "PearTree", "pear_tree");
            // The settings types are named in full because their namespace has no using directive
            // in this file.
            Addition.AdditionSettings = SettingsBar<math.Scripts.Pages.Settings.AdditionSettings>(Addition);

            Subtraction = FindSolutionPage<SubstractionPage, SubstractionTaskManager>("Subtraction", 4);
            Subtraction.Background = Child(Subtraction.gameObject, "Background").AddComponent<UITexture>();
            Subtraction.ApplePrefab = EngineHost.CreatePrefab("Apple");
            Subtraction.ApplePrefab.AddComponent<UISprite>().spriteName = "Apple";
            Subtraction.SubtractionSettings = SettingsBar<math.Scripts.Pages.Settings.SubtractionSettings>(Subtraction);

            Counting = FindSolutionPage<CountingPage, CountingTaskManager>("Counting", 3);
            Counting.FlowerPrefab = EngineHost.CreatePrefab("Flower");
            // The collider makes each flower tappable, and NamedByPlace names the copies Flower1,
            // Flower2 and so on by their place.
            Counting.FlowerPrefab.AddComponent<BoxCollider>();
            Counting.FlowerPrefab.AddComponent<NamedByPlace>().Prefix = "Flower";
            Counting.FlowerPrefab.AddComponent<FlowerController>().FlowerSprite = Counting.FlowerPrefab.AddComponent<UISprite>();
            Counting.CountingSettings = SettingsBar<math.Scripts.Pages.Settings.CountingSettings>(Counting);

            NavigateTo(GameMenu, "Addition", "addition", Addition);
            NavigateTo(GameMenu, "Subtraction", "subtraction", Subtraction);
            NavigateTo(GameMenu, "Counting", "counting", Counting);
        }

        /// <summary>
        /// A game page with its tasks (an asset), formula, three answers, items, and back and
        /// settings buttons (the settings one child-locked).
        /// </summary>
        private TPage FindSolutionPage<TPage, TTasks>(string name, int activityIndex)
            where TPage : FindSolutionBase where TTasks : MathGameTasksManager
        {
            var page = Page<TPage>(name);
            // Each page gets a fresh instance of its task manager type, created in memory rather
            // than loaded from an asset file.
            page.MathGameTasksManager = ScriptableObject.CreateInstance<TTasks>();
            page.ActivityIndex = activityIndex;
            page.ItemsParent = Child(page.gameObject, "Items").transform;
            page.FormulaSet = Child(page.gameObject, "Formula").AddComponent<FormulaSet>();
            page.FormulaSet.Label = page.FormulaSet.gameObject.AddComponent<UILabel>();
            var answers = Child(page.gameObject, "Answers");
            page.AnswerSet = answers.AddComponent<AnswerSet>();
            // Range(1, 3) yields 1, 2 and 3, so the answers are children Answer1 to Answer3. Each
            // has a collider, which makes it tappable, and its label on the same object, so the
            // player can also tap an answer by the text it shows.
            page.AnswerSet.Answers = Enumerable.Range(1, 3).Select(i =>
            {
                var answer = Child(answers, "Answer" + i);
                answer.AddComponent<BoxCollider>();
                var controller = answer.AddComponent<AnswerController>();
                controller.Text = answer.AddComponent<UILabel>();
                controller.Transform = answer.transform;
                return controller;
            }).ToArray();
            // The back button is kept only in NavigationButtons, next to the settings button.
            var back = Button<UIButtonGoBack>(page, "Back", "back");
            page.ButtonSettings = Button<UIButtonLockable>(page, "Settings", "settings");
            page.ButtonSettings.UseChildLock = true;
            page.NavigationButtons = new[] { back.gameObject, page.ButtonSettings.gameObject };
            return page;
        }

        /// <summary>A fruit that hangs on its tree until the tree is tapped (then it is no longer kinematic).</summary>
        private static GameObject Fruit(string name, string sprite)
        {
            var prefab = EngineHost.CreatePrefab(name);
            prefab.AddComponent<UISprite>().spriteName = sprite;
            // Being kinematic, the fruit stays where it is placed instead of falling under
            // gravity.
            prefab.AddComponent<Rigidbody2D>().isKinematic = true;
            return prefab;
        }
    }
}
