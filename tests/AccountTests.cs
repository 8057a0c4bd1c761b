/*
 * Drives the sign-in flow through the scene. The on-screen keyboard fills the phone-number slots,
 * the password goes into the input field, and the login button talks to the test Server. Each test
 * then checks where the result lands: HTTPManager's static state, PlayerPrefs and the
 * PlayerData.txt token file under DataPath. Later tests check what the profile tabs, sign-out and
 * a later StartOnMain over the same data make of that state.
 */
using System.IO;
using System.Linq;
using Torrodex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign in, remembered sign-in, the profile page, sign-out, the saved token.</summary>
public class AccountTests : SceneTest
{
    /// <summary>
    /// Joins the texts of the LoginText slots under AccountList in child order, so the slots read
    /// as the typed number. Empty slots add nothing, so a half-typed number gives only its digits.
    /// </summary>
    static string Slots { get { return string.Concat(MainUI.Instance.Login.AccountList.Cast<Transform>().Select(t => t.GetComponent<LoginText>().value.text)); } }
    /// <summary>
    /// The token as written to PlayerData.txt, trimmed of surrounding whitespace such as a trailing
    /// newline.
    /// </summary>
    string Token { get { return File.ReadAllText(Path.Combine(DataPath, "PlayerData.txt")).Trim(); } }

    /// <summary>
    /// Clicks the key named by each character in turn. The key names are the characters themselves,
    /// and '&lt;' stands for Backspace.
    /// </summary>
    static void Type(string keys)
    {
        foreach (char c in keys) Click(c == '<' ? "Backspace" : c.ToString());
    }

    [Fact]
    public void SignInTypesOnTheKeyboardAndShowsTheAccount()
    {
        StartOnMain();
        Click("AccountsBtn");
        Click("Account");
        // 1, 3, 8, Backspace, 8 leaves "138".
        Type("138<8");
        Click("CapsLock");
        // With CapsLock on, the a key's caption reads "A" and the key types a capital.
        Assert.Equal("A", Find("a").GetComponent<KeyButton>().value.text);
        Type("a");
        Assert.Equal("138A", Slots);
        Click("CapsLock");
        // Backspace drops the A, and seven zeros and a 1 make eleven digits. The final 9 finds no
        // free slot, so the number stops at 13800000001.
        Type("<000000019");
        Assert.Equal("13800000001", Slots);
        // A Backspace here does not shorten the full number either.
        Type("<");
        Assert.Equal("13800000001", Slots);
        Click("Escape");
        Assert.False(MainUI.Instance.Keyboard.gameObject.activeSelf);
        // The password goes into the InputField, so the slots keep the number.
        Click("InputField");
        Type("1234567<");
        Assert.Equal("123456", MainUI.Instance.Login.ipf.text);
        Assert.Equal("13800000001", Slots);
        Click("LoginBtn");
        Until(() => HTTPManager.isLogin);
        Assert.Equal("成功登录！", Message);
        Assert.False(MainUI.Instance.Login.gameObject.activeSelf);
        // A successful sign-in clears both the password and every slot.
        Assert.Equal("", MainUI.Instance.Login.ipf.text);
        Assert.All(MainUI.Instance.Login.AccountList.Cast<Transform>(), slot => Assert.Equal("", slot.GetComponent<LoginText>().value.text));
        Assert.True(MainUI.Instance.Player.gameObject.activeSelf);
        // The token is written to disk at once, and the uid and the number go to PlayerPrefs.
        Assert.Equal(HTTPManager.token, Token);
        Assert.Equal(1, PlayerPrefs.GetInt("uid"));
        Assert.Equal("13800000001", PlayerPrefs.GetString("Account"));
        Until(() => AppInfo.instance.AccoutName.text == "王小明" && AppInfo.instance.AccoutHead.sprite != null);
        // The avatar sprite is named after the image URL it was loaded from.
        Assert.Equal("http://img.vrlessons.example/thumb/u1.png", AppInfo.instance.AccoutHead.sprite.name);
    }

