using UnityEngine;

namespace AnimationOrTween
{
/// <summary>
/// Type of animation or tween triggering method.
/// </summary>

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
	OnSelectFalse,
};

/// <summary>
/// Direction that a tween should play in.
/// </summary>

public enum Direction
{
	/// <summary>
	/// The values are signed so they can be used directly as a play direction.
	/// </summary>
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
};

/// <summary>
/// Whether the target game object should be disabled after playing.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Matches Direction: disables after playing in the direction with the same sign.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
};

/// <summary>
/// What to do if the target game object is disabled when asked to play.
/// </summary>

public enum EnableCondition
{
	DoNothing,
	EnableThenPlay,
};
} // namespace AnimationOrTween
