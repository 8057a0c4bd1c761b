/*
 * Picks the VR runtime at startup from the inspector-set VRDevice, then starts the main UI. Window
 * starts MainUI.VRStart directly, and AIO may load a device camera prefab first. Mobile shows an
 * exit button, then either falls back to the Google setup at once when the type is UNINSET or
 * waits for ReceiveMessage. That message's text sets the mobile type and starts VRStart or
 * VRDemand. The static Instance is assigned in OnPostAwake and is null before that runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Torrodex
{
    /// <summary>
    /// 控制类
    /// </summary>
    public class VRCtrl : ObjectBase
    {
        public Transform MainCamera;
        public VRDevice device;
        public MainUI MainUI;
        public ResetCtrl Reset;
        public Button ExitBtn;

        #region 单例
        private static VRCtrl instance;
        public static VRCtrl Instance   { get { return instance; } } 
        #endregion

        /// <summary>
        /// 播放模式
        /// </summary>
        public enum PlayModel
        {
            SelfSelect,
            Demand,
        }
        public PlayModel m_PlayModel;

        public override void OnPostAwake()
        {
            base.OnPostAwake();
            instance = this;
            ExitBtn.gameObject.SetActive(false);
            SetVRDevice();
        }

        public override void Dispose()
        {
            base.Dispose();

            // The listener is removed whether or not the mobile branch added it; removing an
            // absent listener from a UnityEvent has no effect.
            ExitBtn.onClick.RemoveListener(OnClickExitBtn);
        }

        void Start()
        {
        }

        void Update()
        {
        }
        #region 设备接口
        private void SetVRDevice()
        {
            // Only the mobile branch makes the exit button visible.
            switch (device.m_Device)
            {
                case VRDevice.Device.Window:
                    SetWindowEnvironment();
                    break;
                case VRDevice.Device.VR_AIO:
                    SetAIOEnvironment();

                    break;
                case VRDevice.Device.VR_Mobile:
                    ExitBtn.onClick.AddListener(OnClickExitBtn);
                    ExitBtn.gameObject.SetActive(true);
                    // With UNINSET, startup runs at once through ReceiveMessage("UNINSET"): there
                    // is no '|', so the type stays UNINSET, SetMobileEnvironment loads the Google
                    // viewer and VRStart begins. Other mobile types wait for a ReceiveMessage
                    // call.
                    if (device.m_Mobile_Type == VRDevice.VR_Mobile_DeviceType.UNINSET)
                    {
                        ReceiveMessage("UNINSET");
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置Win平台环境
        /// </summary>
        private void SetWindowEnvironment()
        {
            Reset.head = MainCamera;
            StartCoroutine(MainUI.VRStart());
        }

        /// <summary>
        /// 设置VR平台环境
        /// </summary>
        private void SetAIOEnvironment()
        {
            // Only COOCAA gets extra setup; every AIO type then starts VRStart and unloads unused
            // assets.
            switch (device.m_AIO_Type)
            {
                case VRDevice.VR_AIO_DeviceType.DEFAULT:

                    break;
                case VRDevice.VR_AIO_DeviceType.COOCAA:
                    SetAIODeviceForCOOCAA();

                    break;
                case VRDevice.VR_AIO_DeviceType.DEEPOON:

                    break;
                default:
                    break;
            }
            StartCoroutine(MainUI.VRStart());
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 设置Mobile平台环境
        /// </summary>
        private void SetMobileEnvironment()
        {
            // Unlike the other setups this does not start MainUI; ReceiveMessage starts it
            // afterwards. UNINSET also uses the Google setup.
            switch (device.m_Mobile_Type)
            {
                case VRDevice.VR_Mobile_DeviceType.DEFAULT:

                    break;
                case VRDevice.VR_Mobile_DeviceType.GOOGLE:
                    SetMobileForGoogle();

                    break;
                case VRDevice.VR_Mobile_DeviceType.BAOFENG:

                    break;
                case VRDevice.VR_Mobile_DeviceType.UNINSET:
                    SetMobileForGoogle();
                    break;
                default:
                    break;
            }
            Resources.UnloadUnusedAssets();
        }



        private void SetAIODeviceForCOOCAA()
        {
            // Loads the device camera prefab from Resources and moves MainCamera under its Head
            // child, which also becomes the Reset head.
            GameObject deviceType = Resources.Load("VRDeviceType/SvrCamera") as GameObject;
            GameObject deviceObject = GameObject.Instantiate(deviceType);
            deviceObject.name = "SvrCamera";
            MainCamera.parent = deviceObject.transform.FindChild("Head");
            Reset.head = deviceObject.transform.FindChild("Head");
        }

        private void SetMobileForGoogle()
        {
            // Adds the viewer prefab to the scene while MainCamera stays in place as the Reset
            // head.
            GameObject deviceType = Resources.Load("VRDeviceType/GvrViewerMain") as GameObject;
            GameObject deviceObject = GameObject.Instantiate(deviceType);
            deviceObject.name = "GvrViewerMain";
            Reset.head = MainCamera;
            Resources.UnloadUnusedAssets();
        }
        #endregion
        void OnApplicationQuit()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Two-step exit: the first press only shows QuitUI. A press while it is visible quits the
        /// app for UNINSET, and otherwise hands control to the Android host through ExitVR.
        /// </summary>
        public void OnClickExitBtn()
        {
            if (MainUI.Instance.QuitUI.gameObject.activeSelf == true)
            {
                if (device.m_Mobile_Type == VRDevice.VR_Mobile_DeviceType.UNINSET)
                {
                    Application.Quit();
                    Debug.Log("App Quit");
                }
                else
                {
                    Resources.UnloadUnusedAssets();
                    ExitVR();
                }
            }
            else
            {
                MainUI.Instance.QuitUI.Show(true);
            }
            
        }

        /// <summary>
        /// The match is exact and case-sensitive: "UNINSET" keeps the current type, "BAOFENG" sets
        /// BAOFENG, and any other text, even "DEFAULT", sets GOOGLE. The matching mobile setup then
        /// runs.
        /// </summary>
        public void SetVR_Mobile_DeviceType(string type)
        {
            if (type == "UNINSET")
            {
            }
            else if (type == "BAOFENG")
            {
                device.m_Mobile_Type = VRDevice.VR_Mobile_DeviceType.BAOFENG; 
            }
            else
            {
                device.m_Mobile_Type = VRDevice.VR_Mobile_DeviceType.GOOGLE;
            }
            SetMobileEnvironment();
        }

        /// <summary>
        /// A message is either a bare type or type|number|text|text, e.g. "BAOFENG|3|a|b" sets
        /// BAOFENG, then starts VRDemand(3, "a", "b"). With a '|' but fewer than four fields, only
        /// the type is set and nothing starts. A non-numeric second field makes int.Parse throw.
        /// </summary>
        public void ReceiveMessage(string msg)
        {
            if (msg.Contains("|"))
            {
                string[] msgs = msg.Split('|');
                SetVR_Mobile_DeviceType(msgs[0]);
                if (msgs.Length >= 4)
                {
                    StartCoroutine(MainUI.VRDemand(int.Parse(msgs[1]), msgs[2], msgs[3]));
                }              
            }
            else
            {
                SetVR_Mobile_DeviceType(msg);
                StartCoroutine(MainUI.VRStart());
            }           
        }

        /// <summary>
        /// Gets the current Unity activity and passes it to a static GoToMainActivity method on a
        /// host Java class; this needs the Android player.
        /// </summary>
        public void ExitVR()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass jc1 = new AndroidJavaClass("com.easemob.chatuidemo.activity.U3DActivity");
            jc1.CallStatic("GoToMainActivity", jo);  
        }
    }

    /// <summary>
    /// VR设备类型
    /// </summary>
    [System.Serializable]
    public class VRDevice
    {
        /// <summary>
        /// Serializable so the three choices can be set in the inspector. m_AIO_Type is read only
        /// for VR_AIO and m_Mobile_Type only for VR_Mobile, and m_Mobile_Type can change at run
        /// time through ReceiveMessage.
        /// </summary>
        public enum Device
        {
            Window,
            VR_AIO,
            VR_Mobile
        }
        public Device m_Device;

        public enum VR_AIO_DeviceType
        {
            DEFAULT,
            COOCAA,
            DEEPOON
        }
        public VR_AIO_DeviceType m_AIO_Type;

        public enum VR_Mobile_DeviceType
        {
            DEFAULT,
            GOOGLE,
            BAOFENG,
            /// <summary>
            /// UNINSET triggers immediate Google setup at startup and makes a confirmed exit quit
            /// the app.
            /// </summary>
            UNINSET
        }

        public VR_Mobile_DeviceType m_Mobile_Type;
    }


}
