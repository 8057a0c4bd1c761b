/*
 * Base MonoBehaviour whose Awake runs three steps in order: OnPreAwake caches the transform,
 * AutoInject fills public fields from same-named descendants, then OnPostAwake runs. OnDestroy
 * calls Dispose. The class also forwards event calls to EventCtrl and tracks a shown flag through
 * Show.
 */
using UnityEngine;
using System;
using System.Reflection;

public class ObjectBase : MonoBehaviour
{
    protected Transform trCache;

    /// <summary>
    /// 是否激活
    /// </summary>
    [SerializeField]
    private bool isActive = false;

    private void Awake()
    {
        // Overrides of OnPreAwake must call the base method, because AutoInject searches from
        // trCache.
        this.OnPreAwake();
        this.AutoInject();
        this.OnPostAwake();
    }

    private void OnDestroy()
    {
        this.Dispose();
    }

    /// <summary>
    /// awake之前需要初始化的值
    /// </summary>
    public virtual void OnPreAwake()
    {
        this.trCache = this.transform;
    }

    /// <summary>
    /// awake之后需要初始化的值
    /// </summary>
    public virtual void OnPostAwake()
    {
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public virtual void Dispose()
    {
    }

    /// <summary>
    /// 自动绑定组件，事件
    /// </summary>
    private void AutoInject()
    {
        Type type = this.GetType();
        // GetFields() without flags returns only public fields (instance and static), so private
        // serialized fields are never injected.
        FieldInfo[] fields = type.GetFields();
        for (int i = 0, iMax = fields.Length; i < iMax; i++)
        {
            FieldInfo field = fields[i];
            object[] attr = field.GetCustomAttributes(typeof(NotInject), true);
            if (attr.Length > 0)
            {
                continue;
            }
            // For a public Slider loadSlider, a descendant named loadSlider is searched at any
            // depth and its Slider is assigned. If that child lacks the component, null is written
            // over the field.
            string strName = field.Name;
            Transform child = trCache.SearchChild(strName);
            if (null != child)
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(this, child.gameObject);
                }
                else
                {
                    Component comp = child.GetComponent(field.FieldType);
                    field.SetValue(this, comp);
                }
            }
        }
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public void RegisterEvent(string type, Action<object> action)
    {
        EventCtrl.RegisterEvent(type, action);
    }

    /// <summary>
    /// 发射事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="param"></param>
    public void SendEvent(string type, object param)
    {
        EventCtrl.SentEvent(type, param);
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    /// <param name="type">移除的Event类型key值</param>
    public void RemoveAction(string type)
    {
        EventCtrl.RemoveAllEventOnKey(type);
    }

    #region isShow
    /// <summary>
    /// 获取是否显示
    /// </summary>
    public bool IsShow { get { return isActive; } }

    /// <summary>
    /// 显示
    /// </summary>
    public virtual void Show(bool isShow)
    {
        // isActive is recorded first. Showing calls SetActive only when the object is inactive,
        // while hiding always calls it.
        this.isActive = isShow;
        if (isShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(isShow);
        }
        else
        {
            gameObject.SetActive(isShow);
        }
    }
    #endregion

    #region OnDisable
    /// <summary>
    /// UIPool.DisposePanel calls this directly before destroying the panel, in addition to Unity's
    /// own OnDisable message.
    /// </summary>
    public virtual void OnDisable()
    {

    }
    #endregion

    #region OnEnable
    public virtual void OnEnable()
    {

    }
    #endregion
}
