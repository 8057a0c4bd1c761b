/*
 * Runs the teacher detail page: a trimmed resume, the teacher's icon, a follow toggle and a grid
 * of course videos built from the VideoItem prefab. The All button moves those same video objects
 * into a larger grid, which the Up and Down buttons scroll 900 units per click through one shared
 * tween. The Upper button moves them back. Follow state comes from SetFollow and flips on each
 * click while a Follow or CancelFollow request runs. Back destroys the videos and returns to the
 * main stage, refreshing either the profile follow list or the main data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;
using DG.Tweening;

public class TeacherInfo : UIBase
{
    public Text resume;
    public Text Uploadtime;
    public Text Lecturer;
    public Text Info;
    public Image TeacherIcon;
    public Image AttImage ;
    public Sprite yiguanzhu;
    public Sprite weiguanzhu;

    public VRInteractiveItem BtnBack;
    public VRInteractiveItem BtnAtt;
    public VRInteractiveItem BtnAll;
    public VRInteractiveItem BtnUp;
    public VRInteractiveItem BtnDown;
    public VRInteractiveItem BtnUpper;

    /// <summary>
    /// Follow state. SetFollow sets it from the server code, and clicks flip it right away without
    /// waiting for the request's result.
    /// </summary>
    bool isAttention;

    public RectTransform AllVideo;
    public RectTransform AllVideoGridView;
    public RectTransform V_BOX;
    private Tween mTween;
    public bool isAll;

    SchoolDetail videoDetail;
    FollowInfo fl;
    VideoInfo videoInfo;
    GameObject VideoItem;
    public RectTransform VideoGridView;
    /// <summary>
    /// Holds the most recent item built by ShowVideoList.
    /// </summary>
    GameObject go;
    /// <summary>
    /// Holds every video item from ShowVideoList. Both grids hold these same objects, which move
    /// between parents rather than being copied.
    /// </summary>
    public List<GameObject> CourseList = new List<GameObject>();
    public static TeacherInfo instance;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        VideoItem = Resources.Load("VideoItem") as GameObject;
        BtnBack.OnClick += OnClickBtnBack;
        BtnAll.OnClick += OnClickBtnAll;
        BtnAtt.OnClick += BtnAttention_OnClick;
        BtnUpper.OnClick += OnClickBtnUpper;
        BtnUp.OnClick += BtnUp_OnClick;
        BtnDown.OnClick += BtnDown_OnClick;
        instance = this;
    }

    public override void Dispose()
    {
        base.Dispose();
        BtnBack.OnClick -= OnClickBtnBack;
        BtnAll.OnClick -= OnClickBtnAll;
        BtnAtt.OnClick -= BtnAttention_OnClick;
        BtnUpper.OnClick -= OnClickBtnUpper;

        BtnUp.OnClick -= BtnUp_OnClick;
        BtnDown.OnClick -= BtnDown_OnClick;
    }

    private void Update()
    {
        
    }

    private void BtnDown_OnClick()
    {
        mTween.Kill(true);
        // Adding 900 to y lifts the content to show lower rows; Up subtracts 900. Kill(true) first
        // finishes any running move.
        mTween = AllVideoGridView.DOAnchorPosY(AllVideoGridView.anchoredPosition.y + 900, 0.5f);
    }

    private void BtnUp_OnClick()
    {       
        mTween.Kill(true);
        mTween = AllVideoGridView.DOAnchorPosY(AllVideoGridView.anchoredPosition.y - 900, 0.5f);
    }

    private void BtnAttention_OnClick()
    {
        // When not logged in, only a message is shown and the follow state stays as it was.
        if (HTTPManager.isLogin)
        {
            if (isAttention)
            {
                //已经关注过了再次点击 取消关注
                StartCoroutine(HTTPManager.CancelFollow());
                isAttention = false;
                AttImage.sprite = weiguanzhu;
            }
            else
            {
                StartCoroutine(HTTPManager.Follow());
                isAttention = true;
                AttImage.sprite = yiguanzhu;
            }
        }
        else
        {
            MainUI.Instance.Message.Show(true);
            MainUI.Instance.Message.SetMessage("请先登录");
            return;
        }
    }

    private void OnClickBtnAll()
    {
        isAll = true;
        AllVideo.gameObject.SetActive(true);
        V_BOX.gameObject.SetActive(false);
        BtnBack.gameObject.SetActive(false);
        foreach (GameObject go in CourseList)
        {
            if (go != null)
            {
                // Reparenting keeps each item's state, such as a loaded image. Items already
                // destroyed compare equal to null and are skipped.
                go.transform.parent = AllVideoGridView.transform;
            }
        }
    }

    private void OnClickBtnUpper()
    {
        AllVideo.gameObject.SetActive(false);
        V_BOX.gameObject.SetActive(true);
        BtnBack.gameObject.SetActive(true);
        foreach (GameObject go in CourseList)
        {
            if (go != null)
            {
                go.transform.parent = VideoGridView.transform;
            }
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

    private void OnClickBtnBack()
    {
        // The panel that opened this page decides the return. With the Player panel active, the
        // follow list refreshes and its Close button is shown again; otherwise the main data
        // reloads.
        if(MainUI.Instance.Player.gameObject.activeSelf)
        {
            MainUI.Instance.RefreshMyFollow();
            CleanVideoList();
            MainUI.Instance.SetUIStage(MainUI.UIStage.MainUI);
            Show(false);
            Player.instance.Close.gameObject.SetActive(true);
        }
        else
        {
            MainUI.Instance.ReloadData();
            CleanVideoList();
            MainUI.Instance.SetUIStage(MainUI.UIStage.MainUI);
            Show(false);
        }
    }

    public void SetVideoDetail(SchoolDetail data,Sprite sprite)
    {
        videoDetail = data;
        resume.text = string.Format("{0}", videoDetail.detail);
        // Resumes of 185 characters or more are cut to 185 and get "..." added, so a 200-character
        // text shows 188 characters.
        if(resume.text.Length>= 185)
        {
            resume.text = resume.text.Substring(0, 185);
            resume.text += "...";
        }
        TeacherIcon.sprite = sprite;
    }
    public void SetTeacherIcon(Sprite sprite)
    {
        TeacherIcon.sprite = sprite;
    }
    public void SetTeacherResume(Teacherinfo data)
    {
        resume.text = string.Format("{0}", data.detail);
        // Same trimming as SetVideoDetail, with a shorter 85-character limit.
        if (resume.text.Length >= 85)
        {
            resume.text = resume.text.Substring(0, 85);
            resume.text += "...";
        }
    }

    public void SetFollow(Teacherinfo data)
    {
        if (HTTPManager.isLogin)
        {

            // Code 1 means followed and 0 not followed; any other code leaves the previous state
            // and sprite.
            if (data.code == 1)
            {
                AttImage.sprite = yiguanzhu;
                isAttention = true;
            }
            else if (data.code == 0)
            {
                AttImage.sprite = weiguanzhu;
                isAttention = false;
            }
        }
        else
        {
            AttImage.sprite = weiguanzhu;
            isAttention = false;
        }
    }

    public void ShowVideoList(Teacherinfo data)
    {
        for (int i = 0; i < data.Coun; i++)
        {
            go = GameObject.Instantiate(VideoItem, VideoGridView);
                // The index i goes onto the static CourseVideo.intance, not onto the new item, and
                // is set before SetVideoData receives the whole Teacherinfo.
                CourseVideo.intance.VideoCount = i;
                go.GetComponent<CourseVideo>().SetVideoData(data);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                go.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                go.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            CourseList.Add(go);
        }

    }

    public void killVideoList()
    {
        foreach (GameObject Video in CourseList)
        {
            Destroy(Video);
        }
    }
    /// <summary>
    /// CourseList keeps the destroyed entries, which Unity reports as null; the grid-moving
    /// handlers check for null for this reason.
    /// </summary>
    public void CleanVideoList()
    {
        foreach (GameObject Video in CourseList)
        {
            Destroy(Video);
        }
    }
}
