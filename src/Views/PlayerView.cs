namespace MTD.Views
{
    /// <summary>
    /// The player on the map, under the popover that PopoverManager places over it.
    /// </summary>
    public class PlayerView : BaseUIView
    {
    }
}
