/*
 * Static shortcuts to the EventManager singleton for registering, removing and dispatching
 * handlers by string key. A handler is either a command Type, created anew on each dispatch, or an
 * Action taking the event payload. The payload arrives wrapped in an EventData.
 */
using System;
using UnityEngine;

public class EventCtrl
{
    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="type">事件类型</param>
    /// <param name="command">要指定执行的command</param>
    public static void RegisterCommand(string type, Type command)
    {
        // The Type must implement ICommand and have a public parameterless constructor, because
        // dispatch creates it through Activator.CreateInstance.
        Singleton.GetInstance<EventManager>().RegisterEvent(type, command);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public static void RegisterAction(string type, Action<System.Object> action)
    {
        Singleton.GetInstance<EventManager>().RegisterEvent(type, action);
    }

    public static void RegisterEvent(string type, Action<System.Object> action)
    {
        // Same as RegisterAction; registering an equal delegate twice under one key is ignored.
        Singleton.GetInstance<EventManager>().RegisterEvent(type, action);
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    public static void RemoveEvent(string type, object obj)
    {
        Singleton.GetInstance<EventManager>().RemoveEvent(type, obj);
    }

    public static void RemoveEvent(string type, Action<System.Object> obj)
    {
        Singleton.GetInstance<EventManager>().RemoveEvent(type, obj);    
    }


    /// <summary>
    /// 砍掉事件
    /// </summary>
    /// <param name="type"></param>
    public static void RemoveAllEventOnKey(string type)
    {
        // Unlike RemoveEvent, this drops the key itself, so Contains turns false afterwards.
        Singleton.GetInstance<EventManager>().RemoveAllEventOnKey(type);
    }

    /// <summary>
    /// 清空注册的事件
    /// </summary>
    public static void ClearEvent()
    {
        Singleton.GetInstance<EventManager>().ClearEventDic();
    }

    public static bool Contains(string type)
    {
        return Singleton.GetInstance<EventManager>().Contains(type);
    }

    /// <summary>
    /// 分发事件
    /// </summary>
    /// <param name="type">要分发的事件类型</param>
    /// <param name="param">要分发的数据</param>
    public static void SentEvent(string type, object param)
    {
        // Dispatching a key that was never registered logs an error instead of throwing.
        Singleton.GetInstance<EventManager>().DispatchEvent(type, param);
    }
}
