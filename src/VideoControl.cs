/*
 * Drives video playback through a MediaPlayerCtrl on the same object, and exposes itself as a
 * static singleton so other UI can reach it. Play(style, url, title) picks a render target (the
 * flat VR2DView or the VRFullView object), loads the url, then starts ReadyPlay. ReadyPlay polls
 * once a second until the player reports READY and then starts playback. Seek, volume and
 * time-text helpers read the player's position and duration in milliseconds for the 2D control
 * panel. Exit stops and unloads the media, restores the main scene for the current style, then
 * resets the state fields. OnEnd shows the end screen for flat and full views.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using VRStandardAssets.Utils;

public class VideoControl : UIBase 
{
    /// <summary>
    /// Assigned in both OnPostAwake and Start, and null until one of them runs.
    /// </summary>
    private static VideoControl instance;
    public static VideoControl Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// None (-1) means no playback is active; init puts the style back to None.
    /// </summary>
    public enum PlayerStyle {None=-1, VR2DView, VRFullView,VRLive};
    private PlayerStyle playerStyle = PlayerStyle.None;
    public PlayerStyle GetPlayerStyle() { return playerStyle; }

    public Transform VRFullView;
    public Transform VR2DView;
    public PlayerCtrl_2DView PlayerCtrl_2DView;
    public MediaPlayerCtrl mediaPlayerCtrl;

    bool m_bFinish;
    bool isPlay;

    /// <summary>
    /// Dummy texture from Resources; Stop and Exit put it on the view's renderer to replace the
    /// video image.
    /// </summary>
    Texture2D tex;
    /// <summary>
    /// Set true while ReadyPlay waits for the player to become READY.
    /// </summary>
    bool isBuffer;
    float time;
    /// <summary>
    /// Last position seen by Isbuffer; -1 means no position has been recorded since init.
    /// </summary>
    int lostSeekPosition = -1;
    public bool IsBuffer {get {return isBuffer;} }

    bool isEnable = true;

    /// <summary>
    /// Caches the player, gives m_TargetMaterial a placeholder GameObject until Play picks a view,
    /// subscribes to the end event, and hides every view and the control panel.
    /// </summary>
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        instance = this;
        mediaPlayerCtrl = gameObject.GetComponent<MediaPlayerCtrl>();
        mediaPlayerCtrl.m_TargetMaterial = new GameObject();
        mediaPlayerCtrl.OnEnd += OnEnd;
        tex = Resources.Load("Dummy") as Texture2D;

        VRFullView.gameObject.SetActive(false);
        VR2DView.gameObject.SetActive(false);
        PlayerCtrl_2DView.gameObject.SetActive(false);
        isEnable = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        mediaPlayerCtrl.OnEnd -= OnEnd;
        CCMessageBridge.Instance.VolumeUp -= VolUp;
        CCMessageBridge.Instance.VolumeDown -= VolDown;
    }

    /// <summary>
    /// The volume-key handlers are hooked up only on the COOCAA all-in-one device.
    /// </summary>
    void OnEnable()
    {
        if (Torrodex.VRCtrl.Instance.device.m_Device == Torrodex.VRDevice.Device.VR_AIO && Torrodex.VRCtrl.Instance.device.m_AIO_Type == Torrodex.VRDevice.VR_AIO_DeviceType.COOCAA) {
            CCMessageBridge.Instance.VolumeUp += VolUp;
            CCMessageBridge.Instance.VolumeDown += VolDown;
        }
    }

    void OnDisable()
    {
        if (Torrodex.VRCtrl.Instance.device.m_Device == Torrodex.VRDevice.Device.VR_AIO && Torrodex.VRCtrl.Instance.device.m_AIO_Type == Torrodex.VRDevice.VR_AIO_DeviceType.COOCAA) {
            CCMessageBridge.Instance.VolumeUp -= VolUp;
            CCMessageBridge.Instance.VolumeDown -= VolDown;
        }
        CCMessageBridge.Instance.VolumeUp -= VolUp;
        CCMessageBridge.Instance.VolumeDown -= VolDown;
    }

	void  Start ()
    {
        instance = this;
	}
	
	void  Update ()
    {
        // Escape leaves playback whatever the current style.
        if(Input.GetKeyDown(KeyCode.Escape )) {
            Exit();
        }
	}

    /// <summary>
    /// style 0 is flat, 1 is full surround and -1 is live. Any other value keeps the previous
    /// style and target but still loads url.
    /// </summary>
    public void Play(int style, string url, string title)
    {
        if(style == 0)
        {
            playerStyle = PlayerStyle.VR2DView;
            VR2DView.gameObject.SetActive(true);
            mediaPlayerCtrl.m_TargetMaterial = VR2DView.gameObject;
            // Dims the main light for the flat view; of all the Exit branches, only the VR2DView
            // one sets it back to 1.
            MainUI.Instance.m_Light.intensity = 0.3f;
        }
        else if (style == 1)
        {
            playerStyle = PlayerStyle.VRFullView;
            // Full and live views hide the main scenes; Exit turns them back on.
            MainUI.Instance.MainScenes.gameObject.SetActive(false);
            VRFullView.gameObject.SetActive(true);
            mediaPlayerCtrl.m_TargetMaterial = VRFullView.gameObject;
        }
        else if (style == -1)
        {
            playerStyle = PlayerStyle.VRLive;
            MainUI.Instance.MainScenes.gameObject.SetActive(false);
            VRFullView.gameObject.SetActive(true);
            mediaPlayerCtrl.m_TargetMaterial = VRFullView.gameObject;
        }
            // The url is loaded whatever style was given.
            mediaPlayerCtrl.Load(url);
            StartCoroutine (ReadyPlay (title));
    }

    /// <summary>
    /// Only the flat and full views open the control panel with the title; live shows no panel.
    /// Because the loop checks once a second, playback can start up to a second after the player is
    /// ready. Exit's StopAllCoroutines ends this wait.
    /// </summary>
    IEnumerator ReadyPlay (string name) {

		
        if (playerStyle == PlayerStyle.VR2DView || playerStyle == PlayerStyle.VRFullView) {
            isEnable = true;
            PlayerCtrl_2DView.Show (true);

            PlayerCtrl_2DView.VideoTitle.text = name;
            PlayerCtrl_2DView.PlayImage();
        }else if (playerStyle == PlayerStyle.VRLive) {

        }


        isBuffer = true;
        while (mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY) {
            yield return new WaitForSeconds (1.0f);
        }
        isBuffer = false;
        Play();
    }


    public void Play()
    {
        isPlay = true;
        mediaPlayerCtrl.Play();
    }

    public void Pause()
    {
        isPlay = false;
        mediaPlayerCtrl.Pause();
    }

    /// <summary>
    /// Any style other than VR2DView, including None, gets the dummy texture on VRFullView.
    /// </summary>
    public void Stop()
    {
        isPlay = false;
        mediaPlayerCtrl.Stop();
        if(playerStyle == PlayerStyle.VR2DView)
        VR2DView.GetComponent<Renderer>().material.mainTexture = tex;
        else VRFullView.GetComponent<Renderer>().material.mainTexture = tex;
    }

    /// <summary>
    /// Coroutines are stopped right after unloading so a pending ReadyPlay cannot go on to call
    /// Play on the unloaded player.
    /// </summary>
    public void Exit()
    {
        mediaPlayerCtrl.Stop();
        mediaPlayerCtrl.UnLoad();
        mediaPlayerCtrl.m_TargetMaterial = null;
        StopAllCoroutines();

        // Flat and full views return to IntroUI and live returns to MainUI; the branches read
        // playerStyle, so init must run after them.
        if (playerStyle == PlayerStyle.VR2DView)
        {
            VR2DView.GetComponent<Renderer>().material.mainTexture = tex;
            PlayerCtrl_2DView.init();
            PlayerCtrl_2DView.Show(false);
            MainUI.Instance.SetUIStage(MainUI.UIStage.IntroUI);
            MainUI.Instance.Main.gameObject.SetActive(true);
            MainUI.Instance.m_Light.intensity = 1f;
        }
        else if (playerStyle == PlayerStyle.VRFullView)
        {
            VRFullView.GetComponent<Renderer>().material.mainTexture = tex;
            PlayerCtrl_2DView.init();
            PlayerCtrl_2DView.Show(false);
            MainUI.Instance.SetUIStage(MainUI.UIStage.IntroUI);
            MainUI.Instance.Main.gameObject.SetActive(true);
        }
        else if (playerStyle == PlayerStyle.VRLive)
        {
            VRFullView.GetComponent<Renderer>().material.mainTexture = tex;
            MainUI.Instance.SetUIStage(MainUI.UIStage.MainUI);
            MainUI.Instance.Main.gameObject.SetActive(true);
        }

        init();
        MainUI.Instance.MainScenes.gameObject.SetActive(true);
        VR2DView.gameObject.SetActive(false);
        VRFullView.gameObject.SetActive(false);       
        Show(false);
    }

    /// <summary>
    /// Clears the playback state; isEnable ends up true, unlike after OnPostAwake.
    /// </summary>
    void init()
    {
        playerStyle = PlayerStyle.None;
        
        lostSeekPosition = -1;
        isPlay = false;
        m_bFinish = false;
        isBuffer = false;
        isEnable = true;
        time = 0f;
    }

    /// <summary>
    /// The step is 1% of the duration, but at least 5000 ms, and the result is clamped to the
    /// duration. For example, a 200000 ms video gives 2000 &lt; 5000, so the step is 5000. A
    /// 1000000 ms video gives a 10000 ms step, and from 995000 it lands on 1000000.
    /// </summary>
    public void SeekForward()
    {
        int p = mediaPlayerCtrl.GetSeekPosition();
        int t = mediaPlayerCtrl.GetDuration();
        int n = p + t / 100;
        if (t / 100 < 5000)
        {
            n = p + 5000;
        }
        else
        {
            n = p + t / 100;
        }
        if (n > t)
        {
            n = t;
        }

        mediaPlayerCtrl.SeekTo(n);
    }

    /// <summary>
    /// Mirrors SeekForward, with the same step rule, going backwards and clamped at 0.
    /// </summary>
    public void SeekBack()
    {
        int p = mediaPlayerCtrl.GetSeekPosition();
        int t = mediaPlayerCtrl.GetDuration();
        int n = p - t / 100;

        if (t / 100 < 5000)
        {
            n = p - 5000;
        }
        else
        {
            n = p - t / 100;
        }
        if (n <= 0)
        {
            n = 0;
        }
        mediaPlayerCtrl.SeekTo(n);
    }

    /// <summary>
    /// _seek is a fraction of the duration; for example, 0.25 of 120000 ms seeks to 30000. The
    /// panel slider is moved to match.
    /// </summary>
    public void SetSeek(float _seek)
    {
        int n = (int)(mediaPlayerCtrl.GetDuration() * _seek);
        mediaPlayerCtrl.SeekTo(n);
        PlayerCtrl_2DView.VideoSlider.value = _seek;
    }

    public void SetViewStyle(int style)
    {
        if (style == 0)
        {
            playerStyle = PlayerStyle.VR2DView;
        }
        else
        {
            playerStyle = PlayerStyle.VRFullView;
        }
    }

    /// <summary>
    /// volValue runs 0–1, volIndex is the step from -1 to 9, and volBox is the step last reported;
    /// playback starts at full volume.
    /// </summary>
    float volValue =1;
    int volIndex = 9;
    int volBox = 9;

    public int VolBox { get { return volBox; } }

    /// <summary>
    /// Raises the value by 0.1 and the step by 1, capped at 1 and 9; only these fields change here.
    /// </summary>
    public void VolUp()
    {
        volValue += 0.1f;
        volIndex += 1;
        if (volValue >= 1)
        {
            volValue = 1;
        }
        if (volIndex >= 9) {
            volIndex = 9;
        }
    }

    /// <summary>
    /// Lowers the value by 0.1 and the step by 1, floored at 0 and -1.
    /// </summary>
    public void VolDown()
    {
        volValue -= 0.1f;
        volIndex -= 1;
        if (volValue <= 0)
        {
            volValue = 0;
        }
        if (volIndex <= -1) {
            volIndex = -1;
        }
    }

    /// <summary>
    /// index is a 1-based bar position out of num bars. For example, index 5 of 10 gives volBox 4
    /// and a volume of 0.5.
    /// </summary>
    public void SetVolume(int index, int num)
    {
        volBox = index -1;
        volIndex = volBox;
        volValue = (float)index / num;
        mediaPlayerCtrl.SetVolume(volValue);
    }

    /// <summary>
    /// Acts as a change flag: it returns true once after volIndex moves, then syncs volBox so the
    /// next call returns false.
    /// </summary>
    public bool GetVolStatus()
    {
        if (volIndex != volBox)
        {
            volBox = volIndex;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Converts milliseconds to whole seconds, then to h:m:s; for example, 3725000 ms is 3725 s,
    /// shown as 01:02:05.
    /// </summary>
    public string GetVideoTotalTime()
    {
        int totalTime = mediaPlayerCtrl.GetDuration() / 1000;
        int h = (totalTime / 3600);
        int m = (totalTime - (h * 3600)) / 60;
        int s = totalTime - (h * 3600 + m * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", h,m,s);
    }

    public string GetVideoCurTime()
    {
        int totalTime = mediaPlayerCtrl.GetSeekPosition() / 1000;
        int h = (totalTime / 3600);
        int m = (totalTime - (h * 3600)) / 60;
        int s = totalTime - (h * 3600 + m * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
    }

    /// <summary>
    /// Time at position index/num of the duration. For example, 600000 ms with index 3 of 10 gives
    /// 180 s, shown as 00:03:00.
    /// </summary>
    public string GetSeekTime(int index, int num)
    {
        int totalTime = mediaPlayerCtrl.GetDuration() * index / 1000 / num;
        int h = (totalTime / 3600);
        int m = (totalTime - (h * 3600)) / 60;
        int s = totalTime - (h * 3600 + m * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
    }

    /// <summary>
    /// Returns true when the position has not moved since the previous call, so it must be polled
    /// repeatedly; each call that returns false stores the new position.
    /// </summary>
    public bool Isbuffer()
    {
        int playTime = mediaPlayerCtrl.GetSeekPosition();
        if (lostSeekPosition == playTime) {
            return true;
        }
        lostSeekPosition = playTime;
        return false;
    }

    /// <summary>
    /// Marks the video finished; the flat and full views also show the panel's end image, while
    /// live does nothing more.
    /// </summary>
    void OnEnd()
    {
        m_bFinish = true;
        isPlay = false;
        time = 0;

        if (playerStyle == PlayerStyle.VR2DView || playerStyle == PlayerStyle.VRFullView)
        {
            isEnable = true;
            PlayerCtrl_2DView.gameObject.SetActive(true);
            PlayerCtrl_2DView.EndImage();
        }

    }

}
