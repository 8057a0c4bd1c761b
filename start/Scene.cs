// The start's part of loading the scene. In Unity the engine loads it from the scene file; here it is
// built from the project's own classes: one object per field that the scene would fill (a child named
// after each component or GameObject field, a blank placeholder sprite for each Sprite field), the
// few references that are not children, the prefabs that Resources.Load asks for, and the device.
// ObjectBase.AutoInject then binds the fields by child name, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Torrodex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public static class Scene
{
    static readonly Assembly Game = typeof(MainUI).Assembly;

    /// <summary>What a script asks its own object for with GetComponent, beside its RequireComponent.</summary>
    static readonly Dictionary<Type, Type[]> SameObject = new Dictionary<Type, Type[]>
    {
        [typeof(SchoolListItem)] = new[] { typeof(VRInteractiveItem), typeof(VRToggle) },
        [typeof(PlayerToggle)] = new[] { typeof(VRInteractiveItem), typeof(VRToggle) },
        [typeof(VRToggle)] = new[] { typeof(Image) },
        [typeof(CourseListItem)] = new[] { typeof(VRButton) },
        [typeof(CourseVideo)] = new[] { typeof(VRButton) },
        [typeof(MyFollowListem)] = new[] { typeof(VRButton) },
        [typeof(MyCollectionListem)] = new[] { typeof(VRButton) },
        [typeof(VideoControl)] = new[] { typeof(MediaPlayerCtrl) },
        [typeof(Message)] = new[] { typeof(Image) },
        [typeof(KeyButton)] = new[] { typeof(VRInteractiveItem), typeof(BoxCollider), typeof(CCKeyboardItem) },
        [typeof(VolumSeek)] = new[] { typeof(Image), typeof(VRInteractiveItem), typeof(BoxCollider) },
        [typeof(SeekItem)] = new[] { typeof(VRInteractiveItem) },
        [typeof(BtnCity)] = new[] { typeof(Image) },
        [typeof(UIBase)] = new[] { typeof(Image), typeof(Canvas) },
    };

    /// <summary>Fields that are not children: the code fills them, or the scene points them elsewhere (set below).</summary>
    static readonly HashSet<string> NotChildren = new HashSet<string>
    {
        "VRCtrl.MainCamera", "VRCtrl.MainUI", "VRCtrl.Reset", "ResetCtrl.head", "ResetCtrl.worldUI", "ResetCtrl.mainScene",
        "HTTPManager.ToggleList", "LoginCtrl.ThemeUI", "LoginCtrl.ipf", "Player.MyFollowListItem", "Player.MyVideoListItem",
        "VideoControl.mediaPlayerCtrl", "CCKeyboardItem.title", "PlayerToggle.MyAttentionUI", "PlayerToggle.MyCollection", "PlayerToggle.MyTime", "PlayerToggle.SetUp",
    };

    /// <summary>The screen's panels: MainUI's fields that are panels or containers.</summary>
    static readonly HashSet<string> Panels = new HashSet<string>(typeof(MainUI).GetFields()
        .Where(f => typeof(UIBase).IsAssignableFrom(f.FieldType) || typeof(Transform).IsAssignableFrom(f.FieldType)).Select(f => f.Name));

    static readonly string[] Tabs = { "我的关注", "我的收藏", "学习时长", "设置" };

    /// <summary>Builds and wakes the scene for the device, with the prefabs and assets that Resources.Load asks for.</summary>
    public static void Load(VRDevice device)
    {
        RegisterAssets();
        var main = new GameObject("Main");
        main.SetActive(false);
        Transform canvas = Child(Child(main.transform, "Player1").transform, "Canvas").transform;
        Child(Child(main.transform, "Player2").transform, "Canvas");
        var camera = new GameObject("MainCamera", typeof(VRTrackingReset));

        var vr = (VRCtrl)Add(Child(canvas, "VRCtrl"), typeof(VRCtrl));
        var reset = (ResetCtrl)Add(Child(canvas, "ResetCtrl"), typeof(ResetCtrl));
        var http = (HTTPManager)Add(Child(canvas, "HTTPManager"), typeof(HTTPManager));
        Add(Child(canvas, "PlayerSave"), typeof(PlayerSave));
        var ui = (MainUI)Add(Child(canvas, "MainUI"), typeof(MainUI));
        vr.device = device;
        vr.MainCamera = camera.transform;
        vr.MainUI = ui;
        vr.Reset = reset;
        reset.ResetBtn.gameObject.SetActive(false);
        reset.info.text = "点击重置视角";
        Move(reset.ResetBtn.transform, reset.info);
        reset.mainScene = ui.MainScenes.transform;
        Set(reset, "worldUI", canvas);
        http.ToggleList = ui.ToggleList;

        Add(Child(ui.transform, "AppInfo"), typeof(AppInfo)).GetComponent<AppInfo>().AccoutName.text = "未登录";
        Move(ui.Main, ui.CourseGridView, ui.BtnLeft, ui.BtnRight, ui.Reload, ui.MainLoading, ui.TeacherIntroUI, ui.VideoIntroUI);
        Move(ui.QuitUI.transform, ui.BtnCancel, ui.BtnQuit);
        ui.QuitUI.tip.text = "再按一次返回键退出";
        ui.Reload.gameObject.SetActive(false);
        ui.MainLoading.gameObject.AddComponent<Loading>();
        foreach (RectTransform grid in new[] { ui.CourseGridView, ui.Player.MyFollowGridView, ui.Player.MyVideoGridView }) grid.gameObject.AddComponent<GridLayoutGroup>();
        ui.Player.gameObject.SetActive(false);

        CityUI city = (CityUI)Add(ui.CityUI.gameObject, typeof(CityUI));
        Add(city.BtnCity.gameObject, typeof(BtnCity));
        Label(Child(city.transform, "IntroInfo (2)").transform, "城市简介");
        city.transform.Find("IntroInfo (2)").gameObject.SetActive(false);

        CourseInfo intro = ui.VideoIntroUI;
        Move(intro.Charging, intro.Btn_sure, intro.Btn_cancel);
        Move(intro.tips, intro.T_Text, intro.BtnTSure);
        Label(intro.Charging, "付费视频，确定观看？");
        intro.Charging.gameObject.SetActive(false);
        intro.tips.gameObject.SetActive(false);

        TeacherInfo teacher = ui.TeacherIntroUI;
        Move(teacher.V_BOX, teacher.VideoGridView, teacher.BtnAll);
        Move(teacher.AllVideo, teacher.AllVideoGridView, teacher.BtnUp, teacher.BtnDown, teacher.BtnUpper);
        teacher.AllVideo.gameObject.SetActive(false);

        VideoControl video = ui.VideoCtrl;
        video.VR2DView.gameObject.AddComponent<Renderer>();
        video.VRFullView.gameObject.AddComponent<Renderer>();
        PlayerCtrl_2DView controls = video.PlayerCtrl_2DView;
        Move(controls.Player, controls.BtnPlayAndPause.transform, controls.ChangeImage.transform, controls.VideoSlider.transform, controls.VideoSliderBox.transform,
            controls.VideoSliderBG, controls.PlayerTime.transform, controls.TotalTime.transform, controls.SelectTime.transform, controls.BtnBack.transform,
            controls.VideoSliderBoxGroup, controls.VolumeSliderBoxGroup, controls.VideoTitle.transform, Get<Transform>(controls, "SelectionBar"));
        Move(controls.Loading, controls.LoadImage);
        controls.LoadImage.gameObject.AddComponent<Image>().sprite = new Sprite { name = "LoadImage" };
        controls.BtnPlayAndPause.gameObject.AddComponent<VRInteractiveItem>();
        for (int i = 0; i < 100; i++) Add(Child(controls.VideoSliderBoxGroup, "SeekItem"), typeof(SeekItem));
        for (int i = 0; i < 10; i++)
        {
            var seek = (VolumSeek)Add(Child(controls.VolumeSliderBoxGroup, "VolumSeek"), typeof(VolumSeek));
            seek.upColor = new Color(0.5f, 0.5f, 0.5f);
            seek.downColor = new Color(0.2f, 0.6f, 1f);
            seek.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 40);
        }

        LoginCtrl login = ui.Login;
        for (int i = 0; i < 11; i++) Add(Child(login.AccountList, "LoginText"), typeof(LoginText));
        login.ipf = login.InputField.gameObject.AddComponent<InputField>();
        login.ThemeUI = ui.ThemeUI;
        login.bgTip.text = "输入手机APP帐号";
        login.Placeholder.text = "输入手机App密码";
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>())
        {
            string name = key == KeyCode.Backspace || key == KeyCode.Escape ? key.ToString() : KeyButton.ASCIIToString((int)key);
            var button = (KeyButton)Add(Child(ui.Keyboard.Letter, name), typeof(KeyButton));
            button.key = key;
            button.GetComponent<CCKeyboardItem>().title = button.value;
        }

        BuildProfile(ui.Player);
        main.SetActive(true);
    }

    /// <summary>The profile page: four tabs over their four panels; settings hold the About page and the SetOut dialog.</summary>
    static void BuildProfile(Player player)
    {
        player.Close.gameObject.tag = "Close";
        Transform attention = Child(player.transform, "MyAttentionUI").transform;
        Transform collection = Child(player.transform, "MyCollection").transform;
        Transform time = Child(player.transform, "MyTime").transform;
        var setUp = (SetUp)Add(Child(player.transform, "SetUp"), typeof(SetUp));
        Move(attention, player.MyFollowGridView, player.BtnFLeft, player.BtnFRight);
        Move(collection, player.MyVideoGridView, player.BtnCLeft, player.BtnCRight);
        Move(time, player.time.transform);
        Add(setUp.SetAboutWe.gameObject, typeof(AboutWe));
        Label(setUp.SetAboutWe, "关于我们");
        setUp.SetAboutWe.gameObject.SetActive(false);
        Label(Add(Child(setUp.transform, "SetOut"), typeof(SetOut)).transform, "确定退出登录？");
        Transform bar = Child(player.transform, "Tabs").transform;
        for (int i = 0; i < 4; i++)
        {
            var tab = (PlayerToggle)Add(Child(bar, "Tab" + i), typeof(PlayerToggle));
            tab.type = i;
            tab.Title.text = Tabs[i];
            tab.MyAttentionUI = (RectTransform)attention;
            tab.MyCollection = (RectTransform)collection;
            tab.MyTime = (RectTransform)time;
            tab.SetUp = (RectTransform)setUp.transform;
            Colours(tab.GetComponent<VRToggle>());
        }
        foreach (Transform panel in new[] { attention, collection, time, setUp.transform }) panel.gameObject.SetActive(false);
    }

    static void RegisterAssets()
    {
        Prefab("Button", typeof(SchoolListItem), g => Colours(g.GetComponent<VRToggle>()));
        Prefab("CourseItem", typeof(CourseListItem), null);
        Prefab("VideoItem", typeof(CourseVideo), g =>
        {
            var item = g.GetComponent<CourseVideo>();
            foreach (Image badge in new[] { item.Free, item.Pay, item.IsPay }) Badge(badge);
        });
        Prefab("MyFollowList", typeof(MyFollowListem), null);
        Prefab("MyVideoItem", typeof(MyCollectionListem), g =>
        {
            var item = g.GetComponent<MyCollectionListem>();
            foreach (Image badge in new[] { item.free, item.pay, item.ispay }) Badge(badge);
        });
        Prefab("VRDeviceType/SvrCamera", null, g => Child(g.transform, "Head"));
        Prefab("VRDeviceType/GvrViewerMain", null, null);
        Prefab(UIPath.Player, typeof(UIBase), null);
        Resources.Register("Dummy", new Texture2D(2, 2) { name = "Dummy" });
        Resources.Register("jaizaitu@2x", new Sprite { name = "jaizaitu@2x" });
    }

    static void Prefab(string path, Type type, Action<GameObject> finish)
    {
        var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, root);
        if (type != null) Add(root, type);
        finish?.Invoke(root);
    }

    static void Label(Transform parent, string text)
    {
        Child(parent, "Label").AddComponent<Text>().text = text;
    }

    static void Badge(Image badge)
    {
        badge.sprite = new Sprite { name = badge.name };
        badge.gameObject.SetActive(false);
    }

    static void Colours(VRToggle toggle)
    {
        Set(toggle, "startColor", new Color(0.5f, 0.5f, 0.5f));
        Set(toggle, "selectedColor", new Color(0.2f, 0.6f, 1f));
        toggle.GetComponent<RectTransform>().sizeDelta = new Vector2(160, 60);
    }

    /// <summary>Adds the component (with what the script asks its object for) and one child a field.</summary>
    static Component Add(GameObject go, Type type)
    {
        foreach (Type need in SameObject.TryGetValue(type, out Type[] needs) ? needs : new Type[0])
            if (go.GetComponent(need) == null) Add(go, need);
        Component c = go.GetComponent(type) ?? go.AddComponent(type);
        for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || NotChildren.Contains(t.Name + "." + f.Name)) continue;
                Type ft = f.FieldType;
                if (ft == typeof(Sprite))
                    f.SetValue(c, new Sprite { name = f.Name });
                else if (ft == typeof(GameObject))
                    f.SetValue(c, Child(go.transform, f.Name));
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    GameObject child = go.transform.Find(f.Name)?.gameObject ?? Child(go.transform, f.Name);
                    f.SetValue(c, typeof(Transform).IsAssignableFrom(ft) ? child.transform : Add(child, ft));
                    if (ft == typeof(VRInteractiveItem)) Add(child, typeof(VRButton)).gameObject.AddComponent<Image>();
                }
            }
        }
        return c;
    }

    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static void Move(Transform parent, params Component[] children)
    {
        foreach (Component child in children) child.transform.parent = parent;
    }

    static FieldInfo Field(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    }

    static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }

    static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

    // The headset's gaze and the screen, as the host sees them.

    /// <summary>The index-th active object of that name, or of that path's end ("Player/BtnBack").</summary>
    public static GameObject Find(string name, int index = 0)
    {
        return Engine.Live().Where(g => ("/" + Path(g)).EndsWith("/" + name)).Skip(index).FirstOrDefault();
    }

    public static string Path(GameObject g)
    {
        string path = g.name;
        for (Transform up = g.transform.parent; up != null; up = up.parent) path = up.name + "/" + path;
        return path;
    }

    public static void Over(GameObject target)
    {
        target.GetComponent<VRInteractiveItem>()?.Over();
        (target.GetComponent(typeof(IPointerEnterHandler)) as IPointerEnterHandler)?.OnPointerEnter(new PointerEventData());
    }

    public static void Out(GameObject target)
    {
        target.GetComponent<VRInteractiveItem>()?.Out();
        (target.GetComponent(typeof(IPointerExitHandler)) as IPointerExitHandler)?.OnPointerExit(new PointerEventData());
    }

    public static void Click(GameObject target)
    {
        if (target.GetComponent<Button>() != null) target.GetComponent<Button>().onClick.Invoke();
        else target.GetComponent<VRInteractiveItem>().Click();
    }

    /// <summary>The screen: the active panels, every active text, the placeholder sprites of active images (icons; loaded pictures left out), what can be clicked.</summary>
    public static string Look()
    {
        var screen = new StringBuilder();
        foreach (GameObject g in Engine.Live())
        {
            Transform up = g.transform.parent;
            string path = (up != null ? up.name + "/" : "") + g.name;
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            if (Panels.Contains(g.name) && up != null && (up.name == "MainUI" || up.parent != null && up.parent.name == "MainUI")) screen.AppendLine("[" + g.name + "]");
            if (text != null && text.text.Trim().Length > 0) screen.AppendLine(path + ": " + text.text);
            if (g.GetComponent<InputField>() != null) screen.AppendLine(path + ": " + g.GetComponent<InputField>().text);
            if (image != null && image.sprite != null && image.enabled && !image.sprite.name.StartsWith("http")) screen.AppendLine(path + ": [" + image.sprite.name + "]");
        }
        var clickable = Engine.Live().Where(g => g.GetComponent<VRInteractiveItem>() != null || g.GetComponent<Button>() != null).GroupBy(g => g.name)
            .Select(names => names.Key + (names.Count() > 1 ? "×" + names.Count() : ""));
        return screen.AppendLine("clickable: " + string.Join(", ", clickable)).ToString();
    }
}
