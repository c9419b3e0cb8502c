/*
 * Opens the keypad lock through a small UIFlowChildLock subclass and presses keys by sending
 * OnClick to the lock's named children. It checks digit entry, sprite swaps, the wrong-code count
 * that brings up an arithmetic question, and the callback named at opening. It also checks that
 * closing lets a new lock open and that ChildLock's Enable and Disable reach the Android plugin.
 */
using UnityEngine;
using Xunit;

public class ChildLockTests : GameTest
{
    class Flow : UIFlowChildLock
    {
        public int Unlocked;
        public void Open(string fn) => GenUILock(fn);
        void OnUnlock() => Unlocked++;
    }

    static ChildLockControl Lock => Object.FindObjectOfType<ChildLockControl>();
    static GameObject Key(string name) => Lock.transform.Find(name).gameObject;
    static void Type(string keys)
    {
        // C maps to the clear key, K to confirm and each digit to Button_ followed by that digit.
        foreach (var c in keys) Key(c == 'C' ? "ButtonClean" : c == 'K' ? "ButtonConfirm" : "Button_" + c).SendMessage("OnClick");
    }
    static UILabel Label(string name) => Key(name).GetComponent<UILabel>();

    static Flow Open()
    {
        var flow = new GameObject("flow").AddComponent<Flow>();
        flow.Open("OnUnlock");
        return flow;
    }

    [Fact]
    public void OpensOnceTypesFourDigitsAndParentPasswordSendsFn()
    {
        var flow = Open();
        flow.Open("Other");
        Frames(1);
        // Opening again while a lock is up creates no second lock.
        Assert.Single(Object.FindObjectsOfType<ChildLockControl>());

        Type("98765C");
        // Only four digits are kept and C removes the last one: "98765" leaves 9876, and C gives
        // 987.
        Assert.Equal("987", Label("AnsInput").text);
        var key = Key("Button_3");
        key.SendMessage("OnPress", true);
        Assert.Equal("No_button_hit", key.GetComponent<UISprite>().spriteName);
        key.SendMessage("OnPress", false);
        Assert.Equal("No_button_ori", key.GetComponent<UISprite>().spriteName);

        Type("CCC1111K");
        Frames(1);
        Assert.Null(Lock);
        Assert.Equal(1, flow.Unlocked);
    }

    [Fact]
    public void ThirdWrongCodeAsksQuestionWhoseAnswerOpens()
    {
        PlayerPrefs.SetString("ParentPass", "2468");
        var flow = Open();
        Frames(1);
        Type("1111K");
        Assert.Contains("输入错误！\n请重新输入", Texts());
        Assert.Equal("", Label("AnsInput").text);
        // Two more wrong codes make three, which switches the input from password to the question.
        Type("0K0K");
        Assert.Equal(0, flow.Unlocked);

        var q = Label("QuesIntent").text;
        Assert.Contains(q, Texts());
        Assert.False(Label("AnsInput").password);
        // The question's first five characters are parsed: digit a, ＋ or minus, digit b, × or ÷,
        // digit c. For example, 7＋2×3 gives v = 6 and an answer of 13.
        int b = q[2] - '0', c = q[4] - '0', v = q[3] == '×' ? b * c : b / c;
        int answer = q[1] == '＋' ? q[0] - '0' + v : q[0] - '0' - v;
        Type((answer + 1) + "K");
        Assert.Contains("答案错误！", Texts());
        Type("CC" + answer + "K");
        Frames(1);
        Assert.Null(Lock);
        Assert.Equal(1, flow.Unlocked);
    }

    [Fact]
    public void CloseLetsTheFlowOpenANewOne()
    {
        var flow = Open();
        Frames(1);
        flow.Close();
        Frames(1);
        Assert.Null(Lock);
        flow.Open("OnUnlock");
        Frames(1);
        Assert.NotNull(Lock);
    }

    [Fact]
    public void EnableAndDisableReachThePlugin()
    {
        ChildLock.Enable();
        ChildLock.Disable();
        Assert.EndsWith(".ChildLock.Setup.Enable()", AndroidJavaClass.Calls[0]);
        Assert.EndsWith(".ChildLock.Setup.Disable()", AndroidJavaClass.Calls[1]);
    }
}
