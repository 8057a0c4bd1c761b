/*
 * Grid item for one expert entry that queues its icon and name for loading. On click it records
 * the teacher id, requests that teacher's data and opens the teacher introduction with this
 * entry's details.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;

public class CourseListItem : UIBase
{



    public Text CourseName;
    public Image CourseIcon;
    //收费标志
    public Image vip;
    VRInteractiveItem m_VRInteractiveItem;

    public SchoolDetail videoDetail;

    CollegeList collegeList;

    public static CourseListItem instance;
    public int currChild;
    public int currentTeacherId;
    public int currType = 1;

    bool isLoad = true;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        GetComponent<BoxCollider>().size = new Vector3(190, 280, 0);

        m_VRInteractiveItem.OnClick += OnClick;
        vip.gameObject.SetActive(false);
    }


    public override void Dispose()
    {
        base.Dispose();

        m_VRInteractiveItem.OnClick -= OnClick;
    }

    void OnClick()
    {
        TransferStation.instance.teacherId = currentTeacherId;
        StartCoroutine(HTTPManager.TeacherIn(currentTeacherId));

        currType = MainUI.Instance.CurrType;
        Debug.Log(MainUI.Instance.CurrType);
        Debug.Log(MainUI.Instance.CurrType % 7);
        // Category 14 reads its entries from category 5's slot. For example, CurrType 14 makes the
        // following lines read HTTPManager.AppInfos[5].Childs[currChild].
        if(currType==14)
        {
            currType = 5;
        }

        DataTemplate.instance.currChild = currChild;
        HTTPManager.userid = videoDetail.user_id;
        // The entry's code is copied from the category list into videoDetail before videoDetail is
        // passed to the introduction panel.
        videoDetail.code = HTTPManager.AppInfos[currType].Childs[currChild].code;
        MainUI.Instance.SetUIStage(MainUI.UIStage.IntroUI);
        MainUI.Instance.TeacherIntroUI.Show(true);
        MainUI.Instance.TeacherIntroUI.SetVideoDetail(videoDetail, CourseIcon.sprite);
    }

    public void SetVideoData(SchoolDetail data)
    {
        videoDetail = data;
        LoadImage();
    }
    public void LoadImage()
    {
        // With no sprite yet, the icon and name go to the shared load queue. Otherwise only the
        // name is refreshed from videoDetail.
        if (CourseIcon.sprite == null)
        {
            HTTPManager.AddLoadQueue(this.videoDetail, CourseIcon, CourseName);
        }
        else
        {
            CourseName.text = videoDetail.name;
        }
    }
}
