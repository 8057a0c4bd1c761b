/*
 * Runs a clickable course tile. SetVideoData stores a SchoolDetail and fills in the tile. A click
 * switches MainUI to the intro stage, shows VideoIntroUI and hides the theme UI.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;

public class TeacherListItem : UIBase
{
    public Text CourseVideoName;
    public Image CourseVideoIcon;
    private VRInteractiveItem m_VRInteractiveItem;
    SchoolDetail videoDetail;
    private bool isLoad = true;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        // Resizes the collider to 190×280 with no depth so raycast hits cover the tile; a
        // BoxCollider must be on this object.
        GetComponent<BoxCollider>().size = new Vector3(190, 280, 0);
        m_VRInteractiveItem.OnClick += OnClickPlay;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClickPlay;
    }

    private void Update()
    {
    }

    private void OnClickPlay()
    {
        MainUI.Instance.SetUIStage(MainUI.UIStage.IntroUI);
        MainUI.Instance.VideoIntroUI.Show(true);
        MainUI.Instance.ThemeUI.gameObject.SetActive(false);
    }

    public void SetVideoData(SchoolDetail data)
    {
        videoDetail = data;
        LoadImage();
    }

    public void LoadImage()
    {
        // With no sprite yet, the icon and name are queued with HTTPManager for loading. With one,
        // only the name is set, so the image is not fetched again.
        if (CourseVideoIcon.sprite == null)
        {
            HTTPManager.AddLoadQueue(videoDetail, CourseVideoIcon, CourseVideoName);
        }
        else
        {
            CourseVideoName.text = videoDetail.name;
        }
     }
}
