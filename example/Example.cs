// The host's part: builds the scenes' root objects, starts the server stand-in unless one answers,
// steps frames in real time, prints the shown labels when they change and runs typed commands:
// an object path to click, "back", "page <uniwebview url>", "quit".
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Example
{
    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Engine.RegisterScene("AccountSelect", AccountSelect);
        Engine.RegisterScene("Lobby", () => Object.Instantiate(Resources.Load("Lobby")));

        // Stays null when a server already answers, so the Stop at the end is skipped.
        GameServer.Server server = null;
        // Any exception from the probe, such as a refused connection, counts as no server; an
        // error status still counts as an answer, since GetAsync does not throw on status codes.
        try { new HttpClient().GetAsync(ServerDefine.GameServerHost).Wait(); }
        catch (Exception)
        {
            server = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "data"), ServerDefine.GameServerHost);
            server.Start();
        }

        // A device that signed in before.
        PlayerPrefs.SetString("uid", "10001");
        Application.LoadLevel("AccountSelect");

        var lines = new BlockingCollection<string>();
        // A reader thread feeds console lines into the queue so the frame loop never blocks on
        // input; as a background thread, its blocked ReadLine does not keep the process alive
        // after Main returns.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            // When input ends, such as at the end of a piped file, a queued "quit" stops the loop.
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        string shown = null;
        while (Engine.QuitCount == 0)
        {
            Engine.Step();
            var screen = Shown();
            // The assignment inside the expression updates shown, so each snapshot prints only
            // once and again only after it changes.
            if (screen != shown) Console.WriteLine("----\n" + (shown = screen));
            // At most one command runs per frame, so a burst of lines is handled one per step.
            if (lines.TryTake(out var command) && !Run(command.Trim())) break;
            Thread.Sleep(15);
        }
        // Tells the app quitting by itself apart from a typed "quit", which leaves QuitCount at 0.
        if (Engine.QuitCount > 0) Console.WriteLine("Application.Quit");
        server?.Stop();
    }

    public static void AccountSelect()
    {
        var root = new GameObject("AccountSelect");
        // Kept inactive while components are added and fields assigned, so UIAccountSelect's Awake
        // and OnEnable run only once the labels and buttons are in place.
        root.SetActive(false);
        var screen = root.AddComponent<UIAccountSelect>();
        screen.StartPoint = Label(root, "StarPoint");
        screen.uCoinPoint = Label(root, "UCoin");
        screen.photoButton = Child(root, "PhotoButton");
        Button(root, "ParentCenterButton", "家长中心", "EnterParentCenter");
        Button(root, "RechargeButton", "充值", "EnterRecharge");
        // With a null parent these buttons become root objects with their own UIPanel, yet their
        // messages still go to the AccountSelect root.
        Button(null, "RegisterButton", "注册", "EnterRegister").AddComponent<UIRegisterButton>();
        Button(null, "AddChildButton", "添加孩子", "EnterAddChild").AddComponent<UIAddChildButton>();
        root.SetActive(true);

        GameObject Button(GameObject parent, string name, string text, string function)
        {
            var button = parent == null ? new GameObject(name) : Child(parent, name);
            if (parent == null) button.AddComponent<UIPanel>();
            Label(button, "Label").text = text;
            var message = button.AddComponent<UIButtonMessage>();
            message.target = root;
            message.functionName = function;
            return button;
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    static bool Run(string command)
    {
        // Looked up before the command is checked; the last web view found is taken as the open
        // page.
        var page = Object.FindObjectsOfType<UniWebView>().LastOrDefault();
        if (command == "quit") return false;
        if (command == "back")
        {
            // The device's back key goes to an open web view first.
            if (page != null) page.CloseByHost();
            else Input.PressKey(KeyCode.Escape);
        }
        else if (command.StartsWith("page ") && page != null) page.ActAsPage(command.Substring(5));
        else
        {
            // A "page ..." command with no open web view also lands here and prints "no object".
            // Paths are matched with the same PathOf that Shown prints, so a printed path can be
            // typed back to click it.
            var target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => PathOf(t) == command);
            if (target != null) target.gameObject.SendMessage("OnClick");
            else Console.WriteLine("no object " + command);
        }
        // Only "quit" returns false; every other command keeps the loop running.
        return true;
    }

    /// <summary>The scene, the orientation, open pages, then each shown label and clickable object by path.</summary>
    static string Shown()
    {
        var text = new StringBuilder("scene " + Application.loadedLevelName + ", " + Screen.orientation + "\n");
        foreach (var page in Object.FindObjectsOfType<UniWebView>()) text.Append("page " + page.url + "\n");
        foreach (var t in Object.FindObjectsOfType<Transform>())
        {
            if (Hidden(t)) continue;
            var label = t.GetComponent<UILabel>();
            if (label != null) text.Append(PathOf(t) + " = " + label.text + "\n");
            // An object with both a label and a click handler appears twice, once with " = text"
            // and once with " [click]".
            if (t.GetComponent<UIButtonMessage>() != null || t.GetComponent<UIEventListener>() != null) text.Append(PathOf(t) + " [click]\n");
        }
        return text.ToString();
    }

    static bool Hidden(Transform t)
    {
        // Hidden when this object or any ancestor has a UIPanel with alpha exactly 0; the walk
        // ends at the root's null parent and returns false there.
        return t != null && ((t.GetComponent<UIPanel>() != null && t.GetComponent<UIPanel>().alpha == 0) || Hidden(t.parent));
    }

    /// <summary>Names from the root; a name shared by siblings gets its index, e.g. Child(Clone)[1].</summary>
    static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        // The index counts only siblings with the same name: for children A, B, A the second A
        // gets "[1]" and B gets none.
        var same = t.parent.Cast<Transform>().Where(c => c.name == t.name).ToList();
        return PathOf(t.parent) + "/" + t.name + (same.Count > 1 ? "[" + same.IndexOf(t) + "]" : "");
    }
}
