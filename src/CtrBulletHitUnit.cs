/*
 * Registers no event handlers, so this controller reacts to nothing.
 */
using Core.MVC;

public class CtrBulletHitUnit : Controller
{
	public override void RegistEventHandle()
    {
    }
}
