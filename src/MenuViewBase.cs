/// <summary>
/// A page of the menu's scroll view (MenuView asks the centred page for it).
/// </summary>
public class MenuViewBase : ViewBase
{
}
