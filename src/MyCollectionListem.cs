/*
 * One tile in the collected videos list. Clicking the tile copies the video's url and name into
 * TransferStation, opens the course intro panel and fills it from HTTPManager.V_data at currentID.
 * The collection button sets HTTPManager.cuid, asks MainUI to cancel the collection and destroys
 * the tile. The tile's own label and thumbnail come from the entry at
 * Player.instance.currentFollow, not from currentID.
 */
using UnityEngine;
using Torrodex;
using Develop;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using System.Collections.Generic;

/// <summary>
/// 我的视频列表说明;
/// </summary>
public class MyCollectionListem : UIBase
{
    public Text Videoname;
    public Image VideoIcon;



    private VRInteractiveItem m_VRInteractiveItem;
    public VRInteractiveItem BtnColltion;



    public static MyCollectionListem instance;

    public int currentID;
    public int currentCuid;

    public Image free;
    public Image pay;
    public Image ispay;
    bool isLoad = true;


    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(309f, 320f, 0f);
        m_VRInteractiveItem.OnClick += OnClick;
        BtnColltion.OnClick += BtnCollTionOnClick;
    }

    private void BtnCollTionOnClick()
    {
        // The shared cuid is set before the cancel request starts, and the tile is destroyed at
        // once without waiting for the response.
        HTTPManager.cuid = currentCuid;
        MainUI.Instance.CancelCollect();
        Destroy(gameObject);
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClick;
    }

    private void OnClick()
    {
        // Reads only V_data[0], so currentID must be a valid index into its Childs.
        MonoSingleton<TransferStation>.instance.url = HTTPManager.V_data[0].Childs[currentID].url;
        MonoSingleton<TransferStation>.instance.v_name = HTTPManager.V_data[0].Childs[currentID].v_name;
        MainUI.Instance.VideoIntroUI.Show(true);
        CourseInfo.intance.SetMyCollection();
        SetVideoDetail(HTTPManager.V_data, VideoIcon.sprite);
        CourseInfo.intance.watchNumber.text = HTTPManager.V_data[0].Childs[currentID].click_count.ToString();
        HTTPManager.cuid = currentCuid; 
    }

    public void SetData(MyCollection data)
    {
        LoadImage(data);
    }

    public void LoadImage(MyCollection data)
    {  
        StartCoroutine(HTTPManager.LoadImageF(data.Childs[Player.instance.currentFollow].v_thumb, VideoIcon));
        Videoname.text = data.Childs[Player.instance.currentFollow].v_name;      
        // Names of 7 or more characters become their first 6 plus "...", so "ABCDEFG" shows as
        // "ABCDEF...".
        if (Videoname.text.Length >= 7)
        {
            Videoname.text = Videoname.text.Substring(0, 6);
            Videoname.text += "...";
        }
    }

    public void SetVideoDetail(List<MyCollection> data,Sprite sprite)
    {   
        // Uses the sprite the tile currently shows, which is the one LoadImageF set if it has
        // finished.
        CourseInfo.intance.CourseTitle.text = string.Format("《{0}》", data[0].Childs[currentID].v_name);
        CourseInfo.intance.Info.text = string.Format("<color=#A5A5A7>简介：</color>{0}", data[0].Childs[currentID].info);
        CourseInfo.intance.VideoIcon.sprite = sprite;
    }
}
