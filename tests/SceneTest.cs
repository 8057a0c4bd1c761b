using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Torrodex;
using UnityEngine;
using Xunit;

/// <summary>A test of the scene as the start builds it, against the server replacement on a loopback port:
/// each test starts from a new scene, new server data, new project statics and an empty data folder.</summary>
public abstract class SceneTest : IDisposable
{
    static readonly int Port = FreePort();
    /// <summary>The project's static fields with their first values; a collection comes back new and empty.</summary>
    static readonly (FieldInfo field, object value)[] Statics = typeof(MainUI).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();
    static LessonsServer server;
    protected readonly string DataPath = Directory.CreateTempSubdirectory("vrlessons").FullName;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
        server = new LessonsServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        server.Start(Port);
        Engine.Reset();
        foreach (var (field, value) in Statics)
            field.SetValue(null, value is System.Collections.ICollection && !(value is Array) || value?.GetType().Namespace == "api" ? Activator.CreateInstance(value.GetType()) : value);
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.version = "1.0";
        MediaPlayerCtrl.Length = 60000;
    }

    public void Dispose() { server.Stop(); }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    protected static void Start(VRDevice.Device device = VRDevice.Device.Window)
    {
        Scene.Load(new VRDevice { m_Device = device });
    }

    /// <summary>Runs frames of 50 ms for that many seconds of game time.</summary>
    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) Frame();
    }

    /// <summary>Runs frames until the condition holds (the server answers in real time), failing after 10 s.</summary>
    protected static void Until(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Frame();
        }
    }

    static void Frame()
    {
        Engine.Frame(0.05f);
        Thread.Sleep(2);
    }

    protected static void Click(string name, int index = 0)
    {
        GameObject target = Scene.Find(name, index);
        Assert.True(target != null, "no active " + name);
        Scene.Click(target);
    }

    protected static string[] Texts(string name)
    {
        return Engine.Live().Where(g => g.name == name).Select(g => g.GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }
}
