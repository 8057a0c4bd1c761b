/*
 * Per-panel record kept by UIPool. It wraps a UIBase with a status, a sorting depth and the Image
 * on the panel's root, and SetUIData applies status and depth together.
 */
using UnityEngine.UI;

/// <summary>
/// UI数据结构
/// </summary>
public class UIData
{
    private UIBase ui;

    /// <summary>
    /// UI状态
    /// </summary>
    private UISTATUS status;

    /// <summary>
    /// UI上的面板
    /// </summary>
    private Image panel;
    /// <summary>
    /// UI显示的深度
    /// </summary>
    private int depth = -1;
    #region GET,SET
    public UIData(UIBase u)
    {
        this.ui = u;
        this.depth = 0;
        // A new record always starts hidden at depth 0, overriding the field default of -1.
        this.status = UISTATUS.HIDE;
        ui.Show(false);
        // Null when the root has no Image; in that case UIPool refuses to open the panel.
        panel = ui.GetComponent<Image>();
    }
    /// <summary>
    /// 获取UI
    /// </summary>
    public UIBase UI
    {
        get
        {
            return this.ui;
        }
    }
    /// <summary>
    /// 获取UI显示的深度
    /// </summary>
    public int Depth
    {
        get
        {
            return this.depth;
        }
        set
        {
            this.depth = value;
        }
    }
    /// <summary>
    /// 获取UI的状态
    /// </summary>
    public UISTATUS Status
    {
        get
        {
            return this.status;
        }
        set
        {
            this.status = value;
        }
    }
    /// <summary>
    /// 获取UI面板
    /// </summary>
    public Image Panel
    {
        get
        {
            return this.panel;
        }
    }

    #endregion


    /// <summary>
    /// 设置UIData
    /// </summary>
    public void SetUIData(int dep, UISTATUS s)
    {
        depth = dep;
        status = s;

        // Only SHOW and HIDE change visibility; any other status value is just stored.
        if (status == UISTATUS.SHOW)
        {
            ui.Show(true);
        }
        else if (status == UISTATUS.HIDE)
        {
            ui.Show(false);
        }

        if (null != panel)
        {
            // Expects a Canvas on the same GameObject as the Image. depth becomes its
            // sortingOrder, so higher depths draw on top.
            panel.GetComponent<UnityEngine.Canvas>().sortingOrder = depth;
        }
    }


}
