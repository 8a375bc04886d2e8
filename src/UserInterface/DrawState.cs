namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    /// <summary>
    /// The look of a list view item's background.
    /// </summary>
    public enum DrawState
    {
        Focused,
        HotSelected,
        SelectedNotFocused,
        Selected,
        Hot
    }
}
