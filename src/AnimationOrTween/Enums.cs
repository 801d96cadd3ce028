namespace AnimationOrTween
{
public enum EnableCondition
{
	DoNothing,
	EnableThenPlay,
}

public enum DisableCondition
{
	/// <summary>
	/// The values line up with Direction: -1 goes with Reverse, 1 goes with Forward.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable,
	DisableAfterForward,
}

/// <summary>
/// Play a forward or reverse tween.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Toggle sits at 0, between the two signed directions -1 and 1.
	/// </summary>
	Reverse = -1,
	Toggle,
	Forward,
}

/// <summary>
/// Which event should trigger the tween.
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
}
}
