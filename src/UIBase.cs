/*
 * Adds two things to ObjectBase. panelName is set by UIPool.RegisterUI to the Resources path the
 * panel came from, and a serialized uiType, exposed through UiType, defaults to non mutually
 * exclusive.
 */
using UnityEngine;

public class UIBase : ObjectBase
{
    public enum UIType
    {
        TYPE_MUTUAL_EXCLUSION = 0,     //互斥
        TYPE_NON_MUTUAL_EXCLUSION = 1, //不互斥
    }

    public string panelName = string.Empty;

    [SerializeField]
    private UIType uiType = UIType.TYPE_NON_MUTUAL_EXCLUSION;

    public UIType UiType
    {
        get
        {
            return this.uiType;
        }
        set
        {
            this.uiType = value;
        }
    }
}
