/*
 * Loads UI prefabs from Resources on demand and keeps one UIData per path. Panels are shown
 * through a stack whose order sets their canvas depth. GetPanel and GetUIData register an unknown
 * path on first use, opening pushes a name and raises topDepth by step, and the close methods pop
 * or remove names and hide those panels. uiDictData and uiStack are static and shared, while
 * topDepth and step belong to each object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPool
{
    private static UIPool instance;
    private Transform uiRoot;
    public UIPool()
    {
        instance = this;
    }
    public static UIPool Instance
    {
        get { return instance; }
    }
    private static Dictionary<string, UIData> uiDictData = new Dictionary<string, UIData>();
    private static api.Stack<string> uiStack = new api.Stack<string>();
    private int topDepth = 1;
    private int step = 10;
    #region 初始化
    public void RegisterUI(string path, int index = 1)
    {
        GameObject obj = Resources.Load(path) as GameObject;
        UIBase uiPanel = null;
        if (null != obj)
        {
            GameObject go = GameObject.Instantiate(obj);
            uiPanel = go.GetComponent<UIBase>();
        }
        else
        {
            Debug.LogError("不存在改UI或路径：" + path);
            return;
        }

        if (null == uiPanel)
        {
            Debug.LogError("uiBasePanel创建失败");
            return;
        }
        //挂载父类
        if (index == 1)
        {
            // index 1 or 2 picks a root GameObject by its UIPath name; any other index keeps the
            // uiRoot from the previous call.
            uiRoot = GameObject.Find(UIPath.UIRootPlayer1).transform;
        }
        else if (index == 2)
        {
            uiRoot = GameObject.Find(UIPath.UIRootPlayer2).transform;
        }
        uiPanel.transform.parent = uiRoot;
        RectTransform rect = uiPanel.GetComponent<RectTransform>();
        rect.sizeDelta = Vector2.zero;
        // The panel is reset to the root's origin with zero sizeDelta and unit scale, then hidden
        // until it is opened.
        rect.localPosition = Vector3.zero;
        uiPanel.transform.localScale = Vector3.one;
        uiPanel.Show(false);
        uiPanel.panelName = path;

        if (!uiDictData.ContainsKey(path))
        {
            uiDictData.Add(path, new UIData(uiPanel));
        }
        else
        {
            // A second registration of the same path only logs an error; the new instance stays in
            // the scene but is not tracked.
            Debug.LogError("Panel Ready Register:" + path);
        }
    }

    /// <summary>
    /// 获取UI基类
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public UIBase GetPanel(string key)
    {
        if (uiDictData.ContainsKey(key))
        {
            return uiDictData[key].UI;
        }
        // Unknown keys are registered under root 1.
        RegisterUI(key, 1);
        if (uiDictData.ContainsKey(key))
        {
            return uiDictData[key].UI;
        }
        return null;
    }
    
    public T GetPanel<T>(string key) where T: UIBase
    {
        return (T)GetPanel(key);
    }

    private UIData GetUIData(string key)
    {
        if (uiDictData.ContainsKey(key))
        {
            return uiDictData[key];
        }
        RegisterUI(key);
        if (uiDictData.ContainsKey(key))
        {
            return uiDictData[key];
        }
        return null; ;
    }
    #endregion

    /// <summary>
    /// 显示并压入栈顶
    /// </summary>
    /// <param name="panelName">UI的名称</param>
    public void OpenAndPushPanelAtTop(string panelName)
    {
        //获取UIData
        UIData ui = GetUIData(panelName);
        if (null == ui)
        {
            return;
        }

        if (null != ui.Panel)
        {
            // Each open adds step to topDepth: starting from 1, the first panel gets depth 11 and
            // the second 21. Reopening a panel pushes its name again.
            topDepth += step;
            ui.SetUIData(topDepth, UISTATUS.SHOW);
            uiStack.Push(panelName);
        }
        else
        {
            // Without an Image on the root, the panel is neither shown nor pushed.
            Debug.LogError(panelName + "——该object不存在UIPanel组件");
        }
    }

    /// <summary>
    /// 关闭栈顶的UI
    /// </summary>
    public void CloseTopPanel()
    {
        string panelName = uiStack.Pop();
        UIData ui = GetUIData(panelName);
        ui.SetUIData(0, UISTATUS.HIDE);
        if (uiStack.Count > 0)
        {
            // topDepth falls back to the new top's depth. Closing the panel at 21 leaves 11, and
            // an empty stack resets it to 1.
            topDepth = GetUIData(uiStack.Peek()).Depth;
        }
        else
        {
            topDepth = 1;
        }
    }

    /// <summary>
    /// 关闭指定的UI
    /// </summary>
    public void ClosePanel(string panelName)
    {
        if (uiStack.Contains(panelName))
        {
            // topDepth is not lowered here. After opening panels at 11 and 21 and closing the
            // second this way, the next open gets 31.
            uiStack.Remove(panelName);
            UIData ui = GetUIData(panelName);
            ui.SetUIData(0, UISTATUS.HIDE);
        }
    }

    /// <summary>
    /// 关闭全部
    /// </summary>
    public void CloseAllPanel()
    {
        while (uiStack.Count > 0)
        {
            CloseTopPanel();
        }
    }

    /// <summary>
    /// 销毁指定的UI
    /// </summary>
    /// <param name="panelName"></param>
    public void DisposePanel(string panelName)
    {
        if (uiDictData.ContainsKey(panelName))
        {
            UIBase ui = uiDictData[panelName].UI;
            if (null != ui)
            {
                // OnDisable is called directly before Destroy, and every stack entry for the name
                // is then removed.
                ui.OnDisable();
                GameObject.Destroy(ui.gameObject);
            }
            uiDictData.Remove(panelName);
            while (uiStack.Contains(panelName))
            {
                uiStack.Remove(panelName);
            }
        }
    }

    /// <summary>
    /// 销毁全部
    /// </summary>
    public void DisposePanels()
    {
        foreach (UIData uiData in uiDictData.Values)
        {
            UIBase ui = uiData.UI;
            GameObject.Destroy(ui.gameObject);
        }

        // Only the dictionary is cleared; uiStack and topDepth keep their values. Any later lookup
        // of a name still on the stack reloads that panel through GetUIData.
        uiDictData.Clear();
    }

}
