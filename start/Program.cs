// The start: the host's part of running the app. It loads the scene for the
// device named on the command line, runs frames in real time and feeds the headset's input from
// typed commands, one a line (see the README). At the end of its input it quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Torrodex;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        var device = new VRDevice { m_Mobile_Type = VRDevice.VR_Mobile_DeviceType.UNINSET };
        Application.persistentDataPath = Path.GetFullPath("run-data");
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg == "--android") Application.platform = RuntimePlatform.Android;
            else if (arg == "--version") Application.version = args[++i];
            else if (arg == "--data") Application.persistentDataPath = args[++i];
            else if (arg == "--length") MediaPlayerCtrl.Length = int.Parse(args[++i]);
            else if (Enum.TryParse(arg, out VRDevice.Device kind)) device.m_Device = kind;
            else if (Enum.TryParse(arg, out VRDevice.VR_AIO_DeviceType aio) && device.m_Device == VRDevice.Device.VR_AIO) device.m_AIO_Type = aio;
            else if (Enum.TryParse(arg, out VRDevice.VR_Mobile_DeviceType mobile)) device.m_Mobile_Type = mobile;
            else { Console.Error.WriteLine("unknown argument: " + arg); return 2; }
        }
        Directory.CreateDirectory(Application.persistentDataPath);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scene.Load(device);
        Console.WriteLine("started: " + device.m_Device + " " + (device.m_Device == VRDevice.Device.VR_AIO ? device.m_AIO_Type.ToString() : device.m_Mobile_Type.ToString()));
        var clock = Stopwatch.StartNew();
        double last = 0, busyUntil = 0;
        while (!Engine.HasQuit)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            if (now >= busyUntil)
            {
                if (lines.TryTake(out string line)) busyUntil = now + Run(line.Trim());
                else if (lines.IsCompleted) Application.Quit();
            }
            Thread.Sleep(15);
        }
        Console.WriteLine("quit");
        return 0;
    }

    /// <summary>Runs one command; returns how many seconds to let pass before the next.</summary>
    static double Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return 0;
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "over": Scene.Over(Target(rest)); break;
                case "out": Scene.Out(Target(rest)); break;
                case "click": Scene.Click(Target(rest)); break;
                case "inspect": Console.Write(Inspect(Target(rest))); break;
                case "look": Console.Write(Scene.Look()); break;
                case "escape": Input.Press(KeyCode.Escape); break;
                case "turn":
                    Transform head = UnityEngine.Object.FindObjectOfType<ResetCtrl>().head ?? VRCtrl.Instance.MainCamera;
                    Vector3 angles = head.localEulerAngles;
                    angles.y += float.Parse(rest);
                    head.localEulerAngles = angles;
                    break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "message": VRCtrl.Instance.ReceiveMessage(rest); break;
                case "volup": CCMessageBridge.Instance.PressVolumeUp(); break;
                case "voldown": CCMessageBridge.Instance.PressVolumeDown(); break;
                case "wait": return double.Parse(rest);
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("commands: over|out|click|inspect NAME [INDEX], look, escape, turn DEGREES, pause, resume, message TEXT, volup, voldown, wait SECONDS, quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        return 0;
    }

    /// <summary>"NAME" or "NAME INDEX": the index-th active object of that name.</summary>
    static GameObject Target(string text)
    {
        string[] words = text.Split(' ');
        bool indexed = words.Length > 1 && int.TryParse(words[words.Length - 1], out _);
        string name = indexed ? string.Join(" ", words.Take(words.Length - 1)) : text;
        GameObject target = Scene.Find(name, indexed ? int.Parse(words[words.Length - 1]) : 0);
        if (target == null) throw new ArgumentException("no active object named " + text);
        return target;
    }

    static string Inspect(GameObject g)
    {
        RectTransform rect = (RectTransform)g.transform;
        string text = Scene.Path(g) + ": scale " + rect.localScale + ", position " + rect.anchoredPosition + ", angles " + rect.localEulerAngles + "\n";
        foreach (Component c in g.transform.Cast<Transform>().Select(t => t.gameObject).Prepend(g).SelectMany(o => new Component[] {
            o.GetComponent<Graphic>(), o.GetComponent<Slider>(), o.GetComponent<InputField>(), o.GetComponent<MediaPlayerCtrl>(), o.GetComponent<GridLayoutGroup>() }))
        {
            if (c == null) continue;
            string what = c is Text t ? "\"" + t.text + "\"" : c is Image i ? "[" + (i.sprite != null ? i.sprite.name : "") + "]" + (i.enabled ? "" : " disabled")
                : c is Slider s ? "value " + s.value : c is InputField f ? "\"" + f.text + "\"" : c is GridLayoutGroup grid ? grid.constraint + " " + grid.constraintCount
                : c is MediaPlayerCtrl m ? m.GetCurrentState() + " " + m.GetSeekPosition() + "/" + m.GetDuration() + " ms, volume " + m.Volume + ", " + m.Url : "";
            string colour = c is Graphic graphic ? " colour " + graphic.color : "";
            text += "  " + c.name + " " + c.GetType().Name + " " + what + colour + (c.gameObject.activeSelf ? "" : " (inactive)") + "\n";
        }
        return text;
    }
}
