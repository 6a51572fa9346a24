/// <summary>
/// Wraps the payload handed to a window; UIManager passes objUserData on to ShowWindow.
/// </summary>
public class ShowWindowData
{
    public object objUserData;
}
