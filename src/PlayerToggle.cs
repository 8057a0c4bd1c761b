/*
 * Acts as one tab of the profile panel; its type field picks which of four sub-panels a click
 * opens. A click shows that sub-panel, hides the other three and starts the matching HTTPManager
 * request where there is one. It also sets the TransferStation isAtt and isCollection flags to
 * match the visible list. The VRToggle's NoSelected event clears isSelected, while DeselectAll,
 * reached through the static intance, hides every sub-panel and clears both flags.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;
using Develop;

public class PlayerToggle : UIBase
{
    public Text Title;
    /// <summary>
    /// Any value outside 0–3 makes OnClick do nothing.
    /// </summary>
    public int type; //0:MyAttention 1:我的收藏 2:学习时长 3:设置
    private VRInteractiveItem m_VRInteractiveItem;
    private VRToggle m_VRToggle;
    public bool isSelected;
    public RectTransform MyAttentionUI;
    public RectTransform MyCollection;
    public RectTransform MyTime;
    public RectTransform SetUp;

    private MyFollowInfo myFollowInfo;
    /// <summary>
    /// Set in OnPostAwake. With several tab objects it refers to whichever ran last;
    /// Player.OnClickClose and SetUp call DeselectAll through it.
    /// </summary>
    public static PlayerToggle intance;
    public PersonalInfo perInfo;
    public List<GameObject> PlayerListItems = new List<GameObject>();

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        intance = this;
        // Both components must sit on this GameObject; otherwise GetComponent returns null and the
        // subscriptions below fail.
        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRToggle = GetComponent<VRToggle>();
        m_VRInteractiveItem.OnClick += OnClick;
        m_VRToggle.NoSelected += NotSelect;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClick;
        m_VRToggle.NoSelected -= NotSelect;
    }

    private void OnClick()
    {

        if (type == 0)//我的关注
        {
            isSelected = true;
            // The request runs as a coroutine on this tab, and the sub-panel below is shown at
            // once, before any response arrives.
            StartCoroutine(HTTPManager.MyFollow());
            MyAttentionUI.gameObject.SetActive(true);
            MyCollection.gameObject.SetActive(false);
            MyTime.gameObject.SetActive(false);
            SetUp.gameObject.SetActive(false);
            // Each branch sets at most one of isAtt and isCollection to true, so the flags always
            // name the list on show, or neither.
            MonoSingleton<TransferStation>.instance.isCollection = false;
            MonoSingleton<TransferStation>.instance.isAtt = true;
        }
        else if (type == 1)//收藏
        {
            isSelected = true;
            StartCoroutine(HTTPManager.MyVideoCollection());
            MyCollection.gameObject.SetActive(true);
            MyAttentionUI.gameObject.SetActive(false);
            MyTime.gameObject.SetActive(false);
            SetUp.gameObject.SetActive(false);
            MonoSingleton<TransferStation>.instance.isCollection = true;
            MonoSingleton<TransferStation>.instance.isAtt = false;
        }
        else if (type == 2) //学习时长
        {
            isSelected = true;
            // Study time comes from the cached HTTPManager.longtime with no new request, and
            // Player.SetPlayerInfo displays it.
            MainUI.Instance.Player.SetPlayerInfo(HTTPManager.longtime);
            MyCollection.gameObject.SetActive(false);
            MyAttentionUI.gameObject.SetActive(false);
            MyTime.gameObject.SetActive(true);
            SetUp.gameObject.SetActive(false);
            MonoSingleton<TransferStation>.instance.isCollection = false;
            MonoSingleton<TransferStation>.instance.isAtt = false;

        }
        else if (type == 3)//设置
        {
            isSelected = true;
            MyCollection.gameObject.SetActive(false);
            MyAttentionUI.gameObject.SetActive(false);
            MyTime.gameObject.SetActive(false);
            SetUp.gameObject.SetActive(true);
            // The account avatar and name are copied from AppInfo each time this tab opens, so
            // they match the current login.
            SetUp.GetComponent<SetUp>().SetAccount();
            MonoSingleton<TransferStation>.instance.isCollection = false;
            MonoSingleton<TransferStation>.instance.isAtt = false;
        }
    }
    private void NotSelect()
    {
        isSelected = false;
    }

    public void DeselectAll()
    {
        isSelected = false;
        // Resets this toggle and the others in its group through VRToggle. isSelected is also
        // cleared directly above.
        m_VRToggle.NotSelected();
        m_VRToggle.DeselectOthers();
        MyAttentionUI.gameObject.SetActive(false);
        MyCollection.gameObject.SetActive(false);
        MonoSingleton<TransferStation>.instance.isCollection= false;
        MonoSingleton<TransferStation>.instance.isAtt= false;
        MyTime.gameObject.SetActive(false);
        SetUp.gameObject.SetActive(false);
    }
}
