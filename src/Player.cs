/*
 * Runs the profile panel. It builds grid items for followed teachers and collected videos, picking
 * the grid layout from the item count. Four arrow buttons slide either grid sideways. OnPostAwake
 * loads the two item prefabs, subscribes the button handlers and sets the static instance, which
 * TeacherInfo uses to reach Close. Closing deselects the PlayerToggle tabs and brings back the
 * theme UI. GetMinuteTime turns a count of seconds into minutes:seconds text.
 */
using System.Collections.Generic;
using UnityEngine;
using Torrodex;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using DG.Tweening;
using Develop;

public class Player : UIBase
{
    public VRInteractiveItem Renewal;
    public VRInteractiveItem Close;
    public Text nickname;
    public Text time;
    public Text value;
    public Transform tip;
    public VRInteractiveItem ExitPlayer;
    private RectTransform MyAttentionUI;
    public GameObject MyFollowListItem;
    public GameObject MyVideoListItem;
    public RectTransform MyFollowGridView;
    public RectTransform MyVideoGridView;
    public List<GameObject> teacherlist = new List<GameObject>();
    public List<GameObject> Videolist = new List<GameObject>();
    /// <summary>
    /// Set in OnPostAwake; TeacherInfo.OnClickBtnBack uses it to re-show the Close button.
    /// </summary>
    public static Player instance;
    /// <summary>
    /// Both Show methods write their loop index here. After a build it holds the index of the last
    /// item, or keeps its old value when the data is empty.
    /// </summary>
    public int currentFollow;
    public int currentVideo;
    public VRInteractiveItem BtnCLeft;
    public VRInteractiveItem BtnCRight;
    public VRInteractiveItem BtnFLeft;
    public VRInteractiveItem BtnFRight;

