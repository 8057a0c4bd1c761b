/*
 * Starts the app as different headsets and phone viewers and checks each start-up path. An
 * all-in-one headset checks the version and may download an update, a phone viewer may wait for
 * the host's message, and Back or Exit either quits or hands over to the host activity. Further
 * tests cover the quit panel, the recentre offer, CCMessageBridge volume keys, the UIPool panel
 * stack and gaze feedback. Host-side calls are read from the console output that Printed captures,
 * and Engine.HasQuit tells whether the loop ended.
 */
using System.IO;
using System.Linq;
using Torrodex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Device start-ups, the update, quitting, re-centring, volume keys, the panel stack, gaze feedback.</summary>
public class DeviceTests : SceneTest
{
    /// <summary>
    /// True only when the stage is MainUI and the Main panel is actually shown.
    /// </summary>
    static bool OnMain { get { return MainUI.Instance.GetUIStage() == MainUI.UIStage.MainUI && MainUI.Instance.Main.gameObject.activeSelf; } }

    [Fact]
    public void AnAllInOneHeadsetChecksTheVersionThenShowsTheMainScreen()
    {
        Start(VRDevice.Device.VR_AIO, VRDevice.VR_AIO_DeviceType.DEEPOON);
        // At 1.9 s the mask still covers the screen and the download panel has not appeared yet.
        Run(1.9f);
        Assert.True(MainUI.Instance.mask.gameObject.activeSelf);
        Assert.False(MainUI.Instance.Download.gameObject.activeSelf);
        Until(() => MainUI.Instance.Download.gameObject.activeSelf);
        Until(() => OnMain);
        Assert.False(MainUI.Instance.Download.gameObject.activeSelf);
        // Here the check downloads nothing: the panel goes away and no apk is written.
        Assert.False(File.Exists(Path.Combine(DataPath, "vrlessons.apk")));

        Forget();
        Start(VRDevice.Device.VR_AIO);
        // The server is stopped right after start, yet the failed check still lets the main screen
        // open, with no download panel.
        Server.Stop();
        Until(() => OnMain);
        Assert.False(MainUI.Instance.Download.gameObject.activeSelf);
    }

    [Fact]
    public void AnotherVersionIsDownloadedAndHandedToTheInstallerOnACoocaaAndroid()
    {
        // A server version of 1.1 differs from Application.version, which is 1.0 here, and so
        // starts a download. Android with COOCAA selects the install call checked below.
        Server.Version = "1.1";
        Application.platform = RuntimePlatform.Android;
        Start(VRDevice.Device.VR_AIO, VRDevice.VR_AIO_DeviceType.COOCAA);
        Transform head = GameObject.Find("SvrCamera").transform.Find("Head");
        Assert.Same(head, VRCtrl.Instance.MainCamera.parent);
        Run(2.1f);
        DetectVersion download = MainUI.Instance.Download;
        // Mid-download, the slider sits strictly between 0 and 1 and the percent text is a whole
        // number followed by %.
        Until(() => download.loadSlider.value > 0 && download.loadSlider.value < 1);
        Assert.Matches("^[0-9]+%$", download.percent.text);
        string printed = Printed(() => Until(() => OnMain));
        Assert.Equal("100%", download.percent.text);
        Assert.StartsWith("update 1.1", File.ReadAllText(Path.Combine(DataPath, "vrlessons.apk")));
        // The finished file is handed to the install call, which logs the file's full path.
        Assert.Contains("CCPmApi: install vrlessons.apk from " + Path.Combine(DataPath, "vrlessons.apk"), printed);
    }

