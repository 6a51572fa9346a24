using Core.MVC;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CoreMvcTests
{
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
        Assert.Equal(1, controller.Calls);
    }

    private class CountingModel : Model
    {
        public void Change(int value)
        {
            Refresh(BuildingEvents.Collapse, value);
        }
    }

    private class CountingView : View
    {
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
        Assert.Equal(5, view.Last);
    }
}
