/*
 * Checks browsing on the main screen. Category buttons switch the course grid between layouts and
 * colours, a failed fetch offers Reload, and the arrow buttons slide the grid by fixed steps. The
 * teacher page shows a shortened resume, a follow state and video items, which can move to a full
 * grid that pages up and down. Each test starts on the main screen and drives it by clicks and
 * timed frame runs.
 */
using System.Linq;
using Torrodex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Categories, the card grid, the teacher page and its views.</summary>
public class BrowseTests : SceneTest
{
    /// <summary>
    /// Colour of the bg image on the category button at zero-based index toggle.
    /// </summary>
    static Color Background(int toggle)
    {
        return Find("Button(Clone)", toggle).transform.Find("bg").GetComponent<Image>().color;
    }

    static GridLayoutGroup Grid { get { return MainUI.Instance.CourseGridView.GetComponent<GridLayoutGroup>(); } }

    [Fact]
    public void CategoriesSwitchColoursAndKeepTheirCardsAndLayout()
    {
        // A school without a thumb still gets its name, and the cards after it load.
        Server.Load(Seed.Replace("\"http://img.vrlessons.example/thumb/t201.png\"", "null"));
        StartOnMain();
        GameObject firstCard = Find("CourseItem(Clone)");
        Assert.Equal(GridLayoutGroup.Constraint.FixedRowCount, Grid.constraint);
        Assert.Equal(2, Grid.constraintCount);

        // The second category shows three school cards in four fixed columns, where the first uses
        // two fixed rows.
        Click("Button(Clone)", 1);
        Until(() => Texts("CourseName").SequenceEqual(new[] { "北方工学院", "南方理工学院", "东方建筑学院" }));
        Assert.Equal(GridLayoutGroup.Constraint.FixedColumnCount, Grid.constraint);
        Assert.Equal(4, Grid.constraintCount);
        Assert.NotEqual(Background(0), Background(1));

        Click("Button(Clone)", 0);
        // Going back reuses the first category's cards: the same object, still ten cards, the row
        // layout again.
        Assert.Same(firstCard, Find("CourseItem(Clone)"));
        Assert.Equal(10, Texts("CourseName").Length);
        Assert.Equal(GridLayoutGroup.Constraint.FixedRowCount, Grid.constraint);
        // Only the chosen button takes a different colour; the two unchosen ones match.
        Assert.Equal(Background(1), Background(2));
        Assert.NotEqual(Background(0), Background(1));
    }

    [Fact]
    public void AFailedLoadShowsReloadWhichFetchesAgain()
    {
        StartOnMain();
        Server.Stop();
        Click("Button(Clone)", 1);
        // With the server stopped, the fetch fails and Reload appears. Clicking it hides Reload at
        // once, and the retried fetch fills AppInfos key 2 with three entries.
        Until(() => MainUI.Instance.Reload.gameObject.activeSelf);
        Server.Start(Port);
        Click("Reload");
        Assert.False(MainUI.Instance.Reload.gameObject.activeSelf);
        Until(() => HTTPManager.AppInfos.ContainsKey(2));
        Assert.Equal(3, HTTPManager.AppInfos[2].Count);
    }

    [Fact]
    public void ArrowsSlideTheGridByWholeSteps()
    {
        StartOnMain();
        Click("BtnRight");
        Run(0.1f);
        // The second and third presses come while the slide is still running, yet each still adds
        // a full 837 step. Three steps end at -2511, and one step back ends at -1674.
        Click("BtnRight");
        Click("BtnRight");
        Run(1);
        Assert.Equal(-3 * 837f, MainUI.Instance.CourseGridView.anchoredPosition.x);
        Click("BtnLeft");
        Run(1);
        Assert.Equal(-2 * 837f, MainUI.Instance.CourseGridView.anchoredPosition.x);
    }

    [Fact]
    public void TeacherPageShowsResumeFollowStateAndVideoItems()
    {
        StartOnMain();
        OpenTeacher();
        string resume = MainUI.Instance.TeacherIntroUI.resume.text;
        // The resume is cut to 88 characters ending in "...", and the two longer video names show
        // six characters plus "...".
        Assert.Equal(88, resume.Length);
        Assert.EndsWith("近年来致力于虚...", resume);
        Assert.Equal("weiguanzhu", Sprite("AttImage"));
        Assert.Equal(new[] { "心脏的结构", "全景手术室观...", "会员公开课：...", "全景急诊室" }, Texts("CourseVideoName"));
        // Badge images under each video item in item order, leaving out the icon, so one name per
        // item.
        string[] badges = Engine.Live().Where(g => g.transform.parent != null && g.transform.parent.name == "VideoItem(Clone)" && g.GetComponent<Image>() != null && g.name != "CourseVideoIcon")
            .Select(g => g.name).ToArray();
        Assert.Equal(new[] { "Free", "Pay", "IsPay", "Free" }, badges);
        Assert.Equal(new[] { "30’" }, Texts("TimeText").Where(t => t.Length > 0));
        Until(() => Find("CourseVideoIcon", 3).GetComponent<Image>().sprite != null);
    }

    [Fact]
    public void TeacherPageMovesItemsToTheFullGridPagesItAndGoesBack()
    {
        StartOnMain();
        OpenTeacher();
        TeacherInfo page = MainUI.Instance.TeacherIntroUI;
        Click("BtnAll");
        Assert.All(page.CourseList, item => Assert.Same(page.AllVideoGridView, item.transform.parent));
        Assert.False(page.V_BOX.gameObject.activeSelf);
        Click("BtnDown");
        Click("BtnDown");
        Run(1);
        // Each BtnDown moves the full grid 900 up: two presses give 1800, and one BtnUp brings it
        // back to 900.
        Assert.Equal(1800f, page.AllVideoGridView.anchoredPosition.y);
        Click("BtnUp");
        Run(1);
        Assert.Equal(900f, page.AllVideoGridView.anchoredPosition.y);
        Click("BtnUpper");
        Assert.All(page.CourseList, item => Assert.Same(page.VideoGridView, item.transform.parent));
        Click("TeacherIntroUI/BtnBack");
        Run(0.1f);
        Assert.False(page.gameObject.activeSelf);
        Assert.Equal(MainUI.UIStage.MainUI, MainUI.Instance.GetUIStage());
        // Going back destroys the video items.
        Assert.Null(Scene.Find("VideoItem(Clone)"));
    }
}
