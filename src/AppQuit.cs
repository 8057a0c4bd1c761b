/*
 * Shows a quit hint that stays fully visible for one second, then fades out and hides itself, and
 * it also handles the Escape key. On all-in-one headsets Escape quits the application, first
 * ending the VR plugin session when one exists. It also quits when no mobile headset type is set.
 * On any other device it frees unused assets and leaves VR mode instead of quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Torrodex;

public class AppQuit : UIBase
{
    public Image bg;
    public Text tip;
    Color color_bg;
    Color color_tip;

    public override void OnPostAwake()
    {
        base.OnPostAwake();
    }

    /// <summary>
    /// Alpha is reset to 1 on every show and an earlier fade is stopped, so a repeated show starts
    /// fully visible and fades once.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if(isShow)
        {
            color_bg = bg.color;
            color_bg.a = 1f;
            bg.color = color_bg;

            color_tip = tip.color;
            color_tip.a = 1f;
            tip.color = color_tip;

            StopAllCoroutines();
            StartCoroutine(DisPlay());
        }
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (VRCtrl.Instance.device.m_Device == VRDevice.Device.VR_AIO)
            {
                if (SvrPlugin.Instance != null)
                {
                    SvrPlugin.Instance.EndVr();
                }

                StopAllCoroutines();
                Application.Quit();
                
                print("App quit!");
                return;
            }
            else if (VRCtrl.Instance.device.m_Mobile_Type == VRDevice.VR_Mobile_DeviceType.UNINSET)
            {
                StopAllCoroutines();
                Application.Quit();
                return;
            }
            else
            {
                StopAllCoroutines();
                Resources.UnloadUnusedAssets();
                VRCtrl.Instance.ExitVR();
            }

        }


    }


    /// <summary>
    /// After the one-second hold, alpha drops by the frame time on each frame, so fading from 1 to
    /// 0 takes about one second. Once the background alpha reaches zero the panel hides and the
    /// coroutine ends.
    /// </summary>
    public IEnumerator DisPlay()
    {
        yield return new WaitForSeconds(1);

        while (true)
        {
            color_bg.a -= Time.deltaTime;
            color_tip.a -= Time.deltaTime;
            bg.color = color_bg;
            tip.color = color_tip;

            if (color_bg.a <= 0 || color_bg.a <= 0)
            {
                Show(false);
                yield break;
            }

            yield return null;
        }
    }
}
