using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Modulario;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.CyneTec.Unity3D.Modulario
{
    /// <summary>
    /// The tasks of a game (an asset). Standalone it leaves the page's buttons as they are; in
    /// module mode (the Modulario subclasses) it puts a home and a repeat-assignment button on the
    /// screen and reports the finished exercise to the host app.
    /// </summary>
    public class TasksManagerBase : ScriptableObject
    {
        public GameObject HomeButtonPrefab;
        public GameObject RepeatAssignmentButtonPrefab;
        /// <summary>
        /// Distance in pixels from the screen edge to the centre of a created button.
        /// </summary>
        public float ButtonMargin = 100;

        private GameObject _homeButton;
        private GameObject _repeatAssignmentButton;
        private Action _repeatAssignmentAction;
        private bool _repeatAssignmentInteractable = true;

        /// <summary>
        /// While false, taps on the repeat-assignment button do nothing (e.g. while the assignment
        /// is being spoken).
        /// </summary>
        public bool RepeatAssignmentInteractable
        {
            set { _repeatAssignmentInteractable = value; }
        }

        public virtual void OnGameFinish()
        {
        }

        /// <summary>
        /// Standalone the page keeps its navigation buttons.
        /// </summary>
        public virtual void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
        }

        /// <summary>
        /// Standalone the page's own button, if it has one, repeats the assignment.
        /// </summary>
        public virtual void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            if (existingButton != null)
            {
                HookRepeatAssignmentButton(existingButton, action);
            }
        }

        protected void CompleteExercise()
        {
            ModularioHost.CompleteExercise(name);
        }

        /// <summary>
        /// Creates the home button once; it hands control back to the host app.
        /// </summary>
        protected void InitHomeButton(Scene scene, Position position)
        {
            if (_homeButton != null) return;
            _homeButton = CreateButton(HomeButtonPrefab, scene, position);
            GetButton(_homeButton).Click += (sender, args) => ModularioHost.Home();
        }

        protected void InitRepeatAssignmentButton(Action action, Scene scene, Position position)
        {
            HookRepeatAssignmentButton(_repeatAssignmentButton != null ? _repeatAssignmentButton : CreateButton(RepeatAssignmentButtonPrefab, scene, position), action);
        }

        private void HookRepeatAssignmentButton(GameObject button, Action action)
        {
            // The latest action wins; a button is hooked only once.
            _repeatAssignmentAction = action;
            if (_repeatAssignmentButton == button) return;
            _repeatAssignmentButton = button;
            GetButton(button).Click += (sender, args) =>
            {
                if (_repeatAssignmentInteractable) _repeatAssignmentAction();
            };
        }

        private static UIButtonSimpleBase GetButton(GameObject go)
        {
            return go.GetComponent<UIButtonSimpleBase>() ?? EntryPointBase.Current.CreateUiButtonSimple(go);
        }

        /// <summary>
        /// Places a copy of the prefab under the scene's first root object at a screen corner or
        /// side, the root's origin being the screen centre.
        /// </summary>
        private GameObject CreateButton(GameObject prefab, Scene scene, Position position)
        {
            var button = Instantiate(prefab);
            button.transform.SetParent(scene.GetRootGameObjects()[0].transform, false);
            var x = Screen.width / 2f - ButtonMargin;
            var y = Screen.height / 2f - ButtonMargin;
            switch (position)
            {
                case Position.LeftTop: button.transform.localPosition = new Vector2(-x, y); break;
                case Position.RightTop: button.transform.localPosition = new Vector2(x, y); break;
                case Position.LeftBottom: button.transform.localPosition = new Vector2(-x, -y); break;
                case Position.RightBottom: button.transform.localPosition = new Vector2(x, -y); break;
                case Position.LeftMiddle: button.transform.localPosition = new Vector2(-x, 0); break;
                case Position.RightMiddle: button.transform.localPosition = new Vector2(x, 0); break;
            }
            return button;
        }
    }
}