    [Fact]
    public void SignInChecksTheNumberAndTellsEachServerCode()
    {
        StartOnMain();
        Click("AccountsBtn");
        Click("Account");
        // With ten digits, the button refuses and asks for an 11-digit number.
        Type("1380000000");
        Click("LoginBtn");
        Assert.Equal("请输入11位手机号码!", Message);
        // The x makes eleven characters, which now fail the digits-only check instead.
        Type("x");
        Click("LoginBtn");
        Assert.Equal("请输入纯数字的手机号码!", Message);
        // Cancel closes the panel and puts the prompt text back.
        Click("CancelBtn");
        Assert.False(MainUI.Instance.Login.gameObject.activeSelf);
        Assert.Equal("输入手机APP帐号", MainUI.Instance.Login.bgTip.text);

        // Each row is a phone number, a password and the message expected for the server's answer:
        // missing phone, missing password, both missing, unknown number, wrong password.
        var codes = new[]
        {
            ("", "123456", "请输入手机号码！"), ("13800000001", "", "请输入密码！"), ("", "", "请输入手机号码和密码！"),
            ("13900000000", "123456", "号码不存在，请注册！"), ("13800000001", "654321", "请输入正确的密码！"),
        };
        foreach (var (phone, password, message) in codes)
        {
            // The message is hidden first, so the wait below ends on the message from this call
            // and not on the previous row's.
            MainUI.Instance.Message.Show(false);
            HTTPManager.Instance.StartCoroutine(HTTPManager.Login(phone, password));
            Until(() => Message != null);
            Assert.Equal(message, Message);
            // No failing answer fills playerInfo, and none of them signs in.
            Assert.Null(HTTPManager.playerInfo);
        }
        Assert.False(HTTPManager.isLogin);
    }

    [Fact]
    public void ASecondStartIsStillSignedIn()
    {
        StartOnMain();
        SignIn("13800000001", "123456");
        // Forget followed by StartOnMain starts again over the same stored data, and the sign-in
        // must hold without any typing.
        Forget();
        StartOnMain();
        Assert.True(HTTPManager.isLogin);
        Assert.Equal(1, HTTPManager.u_id);
        Until(() => AppInfo.instance.AccoutName.text == "王小明");
        Click("AccountsBtn");
        Click("Tab3");
        Click("BtnExitSure");
        Until(() => Message == "退出成功！");
    }

