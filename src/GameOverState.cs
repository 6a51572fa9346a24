/*
 * Plays the end-of-battle animation. When the castle side did not win, units on the DefensMilitary
 * layer loop win and all others loop idle; when it did win, every unit loops win.
 */
using UnityEngine;

public class GameOverState : StateBase<ViewUnit>
{
    public GameOverState()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        if (!ModelBattlefield.Instance.modelBattle.CastleWin)
        {
            if (unit.gameObject.layer == LayerMask.NameToLayer(Layers.DefensMilitary.ToString()))
            {
                unit.PlayAnim(UnitAnimStates.win, true);
            }
            else
            {
                unit.PlayAnim(UnitAnimStates.idle, true);
            }
        }
        else
        {
            unit.PlayAnim(UnitAnimStates.win, true);
        }
    }
}
