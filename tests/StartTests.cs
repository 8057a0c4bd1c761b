/*
 * Drives the desktop start-up through simulated time and checks the screens in order: first the
 * mask, then the category titles with placeholder course names, then the names the server returns
 * for the first category.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start on a desktop.</summary>
public class StartTests : SceneTest
{
    [Fact]
    public void DesktopShowsTheServersCategoriesAndTheFirstCategorysSchoolsAfterTheMask()
    {
        Start();
        Run(1.5f);
        Assert.True(MainUI.Instance.mask.gameObject.activeSelf);
        Assert.False(MainUI.Instance.Main.gameObject.activeSelf);

        // Waiting for the placeholder shows that the course items exist before their names arrive,
        // and that the mask is gone by then.
        Until(() => Texts("CourseName").Contains("加载中···"));
        Assert.False(MainUI.Instance.mask.gameObject.activeSelf);
        Assert.Equal(new[] { "医学", "工程", "直播" }, Texts("Title"));
        Until(() => Texts("CourseName").All(name => name.Length > 0 && name != "加载中···"));
        Assert.Equal(new[] { "张明老师", "李华老师", "王芳老师", "赵强老师", "陈静老师", "刘洋老师", "杨帆老师", "黄磊老师", "周婷老师", "吴刚老师" }, Texts("CourseName"));
    }
}
