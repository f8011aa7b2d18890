namespace AnimationOrTween
{
    #region _ Direction

    public enum Direction
    {
        /// <summary>
        /// Numeric values act as signs: -1 plays in reverse and 1 plays forward.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    };

    #endregion _ Direction

    #region _ EnableCondition

    public enum EnableCondition
    {
        DoNothing = 0,		// Do not touch the active state of the object
        EnableThenPlay,		// Enable the object then play the animation
    };


    #endregion _ EnableCondition


    #region _ DisableCondition

    public enum DisableCondition
    {
        /// <summary>
        /// The -1 and 1 values line up with Direction.Reverse and Direction.Forward, so a direction
        /// can be compared against a disable condition.
        /// </summary>
        DisableAfterReverse = -1,	// Disable the object after it finishes playing in reverse
        DoNotDisable,				// Don't mess with the enabled state of the object
        DisableAfterForward,		// Disable after playing in a forward direction
    };

    #endregion _ DisableCondition

    #region _ Trigger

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

    #endregion _ Trigger
}
