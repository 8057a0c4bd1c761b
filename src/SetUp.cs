/*
 * Shows the settings sub-panel with the account avatar and name, plus About and log-out buttons.
 * SetAccount copies both values from AppInfo. Logging out resets the tabs and wipes the saved
 * login. It then shows a default avatar and the not-logged-in label, has AppInfo do the same, and
 * returns to the theme UI.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;
using Torrodex;

public class SetUp : UIBase
{
    public VRInteractiveItem AboutWeBtn;
    public VRInteractiveItem ExitLoginBtn;

    private GameObject Close;
    public RectTransform SetAboutWe;
    public Image SetHead;
    public Text SetName;
    public Sprite UnLoginHead;

    public static SetUp instance;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        AboutWeBtn.OnClick += AboutWeBtn_OnClick;
        ExitLoginBtn.OnClick += ExitLoginBtn_OnClick;
        // Found once by tag at awake. FindGameObjectWithTag sees only active objects, so the Close
        // object must be active at that moment, or About will fail on a null reference.
        Close = GameObject.FindGameObjectWithTag("Close");
    }

    private void ExitLoginBtn_OnClick()
    {
        //擦除帐号
        PlayerToggle.intance.DeselectAll();
        HTTPManager.isLogin = false;
        // DeleteAll removes every PlayerPrefs key, not just uid and Account, so PlayerSave finds
        // no session at the next start.
        PlayerPrefs.DeleteAll();
        HTTPManager.u_id = 0;
        OutAccountInfo();
        AppInfo.instance.OutAccountInfo();
        MainUI.Instance.Player.Show(false);
        MainUI.Instance.ThemeUI.gameObject.SetActive(true);
    }

    private void AboutWeBtn_OnClick()
    {
        SetAboutWe.gameObject.SetActive(true);
        Close.gameObject.SetActive(false);
    }

    public override void Dispose()
    {
        base.Dispose();       
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

    public void SetAccount()
    {
        SetHead.sprite = AppInfo.instance.AccoutHead.sprite;
        SetName.text = AppInfo.instance.AccoutName.text;
    }
    public void OutAccountInfo()
    {
        SetHead.sprite = UnLoginHead;
        SetName.text = "未登录";
    }
}
