/*
 * Checks how the loader pool reacts to the network state. An offline start shows a retry box and
 * holds the queue until a retry finds the network. A carrier network shows a toast that slides in
 * and goes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    [Fact]
    public void StartedOfflineThePoolShowsRetryAndHoldsTheQueueUntilARetryFindsTheNetwork()
    {
        // Loading offline shows content 400003. A retry while still offline must leave exactly one
        // box and send nothing. A retry once online must let the queued load finish and close the
        // box.
        Application.internetReachability = NetworkReachability.NotReachable;
        string reply = null;
        var loader = WwwTextLoader.Create();
        loader.Setup.BaseUrl = ServerDefine.QueryMoneyUrl;
        loader.OnLoadedFinish += r => reply = r;
        loader.Load();
        Frames(3);
        Assert.Contains(Daemon<CommonData>.Instance.UIContent(400003), Texts());

        Click(Daemon<CommonData>.Instance.UIContent(400004));
        Frames(3);
        Assert.Single(Texts(), t => t == Daemon<CommonData>.Instance.UIContent(400003));
        Assert.Empty(Requests("member/QueryMoney"));

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Click(Daemon<CommonData>.Instance.UIContent(400004));
        Until(() => reply != null);
        Assert.DoesNotContain(Daemon<CommonData>.Instance.UIContent(400003), Texts());
    }

    [Fact]
    public void OnACarrierNetworkAToastSlidesUpOverFiveSecondsAndGoes()
    {
        // Creating a loader on a carrier network must show a toast with content 400005. Its tween
        // moves from y -200 to y 0 over 5 seconds. At time scale 20 the toast is caught mid-slide
        // and then destroyed.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        WwwTextLoader.Create();
        Frames(1);
        var toast = Object.FindObjectOfType<UIWwwLoaderToast>();
        Assert.Equal(Daemon<CommonData>.Instance.UIContent(400005), toast.Message);
        var tween = toast.GetComponent<TweenPosition>();
        Assert.Equal((new Vector3(0, -200, -300), new Vector3(0, 0, -300), 5f), (tween.from, tween.to, tween.duration));

        Time.timeScale = 20;
        Until(() => toast.transform.localPosition.y > -200 && toast.transform.localPosition.y < 0);
        Until(() => !toast);
        Assert.Equal(0f, toast.transform.localPosition.y);
    }
}
