/*
 * Walks the lesson screens end to end against the server: following a teacher, the video intro and
 * bookmarks, flat and 360 playback with their controls, the free and paid play rules, paying, and
 * the live stream. Most tests start on the main screen and open a teacher and a video item by
 * clicking. They then read both the UI state and the server's records through Ask, waiting with
 * Until wherever a request must finish first. Tests share static state such as HTTPManager.isLogin
 * and TransferStation.instance, so each one sets what it relies on.
 */
using System.Linq;
using Torrodex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Follow, the video intro, bookmarks, playing, paying, back from the intro, the live stream.</summary>
public class VideoTests : SceneTest
{
    /// <summary>
    /// Shortcut to the player component that the controls drive; every state and URL check reads
    /// it.
    /// </summary>
    static MediaPlayerCtrl Media { get { return VideoControl.Instance.mediaPlayerCtrl; } }

    /// <summary>
    /// Opens the video at the given index among the cloned items and checks that the intro panel
    /// came up.
    /// </summary>
    static void OpenVideo(int item)
    {
        Click("VideoItem(Clone)", item);
        Assert.True(MainUI.Instance.VideoIntroUI.gameObject.activeSelf);
    }

    [Fact]
    public void FollowNeedsASignInAndTheServerRecordsIt()
    {
        StartOnMain();
        OpenTeacher();
        // Following before sign-in only shows the sign-in prompt.
        Click("BtnAtt");
        Assert.Equal("请先登录", Message);
        SignIn("13800000001", "123456");
        Click("BtnAtt");
        Assert.Equal("yiguanzhu", Sprite("AttImage"));
        // After the click, the server's follow count for user 1 reaches 2.
        Until(() => Ask("Vr/Vlive/r_foll?user_id=1&pindex=1&psize=9")["Count"].ToString() == "2");
        OpenTeacher();
        // Waits until the reopened teacher page has exactly one finished request, answered with
        // code 1. This way the follow state has loaded before the next click undoes the follow.
        Until(() => HTTPManager.data.Count == 1 && HTTPManager.data[0].code == 1);
        Click("BtnAtt");
        Assert.Equal("weiguanzhu", Sprite("AttImage"));
        Until(() => Ask("Vr/Vlive/r_foll?user_id=1&pindex=1&psize=9")["Count"].ToString() == "1");
    }

    [Fact]
    public void IntroShowsTheVideoAndBookmarksNeedASignIn()
    {
        StartOnMain();
        OpenTeacher();
        OpenVideo(3);
        Assert.Equal("《全景急诊室》", MainUI.Instance.VideoIntroUI.CourseTitle.text);
        Assert.EndsWith("急诊室的一天。", MainUI.Instance.VideoIntroUI.Info.text);
        Assert.Equal("3", MainUI.Instance.VideoIntroUI.watchNumber.text);
        // While signed out, the intro shows the "yishouchang" sprite, and bookmarking only prompts
        // for sign-in.
        Assert.Equal("yishouchang", Sprite("CollectionImage"));
        Click("BtnCollection");
        Assert.Equal("请先登录", Message);

        SignIn("13800000001", "123456");
        // Going back and reopening the item reloads the intro with the signed-in user's bookmark
        // state.
        Click("VideoIntroUI/BtnBack");
        Until(() => Scene.Find("VideoItem(Clone)", 3) != null);
        OpenVideo(3);
        Assert.Equal("weihouchang", Sprite("CollectionImage"));
        // Each click flips the sprite at once and toggles the server record, so the count goes to
        // 0 and then back to 1.
        Click("BtnCollection");
        Assert.Equal("yishouchang", Sprite("CollectionImage"));
        Until(() => Ask("Vr/Vlive/r_coll?user_id=1&pindex=1&psize=9")["Count"].ToString() == "0");
        Click("BtnCollection");
        Until(() => Ask("Vr/Vlive/r_coll?user_id=1&pindex=1&psize=9")["Count"].ToString() == "1");
    }

