/// <summary>
/// A view that is part of a window.
/// </summary>
public class UIView : Core.MVC.View
{
}
