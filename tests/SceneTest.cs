using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Torrodex;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

/// <summary>A test of the scene as the start builds it, against the server replacement on a loopback port:
/// each test starts from a new scene, new server data, new project statics and an empty data folder.</summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly int Port = FreePort();
    /// <summary>The project's static fields with their first values; a collection comes back new and empty.</summary>
    static readonly (FieldInfo field, object value)[] Statics = typeof(MainUI).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();
    static LessonsServer server;
    protected static readonly string Seed = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"));
    protected readonly string DataPath = Directory.CreateTempSubdirectory("vrlessons").FullName;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
        if (server == null)
        {
            // The server shares this process, and its slow update download holds a pool thread: room for the program's reads.
            ThreadPool.SetMinThreads(8, 8);
            server = new LessonsServer(Seed);
            server.Start(Port);
        }
        // Requests that the last test left in flight land before the data is seeded again.
        Thread.Sleep(100);
        server.Load(Seed);
        Forget();
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.version = "1.0";
        MediaPlayerCtrl.Length = 60000;
    }

    /// <summary>Empties the scene and sets the project's statics back, as a new start of the program finds them.</summary>
    protected static void Forget()
    {
        Engine.Reset();
        foreach (var (field, value) in Statics)
            field.SetValue(null, value is System.Collections.ICollection && !(value is Array) || value?.GetType().Namespace == "api" ? Activator.CreateInstance(value.GetType()) : value);
    }

    public void Dispose() { server.Start(Port); }

    protected static LessonsServer Server { get { return server; } }

    /// <summary>The message shown, or null when none is.</summary>
    protected static string Message { get { return MainUI.Instance.Message.gameObject.activeSelf ? MainUI.Instance.Message.info.text : null; } }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    protected static void Start(VRDevice.Device device = VRDevice.Device.Window, VRDevice.VR_AIO_DeviceType aio = VRDevice.VR_AIO_DeviceType.DEFAULT,
        VRDevice.VR_Mobile_DeviceType mobile = VRDevice.VR_Mobile_DeviceType.UNINSET)
    {
        Scene.Load(new VRDevice { m_Device = device, m_AIO_Type = aio, m_Mobile_Type = mobile });
        Until(() => HTTPManager.Instance.ToggleList.childCount == 3, 0);
    }

    /// <summary>Runs frames of 50 ms for that many seconds of game time.</summary>
    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) Frame();
    }

    /// <summary>Runs frames of step seconds until the condition holds (the server answers in real time), failing after 10 s.</summary>
    protected static void Until(Func<bool> done, float step = 0.05f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out\n" + Scene.Look());
            Frame(step);
        }
    }

    static void Frame(float step = 0.05f)
    {
        Engine.Frame(step);
        Thread.Sleep(2);
    }

    /// <summary>Starts on a desktop and waits for the first category's school names.</summary>
    protected static void StartOnMain()
    {
        Start();
        WaitForCards();
    }

    protected static void WaitForCards()
    {
        Until(() => Texts("CourseName").Length > 0 && Texts("CourseName").All(name => name.Length > 0 && name != "加载中···"));
    }

    /// <summary>Signs in through the account button, the keyboard and the login panel, then closes the keyboard and the profile.</summary>
    protected static void SignIn(string phone, string password)
    {
        Click("AccountsBtn");
        Click("Account");
        foreach (char c in phone) Click(c.ToString());
        Click("InputField");
        foreach (char c in password) Click(c.ToString());
        Click("LoginBtn");
        Until(() => HTTPManager.isLogin && Texts("AccoutName")[0] != "未登录");
        Click("Escape");
        Click("Close");
    }

    /// <summary>Opens the teacher page of the first category's card and waits for its videos.</summary>
    protected static void OpenTeacher(int card = 0)
    {
        Click("CourseItem(Clone)", card);
        Until(() => Scene.Find("VideoItem(Clone)") != null);
    }

    /// <summary>Asks the server replacement directly, as the program would, for what it now holds.</summary>
    protected static LitJson.JsonData Ask(string path)
    {
        var www = new WWW("http://app.vrlessons.example/index.php/" + path);
        Until(() => www.isDone);
        return LitJson.JsonMapper.ToObject(www.text);
    }

    /// <summary>What the program printed while the action ran.</summary>
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(old); }
        return printed.ToString();
    }

    protected static GameObject Find(string name, int index = 0)
    {
        GameObject target = Scene.Find(name, index);
        Assert.True(target != null, "no active " + name);
        return target;
    }

    protected static void Click(string name, int index = 0)
    {
        Scene.Click(Find(name, index));
    }

    protected static string[] Texts(string name)
    {
        return Engine.Live().Where(g => g.name == name).Select(g => g.GetComponent<Text>().text).ToArray();
    }

    protected static string Sprite(string name)
    {
        return Find(name).GetComponent<Image>().sprite.name;
    }
}
