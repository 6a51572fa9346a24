/*
 * Building view that holds a bomb block for subclasses to set up.
 */
using Core.MVC;

public class ViewBombDefense : ViewBuilding
{
    public ViewBombBlock bomb;
}
