/*
 * Drives a gaze-operated video control panel. It wires VR hover and click events from its buttons,
 * seek boxes and volume boxes, and each frame it mirrors the VideoControl singleton's state into
 * the loading spinner, time labels, progress slider and volume boxes. The isBuffer, isPlay and
 * isZoom flags and the time counter are shared between the event handlers and Update. Hovering a
 * control resets time and sets isZoom, and Update hides the Player panel once more than five
 * seconds pass without such a reset. Dispose removes the handlers that OnPostAwake added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Torrodex;

public class PlayerCtrl_2DView : UIBase
{
    #region Sprite Define
    [SerializeField]
    private Sprite playSprite;

    [SerializeField]
    private Sprite pauseSprite;
    #endregion

    #region unity define
    public Transform Player;
    public Image BtnPlayAndPause;
    public Image ChangeImage;
    public Slider VideoSlider;
    public VRInteractiveItem VideoSliderBox;
    public Transform VideoSliderBG;
    public Text PlayerTime;
    public Text TotalTime;
    public Text SelectTime;

    public Transform Loading;
    public Transform LoadImage;

    public VRInteractiveItem BtnBack;

    public Transform VideoSliderBoxGroup;
    public Transform VolumeSliderBoxGroup;

    public Text VideoTitle;

    public VRInteractiveItem Zoom;

    [SerializeField]
    private Transform SelectionBar;
    #endregion

    #region private define

    /// <summary>
    /// Set from VideoControl in Update; while it is true, PlayAndPause ignores clicks.
    /// </summary>
    private bool isBuffer = false;
    /// <summary>
    /// Tracks which sprite the play button shows: PlayAndPause flips it, PlayImage sets it, and
    /// EndImage and init clear it.
    /// </summary>
    private bool isPlay = false;
    /// <summary>
    /// While true, Update adds frame time to time and hides Player after five seconds.
    /// </summary>
    private bool isZoom = false;

    /// <summary>
    /// Volume boxes in child order, kept so Update can light them and Dispose can unhook them.
    /// </summary>
    private List<VolumSeek> seeks = new List<VolumSeek>();

    /// <summary>
    /// Seconds since the last hover or PlayImage call; it only advances while isZoom is true.
    /// </summary>
    private float time = 0;


    #endregion

    #region 初始化
    public override void OnPostAwake()
    {
        base.OnPostAwake();
        BtnPlayAndPause.sprite = playSprite;
        ChangeImage.sprite = playSprite;
        BtnPlayAndPause.GetComponent<VRInteractiveItem>().OnClick += PlayAndPause;
        BtnPlayAndPause.GetComponent<VRInteractiveItem>().OnOver += OnOverPlay;
        BtnBack.OnClick += Back;
        BtnBack.OnOver += OnOverBack;

        VideoSliderBG.gameObject.SetActive(false);
        // Each seek box gets its 1-based position and the total count, e.g. with 10 children the
        // boxes get index 1 to 10 and num 10.
        int childCount1 = VideoSliderBoxGroup.childCount;
        for (int i = 0; i < childCount1; i++)
        {
            VideoSliderBoxGroup.GetChild(i).GetComponent<SeekItem>().index = i + 1;
            VideoSliderBoxGroup.GetChild(i).GetComponent<SeekItem>().num = childCount1;
            VideoSliderBoxGroup.GetChild(i).GetComponent<VRInteractiveItem>().OnOver += OnOverVideoSlider;
            VideoSliderBoxGroup.GetChild(i).GetComponent<VRInteractiveItem>().OnOut += OnOutVideoSlider;
        }

        // Volume boxes are numbered the same way and also stored in seeks, in child order.
        int childCount2 = VolumeSliderBoxGroup.childCount;
        for (int i = 0; i < childCount2; i++)
        {
            VolumSeek seek = VolumeSliderBoxGroup.GetChild(i).GetComponent<VolumSeek>();
            seek.index = i + 1;
            seek.num = childCount2;
            seeks.Add(seek);
            seek.gameObject.GetComponent<VRInteractiveItem>().OnOver += OnOverVolBox;
        }

        Zoom.OnOver += OnOverZoom;
        Zoom.OnOut += OnOutZoom;

        // The panel starts hidden; PlayImage or hovering Zoom shows it.
        SelectTime.gameObject.SetActive(false);
        Loading.gameObject.SetActive(false);
        Player.gameObject.SetActive(false);
    }

    public override void Dispose()
    {
        base.Dispose();

        BtnPlayAndPause.GetComponent<VRInteractiveItem>().OnClick -= PlayAndPause;
        BtnPlayAndPause.GetComponent<VRInteractiveItem>().OnOver -= OnOverPlay;
        BtnBack.OnClick -= Back;
        BtnBack.OnOver -= OnOverBack;
        int childCount = VideoSliderBoxGroup.childCount;
        for (int i = 0; i < childCount; i++)
        {
            VideoSliderBoxGroup.GetChild(i).GetComponent<VRInteractiveItem>().OnOver -= OnOverVideoSlider;
            VideoSliderBoxGroup.GetChild(i).GetComponent<VRInteractiveItem>().OnOut -= OnOutVideoSlider;
        }

        foreach (var item in seeks)
        {
            item.GetComponent<VRInteractiveItem>().OnOver -= OnOverVolBox;
        }

        Zoom.OnOver -= OnOverZoom;
        Zoom.OnOut -= OnOutZoom;
    }




    #endregion

    void Start()
    { 

    }

    void Update()
    {
        // Buffering is detected two ways: the IsBuffer property, or Isbuffer() while the player is
        // PLAYING. Either one shows and spins the loading image and makes PlayAndPause ignore
        // clicks.
        if (VideoControl.Instance.IsBuffer)
        {
            isBuffer = true;
            if (!this.Loading.gameObject.activeSelf)
                this.Loading.gameObject.SetActive(true);
            LoadingDown();
        }
        else
        {
            if (VideoControl.Instance.mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                if (VideoControl.Instance.Isbuffer())
                {
                    isBuffer = true;
                    if (!this.Loading.gameObject.activeSelf)
                        this.Loading.gameObject.SetActive(true);
                    LoadingDown();
                }
                else
                {
                    if (this.Loading.gameObject.activeSelf)
                        this.Loading.gameObject.SetActive(false);

                    // Labels and slider refresh only while the panel is visible and playback is
                    // not buffering.
                    if (this.Player.gameObject.activeSelf)
                    {
                        isBuffer = false;
                        PlayerTime.text = VideoControl.Instance.GetVideoCurTime();
                        TotalTime.text = VideoControl.Instance.GetVideoTotalTime();
                        // The slider value is seek position over duration, e.g. 30000 of 120000
                        // gives 0.25; the float cast keeps the division fractional when the
                        // position is an integer.
                        VideoSlider.value = (float)VideoControl.Instance.mediaPlayerCtrl.GetSeekPosition() / VideoControl.Instance.mediaPlayerCtrl.GetDuration();
                    }
                }
            }
        }

        // Boxes at list index 0 through VolBox are lit and the rest cleared, e.g. VolBox 2 with
        // five boxes lights three; list index is one below each box's own index field.
        if (this.Player.gameObject.activeSelf && VideoControl.Instance.GetVolStatus())
        {
            for (int i = 0; i < seeks.Count; i++)
            {
                if (i <= VideoControl.Instance.VolBox)
                {
                    seeks[i].SelectIn();
                }
                else
                {
                    seeks[i].SelectOut();
                }
            }
        }

        // Every hover handler resets time and sets isZoom, so the panel hides once more than five
        // seconds pass after the last hover or PlayImage call.
        if (isZoom)
        {
            time += Time.deltaTime;
            if (time > 5)
            {
                isZoom = false;
                time = 0;
                this.Player.gameObject.SetActive(false);
            }
        }
    }

    public void PlayAndPause()
    {
        // Clicks during buffering leave isPlay and both sprites unchanged.
        if (!isBuffer)
        {
            if (isPlay)
            {
                isPlay = false;
                BtnPlayAndPause.sprite = playSprite;
                ChangeImage.sprite = playSprite;
                VideoControl.Instance.Pause();
            }
            else
            {
                isPlay = true;
                BtnPlayAndPause.sprite = pauseSprite;
                ChangeImage.sprite = pauseSprite;
                VideoControl.Instance.Play();
            }
        }

    }

    /// <summary>
    /// Switches to the playing look and shows the panel, starting the five-second hide countdown;
    /// it does not call VideoControl.Play.
    /// </summary>
    public void PlayImage()
    {
        isPlay = true;
        BtnPlayAndPause.sprite = pauseSprite;
        ChangeImage.sprite = pauseSprite;
        isZoom = true;
        time = 0;
        this.Player.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the play look, slider and elapsed label; total time, title, panel visibility and the
    /// countdown stay as they are.
    /// </summary>
    public void EndImage()
    {
        BtnPlayAndPause.sprite = playSprite;
        ChangeImage.sprite = playSprite;
        VideoSlider.value = 0;
        PlayerTime.text = "00:00:00";
        isBuffer = false;
        isPlay = false;
    }

    /// <summary>
    /// Turns the spinner 90 degrees per second about z, one full turn every four seconds, scaled by
    /// frame time.
    /// </summary>
    void LoadingDown()
    {
        Vector3 local = LoadImage.transform.localEulerAngles;
        local.z -= 90 * Time.deltaTime;
        LoadImage.transform.localEulerAngles = local;
    }

    /// <summary>
    /// Full reset for a new video: clears both time labels, the title, the slider and the flags,
    /// and hides the selection bar, spinner and panel.
    /// </summary>
    public void init()
    {
        SelectionBar.gameObject.SetActive(false);
        VideoSlider.value = 0;
        PlayerTime.text = "00:00:00";
        TotalTime.text = "00:00:00";
        this.Loading.gameObject.SetActive(false);
        isBuffer = false;
        isPlay = false;
        VideoTitle.text = string.Empty;
        this.Player.gameObject.SetActive(false);
        isZoom = false;
        time = 0;
    }


    void Back()
    {
        VideoControl.Instance.Exit();
    }

    void OnOverVideoSliderZone()
    {
        time = 0;
        isZoom = true;
        SelectionBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hovering a seek box keeps the panel up and shows the selection bar; leaving hides both the
    /// bar and SelectTime.
    /// </summary>
    void OnOverVideoSlider()
    {
        time = 0;
        isZoom = true;
        SelectionBar.gameObject.SetActive(true);
    }

    void OnOutVideoSlider()
    {
        SelectionBar.gameObject.SetActive(false);
        SelectTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// After auto-hide, hovering Zoom shows Player again and restarts the countdown.
    /// </summary>
    void OnOverZoom()
    {
        time = 0;
        isZoom = true;
        this.Player.gameObject.SetActive(true);
    }

    void OnOutZoom()
    {

    }

    /// <summary>
    /// Hovering volume, play or back only restarts the hide countdown.
    /// </summary>
    void OnOverVolBox()
    {
        time = 0;
        isZoom = true;
    }

    void OnOverPlay()
    {
        time = 0;
        isZoom = true;
    }


    void OnOverBack()
    {
        time = 0;
        isZoom = true;
    }
}
