/*
 * When a module name is set in Options, BuildModule chooses the game page for that name and
 * creates a Modulario tasks manager for it with ScriptableObject.CreateInstance. It fills the
 * manager with preset tasks, gives it home and repeat-assignment button prefabs, and makes that
 * page the application's start page. The constructor calls it after BuildMenus, so this start page
 * replaces the main menu that BuildMenus set. Pairs and ModuleButton build the task lists and
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using math.Scripts.Pages;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The Modulario host's part (--module): it runs one game as a module, which starts on that
    /// game's page with a Modulario tasks manager holding the host's preset tasks and its home and
    /// repeat-assignment button prefabs.
    /// </summary>
    public partial class Scene
    {
        private void BuildModule()
        {
            // With no module option nothing changes, and the main menu stays the start page.
            if (Options.Module == null)
                return;
            MathGamesPageBase page;
            MathGameTasksManager tasks;
            // Matching ignores case, so "Addition" and "ADDITION" pick the same game.
            switch (Options.Module.ToLowerInvariant())
            {
                case "addition":
                    page = Addition;
                    tasks = ScriptableObject.CreateInstance<ModularioAdditionTaskManager>();
                    ((ModularioAdditionTaskManager)tasks).Tasks = Pairs("1 2", "3 1", "2 2", "4 3", "5 5");
                    break;
                case "subtraction":
                    page = Subtraction;
                    tasks = ScriptableObject.CreateInstance<ModularioSubstractionTaskManager>();
                    ((ModularioSubstractionTaskManager)tasks).Tasks = Pairs("3 1", "5 2", "4 4", "7 3", "9 5");
                    break;
                case "counting":
                    page = Counting;
                    var counting = ScriptableObject.CreateInstance<ModularioCountingTaskManager>();
                    counting.Range = EnumCountingRange.From5To10;
                    counting.RoundsCount = 3;
                    tasks = counting;
                    break;
                case "largest":
                // Both names share one page and one manager type and differ only in
                // FindMaxMinType.
                case "smallest":
                    page = FindMaxMin;
                    var balloons = ScriptableObject.CreateInstance<ModularioFindMaxMinTaskManager>();
                    balloons.FindMaxMinType = Options.Module.ToLowerInvariant() == "largest" ? FindMaxMinType.max : FindMaxMinType.min;
                    // Each string is one round of numbers. For "largest", "2 5 9" gives
                    // CorrectAnswer 9 and IncorrectAnswers [2, 5]; for "smallest" it gives 2 and
                    // [5, 9].
                    balloons.Tasks = new[] { "2 5 9", "7 1 4", "8 3 6", "5 10 2" }.Select(round =>
                    {
                        var numbers = round.Split(' ').Select(int.Parse).ToList();
                        var correct = balloons.FindMaxMinType == FindMaxMinType.max ? numbers.Max() : numbers.Min();
                        // Every number equal to the correct one is left out of the wrong answers,
                        // so a round that repeated its answer would have fewer wrong balloons than
                        // numbers.
                        return new BalloonsTasks { BalloonsCount = 3, CorrectAnswer = correct, IncorrectAnswers = numbers.Where(n => n != correct).ToList() };
                    }).ToList();
                    tasks = balloons;
                    break;
                default:
                    // An unknown name throws before any page is touched, and the message lists the
                    // names in Options.Modules.
                    throw new System.ArgumentException("unknown module " + Options.Module + " (" + string.Join(", ", Options.Modules) + ")");
            }
            // Only a known module reaches these lines, because the default case throws.
            tasks.HomeButtonPrefab = ModuleButton("Home", "home");
            tasks.RepeatAssignmentButtonPrefab = ModuleButton("Repeat", "repeat_assignment");
            page.MathGameTasksManager = tasks;
            App.StartPage = page;
        }

        /// <summary>Preset tasks, two operands each, e.g. "3 1".</summary>
        private static List<string[]> Pairs(params string[] tasks)
        {
            // Each task is split on single spaces, so "3 1" becomes ["3", "1"]; the operand count
            // is not checked.
            return tasks.Select(t => t.Split(' ')).ToList();
        }

        /// <summary>A button the tasks manager places on the screen; it adds the button script itself.</summary>
        private static GameObject ModuleButton(string name, string sprite)
        {
            // Holds only a sprite and a collider.
            var prefab = EngineHost.CreatePrefab(name);
            prefab.AddComponent<UISprite>().spriteName = sprite;
            prefab.AddComponent<BoxCollider>();
            return prefab;
        }
    }
}
