/*
 * Shows the signed-in account's avatar and name in the app header and routes the account button to
 * the login panel when no user is logged in, or to the personal center otherwise. OnPostAwake
 * publishes the component as the static instance and subscribes the click handler. Dispose removes
 * that handler again, so the two calls must stay paired.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using System;
using Torrodex;

public class AppInfo : UIBase
{
    public VRInteractiveItem AccountsBtn;
    public Text CurTime;
    public Image AccoutHead;
    public Text AccoutName;
    public static AppInfo instance;
    private DateTime curDateTime = new DateTime();
    public Sprite UnLoginHead;

    // 手机号
    public string phoneNum;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
        // Static access point for SetAccountInfo and OutAccountInfo; the last component to awaken
        // wins.
        instance = this;
        AccountsBtn.OnClick += OnClick;
    }

    public override void Dispose()
    {
        base.Dispose();
        AccountsBtn.OnClick -= OnClick;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnClick()
    {
        //登录
        if (!HTTPManager.isLogin)
        {
            MainUI.Instance.Login.Show(true);
        }
        else
        {
            //退出登录改为个人中心
            MainUI.Instance.Player.Show(true);
            MainUI.Instance.ThemeUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 暂时取消时间的记录
    /// </summary>
    void RecordTime()
    {
        curDateTime = DateTime.Now;
        CurTime.text = TimeUtils.DateTimeDayTimeHourAndMin(curDateTime);
    }


    public void SetAccountInfo(PersonalInfo info)
    {

        // The avatar loads through a coroutine on this component, so the name shows before the
        // image arrives.
        StartCoroutine(HTTPManager.LoadImageF(info.thumb, AccoutHead));
        AccoutName.text = info.name;
    }

    public void OutAccountInfo()
    {

        AccoutHead.sprite = UnLoginHead;
        AccoutName.text = "未登录";

    }



}