    [Fact]
    public void ProfileTabsShowFollowsBookmarksStudyTimeAndSettings()
    {
        StartOnMain();
        SignIn("13800000001", "123456");
        Click("AccountsBtn");
        Player player = MainUI.Instance.Player;
        Click("Tab0");
        Until(() => Texts("TeacherName").SequenceEqual(new[] { "李华老师" }));
        Click("BtnFRight");
        // One press of BtnFRight slides the follow list 1081 to the left once the one-second run
        // has let the slide finish.
        Run(1);
        Assert.Equal(-1081f, player.MyFollowGridView.anchoredPosition.x);
        GameObject follow = Find("MyFollowList(Clone)");
        Click("MyFollowList(Clone)");
        Until(() => MainUI.Instance.TeacherIntroUI.resume.text == "临床医学讲师。");
        Assert.False(player.Close.gameObject.activeSelf);
        Assert.Equal("yiguanzhu", Sprite("AttImage"));
        Click("TeacherIntroUI/BtnBack");
        // Going back rebuilds the follow list, so the wait looks for a new clone and not for the
        // old object.
        Until(() => Scene.Find("MyFollowList(Clone)") != null && Scene.Find("MyFollowList(Clone)") != follow);
        Assert.True(player.Close.gameObject.activeSelf);

        Click("Tab1");
        Until(() => Texts("Videoname").SequenceEqual(new[] { "全景急诊室" }));
        GameObject bookmark = Find("MyVideoItem(Clone)");
        Click("MyVideoItem(Clone)");
        Assert.Equal("《全景急诊室》", MainUI.Instance.VideoIntroUI.CourseTitle.text);
        Assert.Equal("weihouchang", Sprite("CollectionImage"));
        Click("VideoIntroUI/BtnBack");
        Assert.False(MainUI.Instance.VideoIntroUI.gameObject.activeSelf);
        Until(() => Scene.Find("MyVideoItem(Clone)") != null && Scene.Find("MyVideoItem(Clone)") != bookmark);
        // BtnColltion removes the bookmark: the list is empty after 0.1 s, and the server's
        // bookmark query for user 1 then reports Count 0.
        Click("BtnColltion");
        Run(0.1f);
        Assert.Empty(Texts("Videoname"));
        Until(() => Ask("Vr/Vlive/r_coll?user_id=1&pindex=1&psize=9")["Count"].ToString() == "0");

        Click("Tab2");
        Assert.Equal("42 分钟", player.time.text);
        Click("Tab3");
        Assert.Equal("王小明", SetUp.instance.SetName.text);
        Click("AboutWeBtn");
        Assert.False(player.Close.gameObject.activeSelf);
        Click("BtnExitAB");
        Assert.True(player.Close.gameObject.activeSelf);
        Assert.False(SetUp.instance.SetAboutWe.gameObject.activeSelf);
        string[] panels = { "MyAttentionUI", "MyCollection", "MyTime", "SetUp" };
        // Tab n shows exactly panels[n] and hides the other three.
        for (int tab = 0; tab < 4; tab++)
        {
            Click("Tab" + tab);
            Assert.Equal(new[] { panels[tab] }, panels.Where(p => player.transform.Find(p).gameObject.activeSelf));
        }
        Click("Close");
        Assert.False(player.gameObject.activeSelf);
        Assert.All(panels, p => Assert.False(player.transform.Find(p).gameObject.activeSelf));
        Click("AccountsBtn");
        Click("Tab3");
        // ExitLoginBtn clears the sign-in with no wait: isLogin drops at once, the uid key leaves
        // PlayerPrefs and the name reverts to the signed-out text.
        Click("ExitLoginBtn");
        Assert.False(HTTPManager.isLogin);
        Assert.False(PlayerPrefs.HasKey("uid"));
        Assert.Equal("未登录", AppInfo.instance.AccoutName.text);
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void SignOutGoesThroughTheServer()
    {
        StartOnMain();
        SignIn("13800000001", "123456");
        string token = HTTPManager.token;
        Click("AccountsBtn");
        Click("Tab3");
        Click("BtnExitSure");
        Until(() => !HTTPManager.isLogin);
        Assert.Equal("退出成功！", Message);
        Assert.Equal("未登录", AppInfo.instance.AccoutName.text);
        Assert.Equal("未登录", SetUp.instance.SetName.text);
        Assert.False(MainUI.Instance.Player.gameObject.activeSelf);
        // After sign-out the token file holds "0", and the server reports type 0 for the old
        // token.
        Assert.Equal("0", Token);
        Assert.Equal("0", Ask("Vr/Vip/vr_user?token=" + token)["type"].ToString());

        SignIn("13800000001", "123456");
        // Reloading the seed data on the server makes it answer the next sign-out with failure, so
        // the app stays signed in.
        Server.Load(Seed);
        Click("AccountsBtn");
        Click("Tab3");
        Click("BtnExitSure");
        Until(() => Message == "退出失败！");
        Assert.True(HTTPManager.isLogin);
        Click("BtnExitCancel");
        // Cancelling leaves no object named SetOut in the scene.
        Assert.Null(Scene.Find("SetOut"));
    }

    [Fact]
    public void TheTokenIsSavedReadBackAndCheckedWithTheServer()
    {
        StartOnMain();
        HTTPManager.Instance.LoadPlayerInfoMarkData();
        // Before any sign-in, reading the saved token gives "0".
        Assert.Equal("0", HTTPManager.token);
        SignIn("13800000001", "123456");
        string token = HTTPManager.token;
        Application.Quit();
        Run(0.1f);
        // Quitting removes the ImageData cache folder.
        Assert.True(Engine.HasQuit);
        Assert.False(Directory.Exists(Path.Combine(DataPath, "ImageData")));
        Forget();
        StartOnMain();
        HTTPManager.Instance.LoadPlayerInfoMarkData();
        Assert.Equal(token, HTTPManager.token);

        // Each pair is the token sent and the expected outcome. The live token gives user 1 and
        // opens the player page, "ended" is answered as an expired sign-in, and an empty token as
        // a failed profile fetch.
        var answers = new[] { (token, "1"), ("ended", "0"), ("", "2") };
        foreach (var (asked, type) in answers)
        {
            // Clearing playerInfo and hiding the message let the wait end only on this call's
            // result.
            HTTPManager.playerInfo = null;
            MainUI.Instance.Message.Show(false);
            HTTPManager.Instance.StartCoroutine(HTTPManager.GetPlayerInfo(asked, true));
            // The wait ends on a message for the failing tokens, or on a type 1 playerInfo for the
            // live one.
            Until(() => Message != null || HTTPManager.playerInfo != null && HTTPManager.playerInfo.type == 1);
            if (type == "1") Assert.Equal(1, HTTPManager.playerInfo.user_id);
            if (type == "1") Assert.True(MainUI.Instance.Player.gameObject.activeSelf);
            if (type == "0") Assert.Equal("登录过期，退出帐号！", Message);
            if (type == "2") Assert.Equal("获取个人信息失败！", Message);
        }

        // With no PlayerData.txt, reading the token falls back to "0".
        File.Delete(Path.Combine(DataPath, "PlayerData.txt"));
        HTTPManager.Instance.LoadPlayerInfoMarkData();
        Assert.Equal("0", HTTPManager.token);
        // With the platform set to Android, a read over the missing file must still turn the stale
        // "x" back into "0". The check waits frames for this instead of testing once.
        Application.platform = RuntimePlatform.Android;
        HTTPManager.token = "x";
        HTTPManager.Instance.LoadPlayerInfoMarkData();
        Until(() => HTTPManager.token == "0");
    }
}
