/*
 * Course detail panel that shows a video's title, summary, icon and view count, toggles its
 * favourite state and starts playback. Playback reads the video's url, name, VR flag and pay flags
 * from TransferStation, which CourseVideo fills before opening this panel. CourseVideo also sets
 * the starting favourite state through SetCollection. Paid videos go through a confirmation box
 * (Charging). Its confirm button starts the charge request and opens a result box (tips), whose
 * text SetTtext sets.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;
using System.Collections.Generic;

/// <summary>
/// 课程简介
/// </summary>
public class CourseInfo : UIBase
{
    public Text CourseTitle;
    public Text Uploadtime;
    public Text Lecturer;
    public Text Info;
    public Image VideoIcon;
    public Text watchNumber;


    public Image CollectionImage;
    public Sprite yishouchang;
    public Sprite weihouchang;


    public VRInteractiveItem BtnPlay;
    public VRInteractiveItem BtnBack;

    public VRInteractiveItem Btn_sure;
    public VRInteractiveItem Btn_cancel;
    public VRInteractiveItem BtnTSure;

    public VRInteractiveItem BtnCollection;

    //是否收藏
    bool isCollection;
    public Transform Charging;
    public RectTransform tips;
    public Text T_Text;
    SchoolDetail videoDetail;
    public int videoCount;
    /// <summary>
    /// Static handle set on awake; CourseVideo reads it to fill this panel.
    /// </summary>
    public static CourseInfo intance;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        intance = this;
        BtnPlay.OnClick += OnClickBtnPlay;
        BtnBack.OnClick += OnClickBtnBack;
        BtnCollection.OnClick += OnClickBtnCollection;
        Btn_sure.OnClick += Btn_sure_OnClick;
        Btn_cancel.OnClick += Btn_cancel_OnClick;
        BtnTSure.OnClick += BtnTSure_OnClick;
    }

    /// <summary>
    /// Refreshes the teacher's videos; when they land, the clicked CourseVideo re-reads its entry
    /// into TransferStation.
    /// </summary>
    void BtnTSure_OnClick()
    {
        MainUI.Instance.RefreshTeacher();
        tips.gameObject.SetActive(false);
    }

    void Btn_cancel_OnClick()
    {
        Charging.gameObject.SetActive(false);
    }

    void Btn_sure_OnClick()
    {

        // The charge request runs as a coroutine, so the result box opens at once and its text is
        // set separately by SetTtext.
        StartCoroutine(HTTPManager.VdCharging());

        Charging.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);



    }
    /// <summary>
    /// 收藏
    /// </summary>
    void OnClickBtnCollection()
    {
        //判断登入
        if (HTTPManager.isLogin)
        {
            // In this panel a favourited video shows weihouchang and an unfavourited one shows
            // yishouchang. The flag and sprite flip at once, without waiting for the request to
            // finish.
            if (isCollection)
            {
                StartCoroutine(HTTPManager.VideoCancelCollection());
                isCollection = false;
                CollectionImage.sprite = yishouchang;
            }
            else
            {
                StartCoroutine(HTTPManager.VideoCollection());
                isCollection = true;
                CollectionImage.sprite = weihouchang;
            }

        }
        else
        {
            MainUI.Instance.Message.Show(true);
            MainUI.Instance.Message.SetMessage("请先登录");
        }
    }


    /// <summary>
    /// Sets the starting favourite state from data[0].Childs[currentV].type, where 1 means
    /// favourited and 0 means not. Any other value leaves the previous state and sprite unchanged.
    /// data must be non-empty and currentV must be in range.
    /// </summary>
    public void SetCollection(List<Teacherinfo> data, int currentV)
    {
        //从后台设置收藏按钮初始状态
        if (data[0].Childs[currentV].type == 1)
        {
            CollectionImage.sprite = weihouchang;
            isCollection = true;
        }
        else if (data[0].Childs[currentV].type == 0)
        {
            CollectionImage.sprite = yishouchang;
            isCollection = false;
        }


    }
    /// <summary>
    /// Marks the video as favourited without reading the item data.
    /// </summary>
    public void SetMyCollection()
    {
        CollectionImage.sprite = weihouchang;
        isCollection = true;
    }
    public override void Dispose()
    {
        base.Dispose();
        BtnPlay.OnClick -= OnClickBtnPlay;
        BtnBack.OnClick -= OnClickBtnBack;
        BtnCollection.OnClick -= OnClickBtnCollection;
        Btn_sure.OnClick -= Btn_sure_OnClick;
        Btn_cancel.OnClick -= Btn_cancel_OnClick;
        BtnTSure.OnClick -= BtnTSure_OnClick;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {


        }



    }

    void Update()
    {

    }

    void OnClickBtnPlay()
    {
        // A logged-in user can play vip 0 videos and vip 1 videos with free 1, and gets the charge
        // confirmation for vip 1 with free 0. A logged-out user can play only vip 0. For a
        // logged-in user, any other vip value does nothing.
        if (HTTPManager.isLogin)
        {
            if (TransferStation.instance.vip == 1 && TransferStation.instance.free == 1)
            {
                // Every play path sends the click-count request, switches the UI stage, opens the
                // player with the values from TransferStation and hides the main view.
                StartCoroutine(HTTPManager.AddClick());
                MainUI.Instance.SetUIStage(MainUI.UIStage.VideoUI);
                MainUI.Instance.VideoCtrl.Show(true);
                MainUI.Instance.VideoCtrl.Play(TransferStation.instance.vr, TransferStation.instance.url, TransferStation.instance.v_name);
                MainUI.Instance.Main.gameObject.SetActive(false);
            }
            else if (TransferStation.instance.vip == 1 && TransferStation.instance.free == 0)
            {
                Charging.gameObject.SetActive(true);
            }
            else if (TransferStation.instance.vip == 0)
            {
                StartCoroutine(HTTPManager.AddClick());
                MainUI.Instance.SetUIStage(MainUI.UIStage.VideoUI);
                MainUI.Instance.VideoCtrl.Show(true);
                MainUI.Instance.VideoCtrl.Play(TransferStation.instance.vr, TransferStation.instance.url, TransferStation.instance.v_name);
                MainUI.Instance.Main.gameObject.SetActive(false);
            }
        }
        else if(TransferStation.instance.vip == 0)
        {
            StartCoroutine(HTTPManager.AddClick());
            MainUI.Instance.SetUIStage(MainUI.UIStage.VideoUI);
            MainUI.Instance.VideoCtrl.Show(true);
            MainUI.Instance.VideoCtrl.Play(TransferStation.instance.vr, TransferStation.instance.url, TransferStation.instance.v_name);
            MainUI.Instance.Main.gameObject.SetActive(false);
        }
        else
        {
            MainUI.Instance.Message.Show(true);
            MainUI.Instance.Message.SetMessage("这个是付费视频,请先登录");
        }
    




    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnClickBtnBack()
    {
        // When the panel was opened from the favourites list, it returns there and refreshes that
        // list. Otherwise it goes back to the teacher introduction with its back button shown.
        if (TransferStation.instance.isCollection)
        {
            //刷新
            Player.instance.ReshMyVideoList(); 
            MainUI.Instance.RefreshVideo();
            this.Show(false);
        }
        else
        {
            MainUI.Instance.Refresh();
            MainUI.Instance.TeacherIntroUI.Show(true);
            this.Show(false);
            MainUI.Instance.SetUIStage(MainUI.UIStage.MainUI);
            MainUI.Instance.TeacherIntroUI.BtnBack.gameObject.SetActive(true);
        }
    
    }

    /// <summary>
    /// The index comes from the clicked CourseVideo, not from the data passed in.
    /// </summary>
    public void SetVideoDetail(Teacherinfo data,Sprite sprite)
    {
        CourseTitle.text = string.Format("《{0}》", data.Childs[CourseVideo.intance.VideoCount].v_name);
        Info.text = string.Format("<color=#A5A5A7>简介：</color>{0}", data.Childs[CourseVideo.intance.VideoCount].info);
        VideoIcon.sprite = sprite;
    }

    public void CleanVideoDetail()
    {
        // Restores the placeholder title and an empty summary, and clears the icon.
        CourseTitle.text = string.Format("《{0}》", "课题名称");
        Info.text = string.Format("<color=#A5A5A7>简介：</color>{0}", string.Empty);
        VideoIcon.sprite = null;
    }

    /// <summary>
    /// Maps a charge result code to the tips text: 0 is failure, 1 is success and 2 is not enough
    /// remaining time. Any other code leaves the previous text.
    /// </summary>
    public void SetTtext(int code)
    {
        switch (code)
        {
            case 0:
                T_Text.text = "扣费失败";
                break;
            case 1:
                T_Text.text = "扣费成功";
                break;
            case 2:
                T_Text.text = "剩余时间不足";
                break;
        }
    }
}