    [Fact]
    public void APhoneViewerStartsAtOnceOrOnTheHostsMessage()
    {
        Start(VRDevice.Device.VR_Mobile);
        Assert.True(VRCtrl.Instance.ExitBtn.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("GvrViewerMain"));
        Until(() => OnMain);

        Forget();
        Start(VRDevice.Device.VR_Mobile, mobile: VRDevice.VR_Mobile_DeviceType.GOOGLE);
        // With GOOGLE preset, three seconds pass without the main screen because start-up waits
        // for the host's message. The message here switches the type to BAOFENG.
        Run(3);
        Assert.False(OnMain);
        VRCtrl.Instance.ReceiveMessage("BAOFENG");
        Assert.Equal(VRDevice.VR_Mobile_DeviceType.BAOFENG, VRCtrl.Instance.device.m_Mobile_Type);
        Until(() => OnMain);

        Forget();
        Start(VRDevice.Device.VR_Mobile, mobile: VRDevice.VR_Mobile_DeviceType.GOOGLE);
        // A pipe-separated message carrying a video URL and a title leaves the type as GOOGLE and,
        // about two seconds later, plays that video in VR full view.
        VRCtrl.Instance.ReceiveMessage("X|1|http://video.vrlessons.example/4.mp4|全景急诊室");
        Assert.Equal(VRDevice.VR_Mobile_DeviceType.GOOGLE, VRCtrl.Instance.device.m_Mobile_Type);
        Run(2.1f);
        Assert.Equal(VideoControl.PlayerStyle.VRFullView, VideoControl.Instance.GetPlayerStyle());
        Assert.Equal("全景急诊室", VideoControl.Instance.PlayerCtrl_2DView.VideoTitle.text);
        Assert.Equal("http://video.vrlessons.example/4.mp4", VideoControl.Instance.mediaPlayerCtrl.Url);
    }

