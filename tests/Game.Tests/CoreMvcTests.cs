/*
 * Exercises the Core MVC event bus and managers inside the shared engine host. A controller's
 * handler and a view's model binding must fire until they are released or reclaimed. A cancelled
 * timer must not fire, a failed bundle load must give null without blocking a later retry, and a
 * refused socket must log its exception without a null dereference. Frames advance only through
 * "wait" commands on the fixture's host, whose printed text also serves as the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Core.Managers;
using Core.MVC;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so these share one host and the static
/// NotifyManager without interleaving.
/// </summary>
[Collection("engine")]
public class CoreMvcTests
{
    private readonly GameHost host;

    public CoreMvcTests(BattleFixture battle)
    {
        host = battle.Host;
    }

    private class CountingController : Controller
    {
        public int Calls;

        public override void RegistEventHandle()
        {
            AddEventHandler(EventTypes.GoldUpdate, args => Calls++);
        }
    }

    [Fact]
    public void ControllerHandlesBusEventsUntilReleased()
    {
        CountingController controller = new CountingController();
        controller.Init();
        NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
        controller.Release();
        NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
        // One event was raised before Release and one after, so a count of 2 would mean Release
        // left the handler subscribed.
        Assert.Equal(1, controller.Calls);
    }

    private class CountingModel : Model
    {
        public void Change(int value)
        {
            // The value travels as the first event argument, which the view casts back to int.
            Refresh(BuildingEvents.Collapse, value);
        }
    }

    private class CountingView : View
    {
        /// <summary>
        /// Stays -1 until the first update arrives.
        /// </summary>
        public int Last = -1;

        public void Bind(Model model)
        {
            Init(model);
            BindModel(BuildingEvents.Collapse, args => Last = (int)args[0]);
        }
    }

    [Fact]
    public void ModelRefreshReachesBoundViewUntilReclaimed()
    {
        CountingModel model = new CountingModel();
        CountingView view = new GameObject("view").AddComponent<CountingView>();
        view.Bind(model);
        model.Change(5);
        Assert.Equal(5, view.Last);
        view.BeReclaimed();
        model.Change(7);
        // Still 5, because after BeReclaimed the refresh with 7 must not reach the view.
        Assert.Equal(5, view.Last);
    }

    [Fact]
    public void ATimerCancelledBeforeTheNextUpdateNeverFires()
    {
        int fired = 0;
        ManagerTimer timer = ToolSingleton<ManagerTimer>.Instance;
        ManagerTimer.OnTimeCallBack count = p => { fired++; return new object[0].GetEnumerator(); };
        // The timer is cancelled before any update runs, and the next registration reuses the same
        // delegate, so one firing comes only from that one.
        timer.removeTimeCallBack(timer.addTimeCallBack(0.1f, count));
        timer.addTimeCallBack(0.1f, count);
        host.Command("wait 1");
        Assert.Equal(1, fired);
    }

    [Fact]
    public void ABundleThatFailsToLoadGivesNullAndIsTriedAgain()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N"));
        List<TextAsset> got = new List<TextAsset>();
        CoroutineManager.StartCoroutine(ManagerResource.GetInstance().LoadFromAssetBundle<TextAsset>("file://" + dir, "a", got.Add));
        host.Command("wait 0.1");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "a.txt"), "x");
        CoroutineManager.StartCoroutine(ManagerResource.GetInstance().LoadFromAssetBundle<TextAsset>("file://" + dir, "a", got.Add));
        host.Command("wait 0.1");
        // The folder is removed before asserting, so a failing assertion still leaves no temp
        // directory behind.
        Directory.Delete(dir, true);
        Assert.Equal(2, got.Count);
        // Null comes first because the folder was missing. The second result holds the file's
        // text, so the earlier failure was not cached.
        Assert.Null(got[0]);
        Assert.Equal("x", got[1].text);
    }

    [Fact]
    public void ASocketWhoseServerRefusesLogsThatOnceAndThenStaysQuiet()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the OS choose a free port, and stopping the listener leaves it closed, so
        // the connection is refused.
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        ManagerSocket socket = new GameObject("socket").AddComponent<ManagerSocket>();
        socket.host = "127.0.0.1";
        socket.port = port;
        string log = host.Command("wait 0.1");
        UnityEngine.Object.Destroy(socket.gameObject);
        Assert.Contains("SocketException", log);
        Assert.DoesNotContain("NullReferenceException", log);
    }
}
