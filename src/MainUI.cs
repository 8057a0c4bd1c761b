/*
 * Central scene controller, reached through the static Instance. At setup it wires the button
 * handlers, hides every sub-panel and tracks a UIStage that decides whether Escape opens the quit
 * panel. VRStart then either starts the version download on an all-in-one device or opens the main
 * menu by clicking the first toggle. Course grids are built from cached HTTPManager.AppInfos or
 * requested and scrolled with tweens. Teacher, video and follow refreshes are forwarded to
 * HTTPManager coroutines, and exiting shows the quit panel before a second request hands control
 * to an Android activity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;
using System.Collections.Generic;
using Develop;
using System.Text;
using System.Runtime.InteropServices;
using DG.Tweening;

public class MainUI : UIBase
{
    /// <summary>
    /// Current screen; only MainUI and LoginUI let Escape open the quit panel.
    /// </summary>
    public enum UIStage
    {
        UpdateLoad,
        LoginUI,
        MainUI,
        IntroUI,
        VideoUI,
        CityUI,
    }

    static MainUI instance;
    public static MainUI Instance
    {
        get { return instance; }
    }

    public Transform Main;
    public Transform mask;
    public Transform background;
    public Transform CityUI;
    public Transform ThemeUI;
    /// <summary>
    /// Keys start at 0: GoToMain clicks key 0 and ShowCourseList files items under key type - 1.
    /// </summary>
    public Dictionary<int, GameObject> toggles = new Dictionary<int, GameObject>();

    public Transform ToggleList;
    public  RectTransform CourseGridView;
    public  VRInteractiveItem BtnLeft;
    public VRInteractiveItem BtnRight;

    public CourseInfo VideoIntroUI;
    public TeacherInfo TeacherIntroUI;

    public VideoControl VideoCtrl;

    public AppQuit QuitUI;
    public VRInteractiveItem BtnCancel;
    public VRInteractiveItem BtnQuit;

    public Transform MainLoading;
    public VRInteractiveItem Reload;

    public LoginCtrl Login;
    public KeyboardCtrl Keyboard;
    public Player Player;
    public Text Log;

    public DetectVersion Download;

    public Message Message;

    public GameObject MainScenes;

    public Light m_Light;

    private GameObject courseItem;
    private Tween mTween;
    private int topRow = 1;
    private int bottomRow = 1;
    private int currentRows = 0;
    private int currType;
    public int pageType = 1;
    public int pageIndex = 1;
    public int currTeacher;
    public VRInteractiveItem ExitBtn2;

    private UIStage m_UIStage;

    [DllImport("__Internal", EntryPoint = "_GoToMainActivity")]
    private static extern void _GoToMainActivity(string str);

    private StringBuilder info = new StringBuilder();

    public UIStage GetUIStage()
    {
        return this.m_UIStage;
    }

    public void SetUIStage(UIStage stage)
    {
        this.m_UIStage = stage;
    }

    public int CurrType
    {
        get
        {
            return this.currType;
        }
        set
        {
            this.currType = value;
        }
    }

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        BtnCancel.OnClick += OnClickBtnCancel;
        BtnQuit.OnClick += OnClickBtnQuit;

        BtnLeft.OnClick += OnHideLeft;
        BtnRight.OnClick += OnHideRight;

        Reload.OnClick += ReloadData;
        ExitBtn2.OnClick += OnClickExitBtn;
        // Prefab loaded once and cloned for each course in ShowCourseList.
        courseItem = Resources.Load("CourseItem") as GameObject;
        MainLoading.gameObject.SetActive(false);
        VideoIntroUI.Show(false);
        TeacherIntroUI.Show(false);
        Login.Show(false);
        Keyboard.Show(false);
        Main.gameObject.SetActive(false);
        VideoCtrl.Show(false);
        Download.Show(false);
        QuitUI.Show(false);
        Message.Show(false);
        MainScenes.gameObject.SetActive(true);
        // On an all-in-one device the mask stays visible until VRStart hides it two seconds later.
        if (VRCtrl.Instance.device.m_Device == VRDevice.Device.VR_AIO)
        {
            mask.gameObject.SetActive(true);
        }
    }

    //退出程序;
    public void OnClickExitBtn()
    {
        // The first call shows the quit panel; a call while it is open leaves VR.
        if (Instance.QuitUI.gameObject.activeSelf)
        {
            Resources.UnloadUnusedAssets();//释放报错问题;
            ExitVR();
        }
        else
        {
            Instance.QuitUI.Show(true);
        }
    }

    public void ExitVR()
    {
        // Android-only JNI call: fetches the current activity from UnityPlayer and passes it to a
        // static GoToMainActivity method on a plugin class.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject plugin = new AndroidJavaClass("com.easemob.chatuidemo.activity.U3DActivity");
        plugin.CallStatic("GoToMainActivity", jo);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);      
    }
    
    public override void Dispose()
    {
        base.Dispose();

        BtnCancel.OnClick -= OnClickBtnCancel;
        BtnQuit.OnClick -= OnClickBtnQuit;

        BtnLeft.OnClick -= OnHideLeft;
        BtnRight.OnClick -= OnHideRight;
        Reload.OnClick -= ReloadData;
        ExitBtn2.OnClick -= OnClickExitBtn;

        Resources.UnloadUnusedAssets();
        CollectClear.RubbishCollectClear();
    }

    #region 添加事件

    public IEnumerator VRStart()
    {
        m_UIStage = UIStage.UpdateLoad;
        // After two seconds the mask is hidden; the stage stays UpdateLoad, so Escape does nothing
        // until GoToMain or another caller changes it.
        yield return new WaitForSeconds(2f);
        mask.gameObject.SetActive(false);
        if (VRCtrl.Instance.device.m_Device == VRDevice.Device.VR_AIO)
        {
            Download.Show(true);
            StartCoroutine(Download.DownLoadXml());
        }
        else
        {
            GoToMain();
        }

    }

    public IEnumerator VRDemand(int type ,string url ,string title )
    {
        // Same two-second delay and mask hiding as VRStart, then playback starts directly in the
        // VideoUI stage.
        yield return new WaitForSeconds(2f);
        mask.gameObject.SetActive(false);
        SetUIStage(UIStage.VideoUI);
        VideoCtrl.Show(true);
        VideoCtrl.Play(type, url, title);
    }

    public void GoToMain()
    {
        m_UIStage = UIStage.MainUI;
        Main.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        // Simulates a click on the first toggle, so toggles must already contain key 0 or the
        // lookup throws KeyNotFoundException.
        toggles[0].GetComponent<VRInteractiveItem>().Click();
    }

    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_UIStage == UIStage.MainUI || m_UIStage == UIStage.LoginUI)
            {
                // Escape only opens the panel; it is closed through BtnCancel.
                if (!QuitUI.gameObject.activeSelf)
                {
                    QuitUI.Show(true);
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        // Saves the token on every application quit, however it is triggered.
        HTTPManager.SaveToken();
    }

    void OnClickBtnCancel()
    {
        QuitUI.gameObject.SetActive(false);
    }

    void OnClickBtnQuit()
    {
        SvrPlugin.Instance.EndVr();
        Application.Quit();
    }

    void OnHideLeft()
    {
        // Kill(true) completes the running tween first, so the next offset starts from the
        // finished position: three quick clicks move the grid exactly 3 × 837.
        mTween.Kill(true);
        mTween = CourseGridView.DOAnchorPosX(CourseGridView.anchoredPosition.x + 837, 0.5f);
    }

    public void OnHideRight()
    {
        mTween.Kill(true);
        mTween = CourseGridView.DOAnchorPosX(CourseGridView.anchoredPosition.x - 837, 0.5f);
    }

    public void SetRow(int num)
    {
        // Rows of five, rounded up: 12 items give 2 full rows plus 1, so 3 rows.
        currentRows = num / 5 + (num % 5 > 0 ? 1 : 0);
        topRow = 1;
        bottomRow = 2;
        GridLayoutGroup courseGridVi = CourseGridView.GetComponent<GridLayoutGroup>();
        // More than 8 items are laid out in two fixed rows that grow sideways and are shifted by
        // BtnLeft and BtnRight; up to 8 items use four fixed columns.
        if (num > 8)
        {
            courseGridVi.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            courseGridVi.constraintCount = 2;
        }
        else
        {
            courseGridVi.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            courseGridVi.constraintCount = 4;
        }
    }


    public void ShowCourseList(int type)
    {
        currType = type;

        // Type -1 skips the course list and plays a fixed live stream in the video panel, hiding
        // the background and theme.
        if (type == -1)
        {

            SetUIStage(UIStage.VideoUI);
            VideoCtrl.Show(true);
            VideoCtrl.Play(type, "http://stream.example/live/STREAM_ID/playlist.m3u8", string.Empty);
            background.gameObject.SetActive(false);
            ThemeUI.gameObject.SetActive(false);
        }
        else
        {
            // Cached data builds the items now; otherwise the grid is sized as empty and
            // HTTPManager.LoadData fetches the type.
            if (HTTPManager.AppInfos.ContainsKey(type))
            {
                CollegeList dat = HTTPManager.AppInfos[type];
                int count = dat.Count;
                for (int i = 0; i < count; i++)
                {
                    // Folds type into the toggle range 1 to 7: 8 becomes 1, 14 becomes 0 and then
                    // 1, and 7 stays 7. currType keeps the unfolded value.
                    if (type > 7)
                    {
                        type %= 7;
                    }
                    if (type == 0)
                        type = 1;
                    // Each clone is parented to the grid and has its scale, position and rotation
                    // reset so that the layout group alone places it.
                    GameObject course = Instantiate(courseItem, CourseGridView);
                    course.GetComponent<CourseListItem>().currChild = i;
                    course.GetComponent<CourseListItem>().currentTeacherId = dat.Childs[i].user_id;
                    course.GetComponent<CourseListItem>().SetVideoData(dat.Childs[i]);
                    course.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    course.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
                    course.GetComponent<RectTransform>().localRotation = Quaternion.identity;
                    toggles[type - 1].GetComponent<SchoolListItem>().CourseListItems.Add(course);
                }
                SetRow(count);
            }
            else
            {
                SetRow(0);
                StartCoroutine(HTTPManager.LoadData(type));
            }
        }

    }

    public void ReloadData()
    {
        // Retries the current course type and hides the reload button until something shows it
        // again.
        StartCoroutine(HTTPManager.ReloadData(currType));
        Reload.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        // When the TransferStation teacherId is 0, this falls back to currTeacher, which
        // MyFollowListem sets on click.
        if (MonoSingleton<TransferStation>.instance.teacherId == 0) {
            StartCoroutine (HTTPManager.TeacherIn (currTeacher));
		}
		else 
		{
			StartCoroutine (HTTPManager.TeacherIn (MonoSingleton<TransferStation>.instance.teacherId));
		}
    }

    public void RefreshVideo()
    {
        StartCoroutine(HTTPManager.MyVideoCollection());
    }
    public void RefreshMyFollow()
    {
        StartCoroutine(HTTPManager.MyFollow());
    }
    public void CancelCollect()
    {
        StartCoroutine(HTTPManager.VideoCancelCollection());
    }

    public void RefreshTeacher()
    {
        if (MonoSingleton<TransferStation>.instance.teacherId == 0) {
            StartCoroutine(HTTPManager.ReshTeacher(currTeacher));
        }
        else
        {
            StartCoroutine(HTTPManager.ReshTeacher(MonoSingleton<TransferStation>.instance.teacherId));
        }
    }

    void DisPlaySystemInfo()
    {
        // Overwrites Log with device details, unlike mLog, which appends.
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("设备信息");
        builder.AppendLine(string.Format("设备模型：{0}\n", SystemInfo.deviceModel));
        builder.AppendLine(string.Format("设备名称：{0}\n", SystemInfo.deviceName));
        builder.AppendLine(string.Format("设备类型：{0}\n", SystemInfo.deviceType.ToString()));
        builder.AppendLine(string.Format("设备唯一标识符：{0}\n", SystemInfo.deviceUniqueIdentifier));
        builder.AppendLine(string.Format("操作系统：{0}\n", SystemInfo.operatingSystem));

        Log.text = builder.ToString();
    }

    public void mLog(string s)
    {
        // Keeps every logged line, so Log.text grows with each call.
        info.AppendLine(s);
        Log.text = info.ToString();
    }
}
