/*
 * Keyboard controller that owns the typed text buffer. Key buttons send Input and Backspace
 * events; it edits the buffer and broadcasts the whole string as a GetKey event. A CurInput event
 * seeds the buffer with an existing value, and hiding clears it. Caps Lock flips the case of the
 * letter labels and of the flag that key buttons read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using VRStandardAssets.Utils;

public class KeyboardCtrl : UIBase
{
    public RectTransform Letter;
    public VRInteractiveItem CapsLock;

    public bool isCap;
    public Sprite capUpImage;
    public Sprite capLowImage;

    public  StringBuilder text = new StringBuilder();
    public  Image CapsLockImage;
    public static KeyboardCtrl intance;
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        // Static handle read by KeyButton; the last instance to run setup is the one stored.
        intance = this;

        isCap = false;

        CapsLock.OnClick += CapsLock_OnClick;

        RegisterEvent(EvtType.Input, Input);
        RegisterEvent(EvtType.CloseKeyboard, CloseKeyboard);
        RegisterEvent(EvtType.Backspace, Backspace);
        RegisterEvent(EvtType.CurInput, CurInput);
    }

    private void CapsLock_OnClick()
    {
        isCap = !isCap;
        if (isCap)
        {
            CapsLockImage.sprite = capUpImage;

            // Each child of Letter needs a Text on itself or below it, because
            // GetComponentInChildren returning null would make the loop throw.
            foreach (Transform t in Letter)
            {
                Text value = t.GetComponentInChildren<Text>();
                value.text = value.text.ToUpper();
            }
        }
        else
        {
            CapsLockImage.sprite = capLowImage;

            foreach (Transform t in Letter)
            {
                Text value = t.GetComponentInChildren<Text>();
                value.text = value.text.ToLower();
            }
        }
        print(isCap);
    }

    public override void Dispose()
    {
        base.Dispose();
        EventCtrl.RemoveEvent(EvtType.Input, Input);
        EventCtrl.RemoveEvent(EvtType.CloseKeyboard, CloseKeyboard);
        EventCtrl.RemoveEvent(EvtType.Backspace, Backspace);
        EventCtrl.RemoveEvent(EvtType.CurInput, CurInput);
    }

    public override void Show(bool isShow)
    {
        if (!isShow)
        {
            // Clearing on hide means the next opening starts empty until a CurInput event seeds
            // it.
            text.Remove(0, text.Length);
        }
        base.Show(isShow);
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public  void Input(object obj)
    {
        EventData data = (EventData)obj;
        string value = data.GetData<string>();
        text.Append(value);
        // Listeners get the full buffer, not just the key: a buffer of "12" plus input "3" sends
        // "123".
        SendEvent(EvtType.GetKey, text.ToString());

    }

    void  CloseKeyboard(object obj)
    {

        Show(false);
    }

    void Backspace(object obj)
    {
        // On an empty buffer nothing is removed and no GetKey event goes out.
        if (text.Length > 0)
        {
            text.Remove(text.Length - 1, 1);
            SendEvent(EvtType.GetKey, text.ToString());
        }

    }

    void  CurInput(object obj)
    {
        EventData data = (EventData)obj;
        // Appends without clearing and sends no GetKey, which is why LoginCtrl hides the keyboard
        // (emptying the buffer) before seeding it.
        text.Append(data.GetData<string>());
    }
}