    [Fact]
    public void TheQuitPanelFadesAndQuittingSavesTheTokenAndRemovesTheImageCache()
    {
        StartOnMain();
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(MainUI.Instance.QuitUI.gameObject.activeSelf);
        Run(1.5f);
        // 1.5 s later the panel has begun fading, and after 0.6 s more it has closed by itself.
        Assert.True(MainUI.Instance.QuitUI.bg.color.a < 1);
        Run(0.6f);
        Assert.False(MainUI.Instance.QuitUI.gameObject.activeSelf);
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Click("BtnCancel");
        Assert.False(MainUI.Instance.QuitUI.gameObject.activeSelf);
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Directory.Exists(Path.Combine(DataPath, "ImageData")));
        // Quit ends VR mode and the loop. With no one signed in it writes "0" as the token, and it
        // deletes the ImageData cache.
        Assert.Contains("SvrPlugin: EndVr", Printed(() => Click("BtnQuit")));
        Run(0.1f);
        Assert.True(Engine.HasQuit);
        Assert.Equal("0", File.ReadAllText(Path.Combine(DataPath, "PlayerData.txt")).Trim());
        Assert.False(Directory.Exists(Path.Combine(DataPath, "ImageData")));
    }

    [Fact]
    public void BackAndExitButtonsQuitOrLeaveForTheHostPerDevice()
    {
        // Each row is a device, a phone-viewer type and whether a double Escape quits. A Window
        // start with BAOFENG set leaves for the host activity instead.
        var devices = new (VRDevice.Device, VRDevice.VR_Mobile_DeviceType, bool quits)[]
        {
            (VRDevice.Device.VR_AIO, VRDevice.VR_Mobile_DeviceType.GOOGLE, true), (VRDevice.Device.Window, VRDevice.VR_Mobile_DeviceType.UNINSET, true),
            (VRDevice.Device.Window, VRDevice.VR_Mobile_DeviceType.BAOFENG, false),
        };
        foreach (var (device, mobile, quits) in devices)
        {
            Forget();
            Start(device, mobile: mobile);
            Until(() => OnMain);
            // The first Escape opens the quit panel and the second acts on it.
            Input.Press(KeyCode.Escape);
            Run(0.1f);
            Input.Press(KeyCode.Escape);
            string printed = Printed(() => Run(0.1f));
            Assert.Equal(quits, Engine.HasQuit);
            Assert.Equal(!quits, printed.Contains("GoToMainActivity"));
        }

        Forget();
        Start(VRDevice.Device.VR_Mobile);
        Until(() => OnMain);
        // On a phone viewer, the first ExitBtn opens the quit panel and the second quits.
        Click("ExitBtn");
        Assert.True(MainUI.Instance.QuitUI.gameObject.activeSelf);
        Click("ExitBtn");
        Run(0.1f);
        Assert.True(Engine.HasQuit);

        Forget();
        Start(VRDevice.Device.VR_Mobile, mobile: VRDevice.VR_Mobile_DeviceType.BAOFENG);
        VRCtrl.Instance.ReceiveMessage("BAOFENG");
        Until(() => OnMain);
        // With BAOFENG, the second ExitBtn goes to the host activity instead. ExitBtn2 on a closed
        // panel only opens it and leaves on the second press, and the app never quits.
        Click("ExitBtn");
        Assert.Contains("GoToMainActivity", Printed(() => Click("ExitBtn")));
        MainUI.Instance.QuitUI.Show(false);
        Assert.DoesNotContain("GoToMainActivity", Printed(() => Click("ExitBtn2")));
        Assert.True(MainUI.Instance.QuitUI.gameObject.activeSelf);
        Assert.Contains("GoToMainActivity", Printed(() => Click("ExitBtn2")));
        Run(0.1f);
        Assert.False(Engine.HasQuit);
    }

    [Fact]
    public void TurningPastTheWindowOffersARecentre()
    {
        StartOnMain();
        ResetCtrl reset = Object.FindObjectOfType<ResetCtrl>();
        Transform head = VRCtrl.Instance.MainCamera;
        // Yaw 35 and 325 keep the button hidden while 36 and 324 show it, so the offer appears for
        // yaw above 35 and below 325 degrees.
        var turns = new (float, bool)[] { (35, false), (36, true), (324, true), (325, false), (330, false) };
        foreach (var (yaw, shown) in turns)
        {
            head.localEulerAngles = new Vector3(0, yaw, 0);
            Run(0.05f);
            Assert.Equal(shown, reset.ResetBtn.gameObject.activeSelf);
        }
        head.localEulerAngles = new Vector3(0, 90, 0);
        Run(0.05f);
        // Gazing at the button shows its info.
        Scene.Over(Find("ResetBtn"));
        Assert.True(reset.info.gameObject.activeSelf);
        Click("ResetBtn");
        Run(0.05f);
        // Recentring turns both the canvas and the main scene to the head's 90 degrees and hides
        // the button.
        Assert.Equal(90f, GameObject.Find("/Main/Player1/Canvas").transform.localEulerAngles.y);
        Assert.Equal(90f, MainUI.Instance.MainScenes.transform.localEulerAngles.y);
        Assert.False(reset.ResetBtn.gameObject.activeSelf);
        // Pausing and resuming each recentre the tracking once, which gives two lines in all.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Printed(() => { Engine.Pause(true); Engine.Pause(false); }), "InputTracking: Recenter").Count);

        // After the third category is picked, even a 180 degree turn offers no recentre.
        Click("Button(Clone)", 2);
        head.localEulerAngles = new Vector3(0, 180, 0);
        Run(0.05f);
        Assert.False(reset.ResetBtn.gameObject.activeSelf);
    }

    [Fact]
    public void CoocaaVolumeKeysMoveTheLevelWithinItsBounds()
    {
        Start(VRDevice.Device.VR_AIO, VRDevice.VR_AIO_DeviceType.COOCAA);
        WaitForCards();
        OpenTeacher();
        Click("VideoItem(Clone)", 0);
        Click("BtnPlay");
        Image[] boxes = Engine.Live().Where(g => g.name == "VolumSeek").Select(g => g.GetComponent<Image>()).ToArray();
        VolumSeek first = boxes[0].GetComponent<VolumSeek>();
        // Runs 0.05 s, then counts the boxes showing the pressed colour.
        int Lit() { Run(0.05f); return boxes.Count(b => b.color.Equals(first.downColor)); }
        CCMessageBridge.Instance.PressVolumeDown();
        // One press down leaves 9 lit. Twelve more stop at 0, and twelve up stop at 10.
        Assert.Equal(9, Lit());
        for (int i = 0; i < 12; i++) CCMessageBridge.Instance.PressVolumeDown();
        Assert.Equal(0, Lit());
        CCMessageBridge.Instance.PressVolumeUp();
        Assert.Equal(1, Lit());
        for (int i = 0; i < 12; i++) CCMessageBridge.Instance.PressVolumeUp();
        Assert.Equal(10, Lit());
        Click("Player/BtnBack");
        // A press made while the player is closed does not change the level: reopening still shows
        // 10.
        CCMessageBridge.Instance.PressVolumeDown();
        Click("BtnPlay");
        Assert.Equal(10, Lit());
    }

    [Fact]
    public void ThePanelStackRaisesDepthAndClosesInOrder()
    {
        StartOnMain();
        // Registering the object as a resource takes it out of the scene, so the pool loads it
        // like a UI prefab.
        var second = new GameObject("Second", typeof(UIBase), typeof(Image), typeof(Canvas));
        Resources.Register("UI/Second", second);
        var pool = new UIPool();
        pool.RegisterUI(UIPath.Player);
        // The registration number selects the canvas: the default puts a panel under Player1, and
        // 2 puts it under Player2.
        pool.RegisterUI("UI/Second", 2);
        UIBase first = pool.GetPanel<UIBase>(UIPath.Player), other = pool.GetPanel("UI/Second");
        Assert.Same(GameObject.Find("/Main/Player1/Canvas").transform, first.transform.parent);
        Assert.Same(GameObject.Find("/Main/Player2/Canvas").transform, other.transform.parent);
        // GetPanel creates a panel without showing it.
        Assert.False(first.gameObject.activeSelf);
        int Depth(UIBase panel) { return panel.GetComponent<Canvas>().sortingOrder; }

        pool.OpenAndPushPanelAtTop(UIPath.Player);
        pool.OpenAndPushPanelAtTop("UI/Second");
        Assert.True(first.gameObject.activeSelf && other.gameObject.activeSelf);
        // Pushing sets sorting orders 11 then 21. Closing the top and pushing again gives 21 once
        // more.
        Assert.Equal((11, 21), (Depth(first), Depth(other)));
        pool.CloseTopPanel();
        Assert.False(other.gameObject.activeSelf);
        pool.OpenAndPushPanelAtTop("UI/Second");
        Assert.Equal(21, Depth(other));
        // ClosePanel closes the named panel even when it is not on top and leaves the other open.
        pool.ClosePanel(UIPath.Player);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(other.gameObject.activeSelf);
        pool.CloseAllPanel();
        Assert.False(other.gameObject.activeSelf);
        pool.OpenAndPushPanelAtTop("UI/Second");
        pool.OpenAndPushPanelAtTop(UIPath.Player);
        // A disposed panel leaves the stack, so CloseTopPanel then closes Second, and the next
        // GetPanel builds a new Player panel.
        pool.DisposePanel(UIPath.Player);
        pool.CloseTopPanel();
        Assert.False(other.gameObject.activeSelf);
        Assert.NotSame(first, pool.GetPanel(UIPath.Player));
        pool.DisposePanels();
        Run(0.05f);
        // After a frame both references compare equal to null.
        Assert.True(first == null && other == null);
    }

    [Fact]
    public void GazeScalesHighlightsAndRecolours()
    {
        StartOnMain();
        foreach (string name in new[] { "BtnLeft", "Button(Clone)" })
        {
            GameObject item = Find(name);
            Scene.Over(item);
            // Gazing scales an item to 1.1, and leaving returns it to 1.
            Assert.Equal(1.1f, item.transform.localScale.x, 3);
            Scene.Out(item);
            Assert.Equal(1f, item.transform.localScale.x);
        }
        Scene.Over(Find("BtnLeft"));
        // BtnLeft's image is enabled only while it is gazed at.
        Assert.True(Find("BtnLeft").GetComponent<Image>().enabled);
        Scene.Out(Find("BtnLeft"));
        Assert.False(Find("BtnLeft").GetComponent<Image>().enabled);

        Click("AccountsBtn");
        Click("Account");
        Text caption = Find("a").GetComponent<CCKeyboardItem>().title;
        Scene.Over(Find("a"));
        Assert.Equal(Color.white, caption.color);
        Scene.Out(Find("a"));
        // A key's caption turns white under gaze and returns to (0.6, 0.4, 1) at alpha 242/255
        // when the gaze leaves.
        Assert.Equal(new Color(0.6f, 0.4f, 1f, 242f / 255), caption.color);

        Click("BtnCity");
        Assert.True(Find("CityUI/IntroInfo (2)").activeSelf);
        Click("CityUI/BtnBack");
        // Going back from the city page destroys its intro objects.
        Assert.Null(Scene.Find("IntroInfo (2)"));

        MainUI.Instance.MainLoading.gameObject.SetActive(true);
        Run(0.1f);
        float before = MainUI.Instance.MainLoading.localEulerAngles.z;
        Run(1);
        // The loading icon turns -90 degrees per second, compared modulo 360 to one decimal place.
        Assert.Equal((before - 90 + 360) % 360, MainUI.Instance.MainLoading.localEulerAngles.z, 1);

        MainUI.Instance.Message.Show(true);
        Run(0.9f);
        Assert.True(MainUI.Instance.Message.gameObject.activeSelf);
        Run(0.2f);
        // A shown message stays for 0.9 s and is gone by 1.1 s.
        Assert.False(MainUI.Instance.Message.gameObject.activeSelf);
    }
}
