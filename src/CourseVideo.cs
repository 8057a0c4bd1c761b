/*
 * One entry in a teacher's video list. SetVideoData fills its thumbnail, shortened name and a free
 * or paid badge from Childs[VideoCount]. On click it copies the selected video's fields into
 * TransferStation, closes the list views and opens CourseInfo with this video's details, view
 * count and favourite state. VideoCount must be set before SetVideoData or a click, because every
 * lookup indexes by it. The click path reads HTTPManager.data[0] rather than the data passed to
 * SetVideoData.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;

/// <summary>
/// 讲座列表
/// </summary>
public class CourseVideo : UIBase
{



    public Text CourseVideoName;
    public Image CourseVideoIcon;
    public Image IsPay;
    //免费
    public Image Free;
    //收费
    public Image Pay;
    public Text TimeText;

    VRInteractiveItem m_VRInteractiveItem;

    Teacherinfo teacherinfo;
    VideoInfo videoInfo;
    public int VideoCount;
    /// <summary>
    /// Points at the most recently awakened list entry until one is clicked, then at that one.
    /// </summary>
    public static CourseVideo intance;

    //视频路径
    public string url;
    public int currType;


    public int currChild;

    bool isLoad = true;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        intance = this;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        GetComponent<BoxCollider>().size = new Vector3(214, 140, 0);
        m_VRInteractiveItem.OnClick += OnClickPlay;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClickPlay;
    }

    void Update()
    {



    }

    void OnClickPlay()
    {
        // Makes this entry the one whose VideoCount CourseInfo.SetVideoDetail reads.
        intance = this;
        // GetData runs first so that TransferStation holds this video before CourseInfo can start
        // playback.
        GetData();
        MainUI.Instance.TeacherIntroUI.killVideoList();
        SetShow();
        MainUI.Instance.TeacherIntroUI.Show(false);
        MainUI.Instance.SetUIStage(MainUI.UIStage.IntroUI);
        MainUI.Instance.VideoIntroUI.Show(true);
        CourseInfo.intance.watchNumber.text = HTTPManager.data[0].Childs[VideoCount].click_count.ToString();
        CourseInfo.intance.SetCollection(HTTPManager.data, VideoCount);
        SetVideoDetail(HTTPManager.data, CourseVideoIcon.sprite);
    }

    public void SetVideoData(Teacherinfo data)
    {
        //看是否付费
        LoadImage(data);

        // vip 1 with free 0 shows Pay plus the duration with a ’ suffix, vip 0 shows Free, and vip
        // 1 with free 1 shows IsPay. Any other combination enables no badge.
        if (data.Childs[VideoCount].vip == 1 && data.Childs[VideoCount].free == 0)
        {
            Pay.gameObject.SetActive(true);
            TimeText.text = data.Childs[VideoCount].longtime + "’";

        }
        else if (data.Childs[VideoCount].vip == 0)
        {
            Free.gameObject.SetActive(true);
        }
        else if (data.Childs[VideoCount].vip == 1 && data.Childs[VideoCount].free == 1)
        {
            IsPay.gameObject.SetActive(true);
        }
    }

    public void LoadImage(Teacherinfo data)
    {

        StartCoroutine(HTTPManager.LoadImage(data.Childs[VideoCount].v_thumb, CourseVideoIcon));
        CourseVideoName.text = data.Childs[VideoCount].v_name;
        // A name of seven or more characters keeps its first six plus "...". For example, a
        // nine-character name shows as six characters and "...", while a six-character name stays
        // whole.
        if (CourseVideoName.text.Length >= 7)
        {
            CourseVideoName.text = CourseVideoName.text.Substring(0, 6);
            CourseVideoName.text += "...";
        }
    }

    public void SetVideoDetail(List<Teacherinfo> data, Sprite sprite)
    {
        CourseInfo.intance.CourseTitle.text = string.Format("《{0}》", data[0].Childs[VideoCount].v_name);
        CourseInfo.intance.Info.text = string.Format("<color=#A5A5A7>简介：</color>{0}", data[0].Childs[VideoCount].info);
        CourseInfo.intance.VideoIcon.sprite = sprite;
    }

    /// <summary>
    /// 点击视频关闭列表显示
    /// </summary>
    public void SetShow()
    {
        // Hides the all-videos view only when that view is the one in use.
        if (TeacherInfo.instance.isAll)
        {
            TeacherInfo.instance.AllVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取这条专家下的具体的视屏
    /// </summary>
    public void GetData()
    {

        currType = MainUI.Instance.CurrType;

        TransferStation.instance.url = HTTPManager.data[0].Childs[VideoCount].url;
        TransferStation.instance.v_name = HTTPManager.data[0].Childs[VideoCount].v_name;
        TransferStation.instance.vr = HTTPManager.data[0].Childs[VideoCount].vr;
        TransferStation.instance.vip = HTTPManager.data[0].Childs[VideoCount].vip;
        TransferStation.instance.free = HTTPManager.data[0].Childs[VideoCount].free;
        HTTPManager.cuid = HTTPManager.data[0].Childs[VideoCount].cu_id;

    }
}