    private VRToggle m_VRToggle;
    /// <summary>
    /// One tween is shared by all four arrow buttons. Each click first calls Kill(true), which
    /// jumps the running slide to its end, so a quick second click starts from a whole page.
    /// </summary>
    private Tween mTween;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        // The prefabs are loaded by name from Resources. The "as" cast gives null if an asset is
        // missing or is not a GameObject.
        MyFollowListItem = Resources.Load("MyFollowList") as GameObject;
        MyVideoListItem = Resources.Load("MyVideoItem") as GameObject;
        Close.OnClick += OnClickClose;
        BtnCLeft.OnClick += BtnCLeft_OnClick;
        BtnCRight.OnClick += BtnCRight_OnClick;
        BtnFLeft.OnClick += BtnFLeft_OnClick;
        BtnFRight.OnClick += BtnFRight_OnClick;
    }

    private void BtnFRight_OnClick()
    {
        mTween.Kill(true);
        // Slides the follow grid one page left, 1081 units over 0.5 s. For example, x=0 goes to
        // -1081, and a second click goes to -2162.
        mTween = MyFollowGridView.DOAnchorPosX(MyFollowGridView.anchoredPosition.x - 1081, 0.5f);
    }

    private void BtnFLeft_OnClick()
    {
        mTween.Kill(true);
        // Same page size in the other direction, adding 1081 to x.
        mTween = MyFollowGridView.DOAnchorPosX(MyFollowGridView.anchoredPosition.x + 1081, 0.5f);
    }

    private void BtnCRight_OnClick()
    {
        mTween.Kill(true);
        // The video grid pages with the same 1081-unit step as the follow grid.
        mTween = MyVideoGridView.DOAnchorPosX(MyVideoGridView.anchoredPosition.x - 1081, 0.5f);
    }

    private void BtnCLeft_OnClick()
    {
        mTween.Kill(true);
        mTween = MyVideoGridView.DOAnchorPosX(MyVideoGridView.anchoredPosition.x + 1081, 0.5f);
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

    public void OnClickClose()
    {        
        // Resets the tabs before hiding the panel, so every sub-panel is closed and both
        // TransferStation flags are false the next time the panel opens.
        PlayerToggle.intance.DeselectAll();
        Show(false);
        MainUI.Instance.ThemeUI.gameObject.SetActive(true);
    }

    public void SetPlayerInfo(int Logtime)
    {
        // Logtime is shown as given, with no conversion, followed by the minutes suffix; 125 shows
        // as "125 分钟".
        time.text = Logtime.ToString() +" 分钟";
    }
    public void ShowMyFollowList(MyFollowInfo data)
    {
        GridLayoutGroup g = MyFollowGridView.GetComponent<GridLayoutGroup>();
        // More than 8 items gives two fixed rows, so the grid grows sideways and the arrows page
        // through it; 9 items lay out as 2 rows of 5. Up to 8 items use four fixed columns.
        if (data.Count > 8)
        {
            g.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            g.constraintCount = 2;
        }
        else
        {
            g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            g.constraintCount = 4;
        }
        int length = data.Count;

        for (int i = 0; i < length; i++)
        {

            currentFollow = i;
            // Items are parented to the grid so the GridLayoutGroup places them. Old items are not
            // removed here, so ReshMyFollowList has to run before a rebuild or the old ones stay
            // next to the new.
            GameObject follow = GameObject.Instantiate(MyFollowListItem, MyFollowGridView);
            // Each item gets the whole MyFollowInfo; its own teacher comes only from currentID on
            // the next line.
            follow.GetComponent<MyFollowListem>().SetData(data);
            follow.GetComponent<MyFollowListem>().currentID = data.Childs[i].teacher_id;
            // Scale, position and rotation are reset after parenting, so the item sits flat in the
            // grid whatever transform the prefab stored.
            follow.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            follow.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            follow.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            teacherlist.Add(follow);
        }
    }
    public void ShowMyVideoList(MyCollection data)
    {
        GridLayoutGroup g = MyVideoGridView.GetComponent<GridLayoutGroup>();
        if (data.Count > 8)
        {
            g.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            g.constraintCount = 2;
        }
        else
        {
            g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            g.constraintCount = 4;
        }
        int length = data.Count;

        for (int i = 0; i < length; i++)
        {

            currentFollow = i;
            GameObject video = GameObject.Instantiate(MyVideoListItem, MyVideoGridView);
            video.GetComponent<MyCollectionListem>().SetData(data);
            // Video items carry both their list index and cu_id, while follow items carry only
            // teacher_id.
            video.GetComponent<MyCollectionListem>().currentID = i;
            video.GetComponent<MyCollectionListem>().currentCuid = data.Childs[i].cu_id;
            video.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            video.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            video.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            Videolist.Add(video);
        }
    }

    public void ReshMyVideoList()
    {
        foreach (GameObject obj in Videolist)
        {
            // Destroy takes effect at the end of the frame. Clearing the list below drops the
            // references at once, so the next Show starts from an empty list.
            Destroy(obj);
        }
        Videolist.Clear();
    }
    public void ReshMyFollowList()
    {
        foreach (GameObject obj in teacherlist)
        {
            Destroy(obj);
        }
        teacherlist.Clear();
    }

    public static string GetMinuteTime(float time)
    {
        // Zero and negative inputs return "0:00".
        if (time <= 0)
            return "0:00";

        // The int casts drop fractions, so 125.7 gives m=2, s=5.
        int m = (int)time / 60;//分
        int s = (int)time % 60;//秒

        string fen = "0:00";
        // Minutes of 60 and above are clamped to "59:59".
        if (m >= 60)
        {
            fen = "59:59";
        }
        else if (m < 10 && s >= 10)
        {
            // 130 s gives m=2, s=10, shown as "02:10".
            fen = "0" + m + ":" + s;
        }
        else if (m < 10 && s < 10)
        {
            // 125 s gives m=2, s=5, shown as "02:05".
            fen = "0" + m + ":0" + s;
        }
        else if (m >= 10 && s < 10)
        {
            // 605 s gives m=10, s=5, shown as "10:05".
            fen = m + ":0" + s;
        }
        else
        {
            // 630 s gives m=10, s=30, shown as "10:30".
            fen = m + ":" + s;
        }

        return fen;
    }
}
