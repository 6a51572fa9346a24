/*
 * Drives the building's state machine each frame while its defense core model exists and is alive.
 * It passes both scaled frame time and real time since the last update.
 */
using Core.MVC;

public class ViewDefense : ViewBuilding
{
    public ViewCoreDefense attack;
    float lastUpdate;

    void Update()
    {
        // With no core model, or a core that is not alive, the frame is skipped and lastUpdate is
        // not advanced.
        if (attack.MyModel == null || !(attack.MyModel as ModelCoreDefense).IAlive)
        {
            return;
        }
        float timeDelta = UnityEngine.Time.deltaTime;

        float realTime = UnityEngine.Time.realtimeSinceStartup;
        // lastUpdate starts at 0, so the first realDelta equals the full realtimeSinceStartup.
        float realDelta = realTime - lastUpdate;
        lastUpdate = realTime;

        if (attach_StateMachine != null)
        {
            attach_StateMachine.UpdateState(timeDelta, realDelta);
        }
    }
}
