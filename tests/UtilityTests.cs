/*
 * Exercises the parts that need no scene: the event bus, the string, time and key helpers, the
 * queue and stack, the memory pool, and the transform and singleton helpers. The event bus keeps
 * static registries, and Captured swaps the process-wide console writer to read logged text. Each
 * test therefore starts by clearing or resetting what it uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torrodex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The event bus and the utilities: what needs no scene.</summary>
public class UtilityTests
{
    /// <summary>
    /// Command that the bus receives only as a type; it records each EventData it gets in a static
    /// list so the test can read what was delivered.
    /// </summary>
    public class CountCommand : ICommand
    {
        public static List<EventData> Seen = new List<EventData>();
        public void Execute(EventData param) { Seen.Add(param); }
    }

    /// <summary>
    /// Runs the action with Console.Out redirected to a string writer and returns what was written.
    /// The finally restores the old writer even when the action throws, so later output is not
    /// swallowed.
    /// </summary>
    static string Captured(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    [Fact]
    public void EventBusDispatchesToCommandsAndActionsAndRemovesThem()
    {
        // Clears the static registry so handlers left by another test cannot fire here.
        EventCtrl.ClearEvent();
        CountCommand.Seen.Clear();
        var got = new List<object>();
        Action<object> action = o => got.Add(((EventData)o).GetData<string>());
        EventCtrl.RegisterCommand("Cmd", typeof(CountCommand));
        EventCtrl.RegisterAction("Act", action);
        // The same delegate is registered under "Act" through both RegisterAction and
        // RegisterEvent, yet the assertion below expects a single "x", so the second registration
        // adds no extra call.
        EventCtrl.RegisterEvent("Act", action);

        EventCtrl.SentEvent("Cmd", 5);
        EventCtrl.SentEvent("Act", "x");
        Assert.Equal("Cmd", CountCommand.Seen[0].Type);
        Assert.Equal(5, CountCommand.Seen[0].GetData<int>());
        Assert.Equal(new object[] { "x" }, got);

        // Removing the only handler leaves the key registered, as Contains shows; only
        // RemoveAllEventOnKey drops it. After that, sending to the key logs the missing-key
        // message instead of throwing.
        EventCtrl.RemoveEvent("Act", action);
        EventCtrl.SentEvent("Act", "y");
        Assert.Single(got);
        Assert.True(EventCtrl.Contains("Act"));
        EventCtrl.RemoveAllEventOnKey("Act");
        Assert.False(EventCtrl.Contains("Act"));
        Assert.Contains("Not Exist Handle Key Is ——Act", Captured(() => EventCtrl.SentEvent("Act", "z")));
        EventCtrl.ClearEvent();
        Assert.False(EventCtrl.Contains("Cmd"));
    }

    [Fact]
    public void AFailingHandlerIsLoggedAndTheRestStillRun()
    {
        EventCtrl.ClearEvent();
        var got = new List<string>();
        // The first handler throws. The bus logs the failure and still calls the second handler,
        // so one failing listener does not block the rest.
        EventCtrl.RegisterAction("Key", o => { throw new InvalidOperationException("boom"); });
        EventCtrl.RegisterAction("Key", o => got.Add("second"));
        string log = Captured(() => EventCtrl.SentEvent("Key", null));
        Assert.Contains("Event Key process failed", log);
        Assert.Equal(new[] { "second" }, got);

        EventCtrl.ClearEvent();
        Action<object> once = null;
        // This handler removes itself mid-dispatch. The later "after" handler still runs on that
        // send, and the next send calls only "after", which gives the list in the assertion.
        once = o => { got.Add("once"); EventCtrl.RemoveEvent("Key", once); };
        EventCtrl.RegisterAction("Key", once);
        EventCtrl.RegisterAction("Key", o => got.Add("after"));
        EventCtrl.SentEvent("Key", null);
        EventCtrl.SentEvent("Key", null);
        Assert.Equal(new[] { "second", "once", "after", "after" }, got);
        // GetData casts rather than converts, so asking for an int from a string payload throws
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => new EventData("t", "s").GetData<int>());
    }

    [Fact]
    public void StringsHashAndUnescape()
    {
        // Md5Sum yields the digest as 32 lowercase hex characters.
        Assert.Equal("e10adc3949ba59abbe56e057f20f883e", "123456".Md5Sum());
        Assert.Equal("{\"s_name\":\"中文\"}", "\uFEFF{\"s_name\":\"\\u4e2d\\u6587\"}".UnicodeDecode());
        Assert.Equal("ab", "ab".UnicodeDecode());
        Assert.Null(((string)null).UnicodeDecode());
    }

    [Fact]
    public void TimesFormat()
    {
        // The integer is read as yyyyMMdd, so its digits split into year, month and day.
        DateTime day = TimeUtils.ConvertDateToDateTime(20261214);
        Assert.Equal(new DateTime(2026, 12, 14), day);
        Assert.Equal("2026-12-14", TimeUtils.DateTimeFormat(day));
        Assert.Equal("12月14日", TimeUtils.DateTimeFormatToMonthAndDay_Chinese(day));
        Assert.Equal("Monday", TimeUtils.WeekDay(day));
        Assert.Equal("星期一", TimeUtils.WeekDay_Chinese(day));
        // GetMinuteTime turns seconds into mm:ss, so 125 is 2 min 5 s, "02:05". Zero gives the
        // short "0:00", and 3660 seconds, past an hour, comes out as "59:59".
        Assert.Equal("0:00", Player.GetMinuteTime(0));
        Assert.Equal("02:05", Player.GetMinuteTime(125));
        Assert.Equal("02:15", Player.GetMinuteTime(135));
        Assert.Equal("10:05", Player.GetMinuteTime(605));
        Assert.Equal("10:15", Player.GetMinuteTime(615));
        Assert.Equal("59:59", Player.GetMinuteTime(61 * 60));
    }

    [Fact]
    public void KeyCodesBecomeCharacters()
    {
        // Key codes for letters and digits map to their lowercase characters, and out-of-range
        // codes throw. Assert.Throws demands exactly Exception, so a subclass would fail this
        // check.
        Assert.Equal("a", KeyButton.ASCIIToString((int)KeyCode.A));
        Assert.Equal("7", KeyButton.ASCIIToString((int)KeyCode.Alpha7));
        Assert.Throws<Exception>(() => KeyButton.ASCIIToString(302));
        Assert.Throws<Exception>(() => KeyButton.ASCIIToString(-1));
    }

    [Fact]
    public void QueueIsFirstInFirstOutAndStackLastInFirstOut()
    {
        // Dequeue and Pop on an empty collection return null instead of throwing.
        var queue = new api.Queue<string>();
        queue.Enqueue("a");
        queue.Enqueue("b");
        Assert.Equal("a", queue.Peek());
        Assert.Equal("a", queue.Dequeue());
        Assert.True(queue.Remove("b"));
        Assert.Null(queue.Dequeue());

        var stack = new api.Stack<string>();
        stack.Push("a");
        stack.Push("b");
        stack.Push("a");
        // Remove takes out the earliest pushed "a", leaving b under the newer a. The initializer
        // evaluates left to right, so the pops give "a" then "b".
        Assert.True(stack.Remove("a"));
        Assert.Equal(new[] { "a", "b" }, new[] { stack.Pop(), stack.Pop() });
        Assert.Null(stack.Pop());
        Assert.Null(stack.Peek());
    }

    [Fact]
    public void MemoryPoolRunsQueuedActionsInOrder()
    {
        // The test uses MemoryPool.Instance right after adding the component, so Instance must be
        // this pool. _rtnType reports the type of the entry at the head.
        Engine.Reset();
        var pool = new GameObject("Pool").AddComponent<MemoryPool>();
        var ran = new List<int>();
        MemoryPool.Instance.EnQueue(typeof(Action), (Action)(() => ran.Add(1)));
        MemoryPool.Instance.EnQueue(typeof(Action), (Action)(() => ran.Add(2)));
        Assert.Equal(typeof(Action), pool.CurMemoryData._rtnType);
        // Each Execute runs one queued entry, oldest first; a third call on the empty pool logs
        // instead of throwing.
        pool.Execute();
        pool.Execute();
        Assert.Equal(new[] { 1, 2 }, ran);
        Assert.Contains("缓存池为空", Captured(pool.Execute));
    }

    [Fact]
    public void ChildrenAreFoundToTheGivenDepthAndScriptsAddedOnce()
    {
        Engine.Reset();
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var grandChild = new GameObject("GrandChild");
        child.transform.parent = root.transform;
        grandChild.transform.parent = child.transform;
        // Depth 0 searches only direct children and depth 1 reaches grandchildren. The default
        // depth also finds the grandchild, and an empty name finds nothing.
        Assert.Same(child.transform, root.transform.SearchChild("Child", 0));
        Assert.Null(root.transform.SearchChild("GrandChild", 0));
        Assert.Same(grandChild.transform, root.transform.SearchChild("GrandChild", 1));
        Assert.Same(grandChild.transform, root.transform.SearchChild("GrandChild"));
        Assert.Null(root.transform.SearchChild(""));

        // GetScript adds the component on the first call and returns that same component
        // afterwards, including when it is looked up by type name.
        Loading added = root.GetScript<Loading>();
        Assert.Same(added, root.GetScript<Loading>());
        Assert.Same(added, root.GetScript("Loading"));
        Assert.Same(Singleton.GetInstance<EventManager>(), Singleton.GetInstance<EventManager>());
        // LoadScene logs the scene name, which is all this check needs without a scene.
        Assert.Contains("LoadScene Loading", Captured(() => SceneCtrl.LoadScene(SceneNames.Loading)));
    }
}