    [Fact]
    public void AFlatVideoPlaysWithItsControlsAndBackReturnsToTheIntro()
    {
        // Set before start so the player reports a 20000 ms video; the seek check below relies on
        // this, with item 24 mapping to 5000 ms.
        MediaPlayerCtrl.Length = 20000;
        StartOnMain();
        OpenTeacher();
        OpenVideo(0);
        Click("BtnPlay");
        PlayerCtrl_2DView controls = VideoControl.Instance.PlayerCtrl_2DView;
        Assert.Equal(MainUI.UIStage.VideoUI, MainUI.Instance.GetUIStage());
        Assert.False(MainUI.Instance.Main.gameObject.activeSelf);
        Assert.True(VideoControl.Instance.VR2DView.gameObject.activeSelf);
        Assert.Equal("心脏的结构", controls.VideoTitle.text);
        // Within 0.1 s the loading indicator shows, and it hides only once the player reaches
        // PLAYING.
        Run(0.1f);
        Assert.True(controls.Loading.gameObject.activeSelf);
        Until(() => Media.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
        Run(0.1f);
        Assert.False(controls.Loading.gameObject.activeSelf);
        // Playing records a view on the server, raising the video's click count to 4.
        Until(() => Ask("Vr/Vlive/teacher_info?uid=0&user_id=101&pindex=1&psize=1")["Childs"][0]["click_count"].ToString() == "4");

        Click("BtnPlayAndPause");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        Assert.Equal("playSprite", controls.BtnPlayAndPause.sprite.name);
        Click("BtnPlayAndPause");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());

        // Hovering a seek item previews its time without seeking; the click then performs the
        // seek.
        Scene.Over(Find("SeekItem", 24));
        Assert.Equal("00:00:05", controls.SelectTime.text);
        Click("SeekItem", 24);
        Assert.Equal(5000, Media.GetSeekPosition());
        // Volume item 4 sets 0.5. Items up to the chosen one take downColor, and those after it
        // take upColor.
        Click("VolumSeek", 4);
        Assert.Equal(0.5f, Media.Volume);
        Run(0.1f);
        Assert.Equal(Find("VolumSeek", 0).GetComponent<VolumSeek>().downColor, Find("VolumSeek", 4).GetComponent<Image>().color);
        Assert.Equal(Find("VolumSeek", 0).GetComponent<VolumSeek>().upColor, Find("VolumSeek", 5).GetComponent<Image>().color);

        // After about five seconds without input the controls hide, and hovering Zoom shows them
        // again.
        Run(5.2f);
        Assert.False(controls.Player.gameObject.activeSelf);
        Scene.Over(Find("Zoom"));
        Assert.True(controls.Player.gameObject.activeSelf);
        // Playback was sought to 5 s and another 5.2 s has run, so ten more seconds pass the 20 s
        // end. The state becomes END, the play sprite returns and the time resets.
        Run(10);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.END, Media.GetCurrentState());
        Assert.Equal("playSprite", controls.BtnPlayAndPause.sprite.name);
        Assert.Equal("00:00:00", controls.PlayerTime.text);

