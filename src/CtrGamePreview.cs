/*
 * Drives the scripted preview by setting PreviewManager.targetStep from battle and input events.
 * Two pieces of state, moveCount and isFinishCheck, are re-armed by StartTalk. They make the
 * hero-death advance and the first left camera move happen once per talk. Flee, click and camera
 * events either move units or advance the step.
 */
using Core.MVC;
using UnityEngine;

public class CtrGamePreview : Controller
{
    public override void RegistEventHandle()
    {
        base.AddEventHandler(EventTypes.UnitStartTalk, StartTalk);
        base.AddEventHandler(EventTypes.MilitaryDie, UnitDieHandle);
        base.AddEventHandler(EventTypes.UnitMilitaryFlee, UnitFleeHandle);
        base.AddEventHandler(EventTypes.UnitFleeFinish, this.UnitFleeFinish);
        base.AddEventHandler(EventTypes.ClickMouse, this.ClickMouseHandle);
        base.AddEventHandler(EventTypes.CameraMoveToLeft, this.CameraMoveToLeft);
        base.AddEventHandler(EventTypes.CameraMoveToRight, this.CameraMoveToRight);
        base.AddEventHandler(EventTypes.CameraMoveToFarthest, this.CameraMoveToFarthest);
    }

    private void StartTalk(object[] paramList)
    {
        Camera.main.SendMessage("MoveToLeft");
        isFinishCheck = true;
        moveCount = 0;
    }

    private void UnitDieHandle(object[] paramList)
    {
        //英雄死亡
        int heroCount = ManagerBattlefield.Instance.GetMilitaryLifeCount("10010001");
        // Advancement happens once the live unit count equals the count for unit "10010001". For
        // example, 1 hero left and 1 unit alive gives NEXT. Disarming isFinishCheck stops further
        // deaths from advancing again until the next StartTalk.
        int curCount = ModelBattlefield.Instance.modelMilitary.UnitCount();
        if (curCount == heroCount && isFinishCheck == true)
        {
            isFinishCheck = false;
            PreviewManager.GetInstance().targetStep = PreviewManager.STEP.NEXT;
        }
    }

    private void UnitFleeHandle(object[] paramList)
    {
        // Vector3's two-argument constructor sets z to 0, so units flee toward (12.08, 1.45, 0).
        ManagerBattlefield.Instance.MilitaryFlee(new Vector3(12.08f, 1.45f));
    }

    private void UnitFleeFinish(object[] paramList)
    {
        PreviewManager.GetInstance().targetStep = PreviewManager.STEP.NEXT;

        // The window is shown only if it isn't already open, so repeated flee-finish events don't
        // stack copies.
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_PreviewEnd) == null)
        {
           UIManager.GetInstance().ShowWindow(WindowID.WindowID_PreviewEnd);
        }
    }

    private void ClickMouseHandle(object[] paramList)
    {
        // Clicks outside WAIT_INPUT are ignored.
        if (PreviewManager.GetInstance().curStep == PreviewManager.STEP.WAIT_INPUT)
        {
            PreviewManager.GetInstance().targetStep = PreviewManager.STEP.NEXT;
        }
    }

    private void CameraMoveToLeft(object[] paramList)
    {
        // The first call after StartTalk, with moveCount 0, requests MOVE_TO_LEFT and moveCount
        // becomes 1; every later call requests IDLE.
        PreviewManager.GetInstance().targetStep = moveCount > 0 ? PreviewManager.STEP.IDLE : PreviewManager.STEP.MOVE_TO_LEFT;
        ++moveCount;
    }

    private void CameraMoveToRight(object[] paramList)
    {
        PreviewManager.GetInstance().targetStep = PreviewManager.STEP.NEXT;
    }

    private void CameraMoveToFarthest(object[] paramList)
    {
        PreviewManager.GetInstance().targetStep = PreviewManager.STEP.NEXT;
    }

    private int moveCount = 0;
    private bool isFinishCheck = true;
}
