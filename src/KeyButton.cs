/*
 * One key of the on-screen keyboard. At setup it labels itself from its KeyCode. On click it
 * raises a Backspace, CloseKeyboard or Input event, and the case of the input character follows
 * the shared KeyboardCtrl caps flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using VRStandardAssets.Utils;

public class KeyButton : UIBase
{
    public Text value;
    public  KeyCode key;

    private VRInteractiveItem m_VRInteractiveItem;
    public override void OnPostAwake()
    {
        base.OnPostAwake();

        // Backspace is labelled X and Escape gets a blank label; every other key shows the
        // character of its numeric code.
        if (key == KeyCode.Backspace)
        {
            value.text = "X";
        }
        else if (key == KeyCode.Escape)
        {
            value.text = " ";
        }
        else
        {
            value.text = ASCIIToString((int)key);
        }

        m_VRInteractiveItem = GetComponent<VRInteractiveItem>();
        m_VRInteractiveItem.OnClick += OnClick;
    }

    public override void Dispose()
    {
        base.Dispose();
        m_VRInteractiveItem.OnClick -= OnClick;
    }

    private void OnClick()
    {
        if (key == KeyCode.Backspace)
        {
            SendEvent(EvtType.Backspace, null);
        }
        else if (key == KeyCode.Escape)
        {
            SendEvent(EvtType.CloseKeyboard, null);
        }
        else
        {
            // Reads the static KeyboardCtrl.intance, so a KeyboardCtrl must have run OnPostAwake
            // before any character key is clicked.
            if (KeyboardCtrl.intance.isCap)
            {
                SendEvent(EvtType.Input, ASCIIToString((int)key).ToUpper());
            }
            else
            {
                SendEvent(EvtType.Input, ASCIIToString((int)key).ToLower());
            }
          
        }
       
    }

    /// <summary>
    /// Encodes the code as a single byte and decodes it as ASCII; Unity letter KeyCodes equal
    /// lowercase ASCII, so KeyCode.A (97) gives "a". Codes below 0 or above 301 throw.
    /// </summary>
    public static string ASCIIToString(int asciiCode)
    {
        if (asciiCode >= 0 && asciiCode <= 301)
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            byte[] byteArray = new byte[] { (byte)asciiCode };
            return asciiEncoding.GetString(byteArray);
        }
        else
        {
            throw new Exception("ASCII Code is not valid.");
        }

    }
}	