        Scene.Over(Find("Zoom"));
        // Back from the player returns to the intro stage and deactivates the whole video control.
        Click("Player/BtnBack");
        Assert.True(MainUI.Instance.VideoIntroUI.gameObject.activeInHierarchy);
        Assert.Equal(MainUI.UIStage.IntroUI, MainUI.Instance.GetUIStage());
        Assert.False(VideoControl.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void A360VideoHidesTheSceneAndEscapeReturnsToTheIntro()
    {
        StartOnMain();
        OpenTeacher();
        OpenVideo(3);
        Click("BtnPlay");
        // Item 3 is a 360 video, so it is shown in VRFullView with the 3D scenes hidden.
        Assert.True(VideoControl.Instance.VRFullView.gameObject.activeSelf);
        Assert.False(MainUI.Instance.MainScenes.activeSelf);
        Until(() => Media.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
        Assert.Equal("http://video.vrlessons.example/4.mp4", Media.Url);
        // Escape leaves the player, restores the scenes and the intro, and clears the URL.
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(MainUI.Instance.MainScenes.activeSelf);
        Assert.True(MainUI.Instance.VideoIntroUI.gameObject.activeInHierarchy);
        Assert.Null(Media.Url);
    }

    [Fact]
    public void PlayFollowsTheFreeAndPaidRules()
    {
        StartOnMain();
        OpenTeacher();
        // Each case pairs the sign-in state, vip value and free flag with the expected outcome;
        // vip 2 with free 0 does nothing.
        OpenVideo(0);
        // signed in, vip, free -> outcome
        var cases = new (bool, int, int, string)[]
        {
            (true, 1, 1, "plays"), (true, 1, 0, "charge"), (true, 0, 0, "plays"), (true, 2, 0, "nothing"),
            (false, 0, 0, "plays"), (false, 1, 1, "这个是付费视频,请先登录"),
        };
        foreach (var (signedIn, vip, free, outcome) in cases)
        {
            HTTPManager.isLogin = signedIn;
            TransferStation.instance.vip = vip;
            TransferStation.instance.free = free;
            Click("BtnPlay");
            // The outcome is read from what opened: the player, then the charge panel, else the
            // message text, or "nothing" when no message shows.
            string seen = VideoControl.Instance.gameObject.activeSelf ? "plays" : MainUI.Instance.VideoIntroUI.Charging.gameObject.activeSelf ? "charge" : Message ?? "nothing";
            Assert.Equal(outcome, seen);
            // Each case closes what it opened and hides the message, so the next case starts from
            // the intro alone.
            if (seen == "plays") VideoControl.Instance.Exit();
            if (seen == "charge") Click("Btn_cancel");
            MainUI.Instance.Message.Show(false);
        }
    }

    [Fact]
    public void PayingTakesTheRemainingTimeAndThenPlaysThePaidVideo()
    {
        StartOnMain();
        SignIn("13800000002", "654321");
        OpenTeacher();
        OpenVideo(1);
        Click("BtnPlay");
        // Account 2 lacks remaining time, so confirming the charge ends with the "剩余时间不足" text and
        // the video still asks for payment.
        Click("Btn_sure");
        Until(() => MainUI.Instance.VideoIntroUI.T_Text.text == "剩余时间不足");
        Click("BtnTSure");
        Run(0.5f);
        Click("BtnPlay");
        Assert.True(MainUI.Instance.VideoIntroUI.Charging.gameObject.activeSelf);
        Click("Btn_cancel");

        // Signs out through the account tab, then signs back in as account 1, which has enough
        // time.
        Click("AccountsBtn");
        Click("Tab3");
        Click("BtnExitSure");
        Until(() => !HTTPManager.isLogin);
        SignIn("13800000001", "123456");
        Click("VideoIntroUI/BtnBack");
        Until(() => Scene.Find("VideoItem(Clone)", 3) != null);
        OpenVideo(1);
        Click("BtnPlay");
        Click("Btn_sure");
        Until(() => MainUI.Instance.VideoIntroUI.T_Text.text == "扣费成功");
        // The charge leaves account 1 with a vip_time of 70 on the server.
        Assert.Equal("70", Ask("Vr/Vip/vr_user?token=" + HTTPManager.token)["vip_time"].ToString());
        Click("BtnTSure");
        // Paying flips the free flag, after which BtnPlay plays the paid video's URL.
        Until(() => TransferStation.instance.free == 1);
        Click("BtnPlay");
        Assert.Equal("http://video.vrlessons.example/2.mp4", Media.Url);

        // Result codes 0 and 9 both show the failure text.
        CourseInfo.intance.SetTtext(0);
        Assert.Equal("扣费失败", CourseInfo.intance.T_Text.text);
        CourseInfo.intance.SetTtext(9);
        Assert.Equal("扣费失败", CourseInfo.intance.T_Text.text);
    }

    [Fact]
    public void TheLiveCategoryPlaysTheStreamAndEscapeReturnsToTheMainScreen()
    {
        StartOnMain();
        // The third category button is the live category; it starts the VRLive player on the
        // stream URL and hides the scenes.
        Click("Button(Clone)", 2);
        Assert.Equal(VideoControl.PlayerStyle.VRLive, VideoControl.Instance.GetPlayerStyle());
        Assert.Equal("http://stream.example/live/STREAM_ID/playlist.m3u8", Media.Url);
        Assert.False(MainUI.Instance.MainScenes.activeSelf);
        Until(() => Media.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING);
        // Escape from the live stream returns to the main screen rather than an intro, since none
        // was opened.
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(MainUI.UIStage.MainUI, MainUI.Instance.GetUIStage());
        Assert.False(VideoControl.Instance.gameObject.activeSelf);
        Assert.True(MainUI.Instance.Main.gameObject.activeSelf);
    }
}
