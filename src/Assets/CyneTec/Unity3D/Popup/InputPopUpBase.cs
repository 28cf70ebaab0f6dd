/*
 * Text popup that adds an input field, whose text and placeholder subclasses supply, and an option
 * to block the OK button on empty input.
 */
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class InputPopUpBase : TextPopUpBase
    {
        public abstract string InputText { get; }

        public bool BlockOkButtonIfEmpty;

        public abstract void SetPlaceholder(string text);

        protected override void Awake()
        {
            // A static setting: it hides the native text field above the on-screen keyboard for
            // every keyboard opened afterwards.
            TouchScreenKeyboard.hideInput = true;
            EnableDisableAnimationTick += OnTick;
            base.Awake();
        }
    }
}
