/*
 * Enums for button transitions: when to disable or enable the target, which way to play, and which
 * input event starts it; the reverse-direction members share the value -1.
 */
using UnityEngine;

namespace NGUI.Scripts.Internal {
	public enum DisableCondition { 
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	};

	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	};

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	};

	// What will trigger the event
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	};
}
