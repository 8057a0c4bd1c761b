/*
 * Login panel with an account field drawn as one Text per character slot and a password
 * InputField, both sharing the single on-screen keyboard. Clicking a field hides and reopens the
 * keyboard, which clears its buffer. It then swaps which GetKey handler is registered and seeds
 * the keyboard with that field's current text, so later keystrokes update only the chosen field.
 * Login requires at least 11 digits and starts the login and person requests as coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using Torrodex;
using System.Collections.Generic;
using VRStandardAssets.Utils;
using System.Text.RegularExpressions;

public class LoginCtrl : UIBase
{
    public Transform AccountList;
    public VRInteractiveItem LoginBtn;
    public VRInteractiveItem CancelBtn;
    public Transform ThemeUI;

    public VRInteractiveItem Account;
    public VRInteractiveItem Password;

    public VRInteractiveItem InputField;

    public InputField ipf;

    public static LoginCtrl instance;

    public Text bgTip;

    public Text Placeholder;

    List<LoginText> loginTexts = new List<LoginText>();

    private string AccountText = string.Empty;  
    private string PasswordText = string.Empty;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        InputField.OnClick += InputField_OnClick;
       

        LoginBtn.OnClick += OnClickLogin;
        CancelBtn.OnClick += OnClickCancel;

        Account.OnClick += OnClickShowKeyboard;

        // Keeps the child order of AccountList, so slot i shows the i-th account character.
        int count = AccountList.childCount;
        for (int i = 0; i < count; i++)
        {
            loginTexts.Add(AccountList.GetChild(i).GetComponent<LoginText>());
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        LoginBtn.OnClick -= OnClickLogin;
        CancelBtn.OnClick -= OnClickCancel;
        Account.OnClick -= OnClickShowKeyboard;
        InputField.OnClick -= InputField_OnClick;
        EventCtrl.RemoveEvent(EvtType.GetKey, RefreshText);
        EventCtrl.RemoveEvent(EvtType.GetKey, RefreshPassword);
    }

    public override void Show(bool isShow)
    {     
        base.Show(isShow);
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void OnClickLogin()
    {
        // The account must be at least 11 characters long and contain only digits; RefreshText
        // caps it at 11, so exactly 11 digits reach the requests.
        if (AccountText.Length >= 11)
        {
            if (Regex.Match(AccountText, @"^\d+$").Success)
            {
                // The login coroutine belongs to this component, while the person request runs on
                // HTTPManager.Instance.
                StartCoroutine(HTTPManager.Login(AccountText,PasswordText));
                HTTPManager.Instance.StartCoroutine(HTTPManager.PersonIn(AccountText));
            }
            else
            {
                MainUI.Instance.Message.Show(true);
                MainUI.Instance.Message.SetMessage("请输入纯数字的手机号码!");
            }
        }
        else
        {
            MainUI.Instance.Message.Show(true);
            MainUI.Instance.Message.SetMessage("请输入11位手机号码!");
        }
    }

    public void OnClickCancel()
    { 
        int count = loginTexts.Count;
        for (int i = 0; i < count; i++)
        {
            loginTexts[i].value.text = string.Empty;
        }

        AccountText = string.Empty;
        PasswordText = string.Empty;

        ipf.text = string.Empty;

        bgTip.text = "输入手机APP帐号";

        Placeholder.text = "输入手机App密码";
        Show(false);
      
    }

    //显示输入密码;
    void InputField_OnClick()
    {
        Placeholder.text = string.Empty;
        // Hiding first empties the keyboard buffer, so the CurInput seed below replaces the
        // previous field's text instead of appending to it.
        MainUI.Instance.Keyboard.Show(false);
        // Dropping the account handler stops keystrokes from reaching both fields at once;
        // OnClickShowKeyboard does the reverse.
        EventCtrl.RemoveEvent(EvtType.GetKey, instance.RefreshText);
        RegisterEvent(EvtType.GetKey, RefreshPassword);
        // ipf is re-read from the InputField object on each click, replacing any reference set
        // beforehand.
        ipf = InputField.GetComponent<InputField>();
        MainUI.Instance.Keyboard.Show(true);
        SendEvent(EvtType.CurInput, PasswordText);
    }
   
 
    void OnClickShowKeyboard()
    {
        bgTip.text = string.Empty;
        MainUI.Instance.Keyboard.Show(false);
        EventCtrl.RemoveEvent(EvtType.GetKey, instance.RefreshPassword);
        RegisterEvent(EvtType.GetKey, RefreshText);
      
        MainUI.Instance.Keyboard.Show(true);
        SendEvent(EvtType.CurInput, AccountText);
    }

    public  void RefreshText(object obj)
    {
        EventData data = (EventData)obj;
        AccountText = data.GetData<string>();
        // A 12-digit buffer is stored and shown as its first 11 digits, while the keyboard buffer
        // itself still holds all 12.
        if (AccountText.Length > 11)
        {
            AccountText =  AccountText.Substring(0, 11);
        }
        int count = loginTexts.Count;
        for (int i = 0; i < count; i++)
        {
            // Slots past the text length are blanked, so after a Backspace the trailing digit
            // disappears.
            if (i < AccountText.Length)
            {
                loginTexts[i].value.text = AccountText.Substring(i, 1);
            }
            else
            {
                loginTexts[i].value.text = string.Empty;
            }
        }
    }

    public void RefreshPassword(object obj)
    {
        EventData data = (EventData)obj;
        PasswordText = data.GetData<string>();

        // The whole keyboard buffer replaces the password, with no length limit.
        ipf.text = PasswordText;//输入
    }
}
