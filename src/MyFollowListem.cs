/*
 * One followed-teacher tile. Clicking it requests the teacher's details, records the id in
 * HTTPManager.userid and MainUI.currTeacher, opens the teacher intro panel with this tile's icon
 * and hides the player's close button. Its name and thumbnail come from the entry at
 * Player.instance.currentFollow.
 */
using UnityEngine;
using Torrodex;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public class MyFollowListem : UIBase
{
    public Text TeacherName;
    public Image TeacherIcon;



    private VRInteractiveItem m_VRInteractiveItem;

    private CollegeList collegeList;

    public static MyFollowListem instance;

    public int currentID;
    bool isLoad = true;


    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(190f, 280f, 0f);
        m_VRInteractiveItem.OnClick += OnClick;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClick;
    }

    private void OnClick()
    {
        StartCoroutine(Torrodex.HTTPManager.TeacherIn(currentID));
        HTTPManager.userid = currentID;
        // MainUI uses currTeacher as its fallback when TransferStation has no teacherId.
        MainUI.Instance.currTeacher = currentID;
        MainUI.Instance.TeacherIntroUI.Show(true);
        Player.instance.Close.gameObject.SetActive(false);
        MainUI.Instance.TeacherIntroUI.SetTeacherIcon(TeacherIcon.sprite);        
    }

    public void SetData(MyFollowInfo data)
    {
        LoadImage(data);
    }

    public void LoadImage(MyFollowInfo data)
    {  
        // Player.instance.currentFollow must point at this tile's entry when this runs, because it
        // picks both the thumbnail and the name.
        StartCoroutine(HTTPManager.LoadImageF(data.Childs[Player.instance.currentFollow].thumb, TeacherIcon));
        TeacherName.text = data.Childs[Player.instance.currentFollow].name;
    }

    public void GetInfo(int id)
    {
        StartCoroutine(HTTPManager.TeacherIn(id));
    }
}
