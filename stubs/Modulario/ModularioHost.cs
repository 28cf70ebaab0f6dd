// Stands in for the Modulario host app, the program a game module runs in: the module reports
// its finished exercise to it and hands control back to it with the home button. This stand-in
// only logs what it receives.
using UnityEngine;

namespace Modulario
{
    public static class ModularioHost
    {
        public static void CompleteExercise(string exercise)
        {
            Debug.Log("Modulario: CompleteExercise " + exercise);
        }

        public static void Home()
        {
            Debug.Log("Modulario: Home");
        }
    }
}
