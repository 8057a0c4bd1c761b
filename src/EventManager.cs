/*
 * Keeps an ordered list of handlers for each string key and calls them in registration order on
 * dispatch. Each handler is either a command Type or an Action taking an object. The dictionary is
 * static, so every EventManager instance shares the same registrations. Each handler receives a
 * new EventData carrying the key and payload, and a handler that throws is logged without stopping
 * the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 负责消息事件的注册与派发
/// </summary>
public class EventManager
{
    //中心管理
    private static Dictionary<string, List<object>> eventDict = new Dictionary<string, List<object>>();

    /// <summary>
    /// 注册Command事件对象
    /// </summary>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public void RegisterEvent(string key, object obj)
    {
        if (eventDict.ContainsKey(key))
        {
            List<object> eventType = eventDict[key];
            if (eventType == null)
            {
                eventDict[key] = new List<object>();
                eventDict[key].Add(obj);
            }
            else
            {
                // Duplicates are found with List.Contains, so an equal delegate or the same Type
                // is kept only once per key.
                if (eventType.Contains(obj))//重复性 
                    return;
                eventDict[key].Add(obj);
            }
        }
        else
        {
            eventDict[key] = new List<object>();
            eventDict[key].Add(obj);
        }
    }


    /// <summary>
    /// 事件派发
    /// </summary>
    /// <param name="key"></param>
    /// <param name="param"></param>
    public void DispatchEvent(string key, object param)
    {
        if (eventDict.ContainsKey(key))
        {
            // A copy is dispatched, so handlers added to or removed from this key during dispatch
            // take effect from the next pass.
            List<object> eventMsg = new List<object>(eventDict[key]);

            int count = eventMsg.Count;
            for (int i = 0; i < count; i++)
            {
                object obj = eventMsg[i];
                try
                {
                    // A Type entry is instantiated fresh on every dispatch. Entries that are
                    // neither a Type nor an Action<object> are skipped silently.
                    if (obj is Type)
                    {
                        Type objType = obj as Type;
                        ICommand command = (ICommand)Activator.CreateInstance(objType);
                        command.Execute(new EventData(key, param));
                    }
                    else if (obj is Action<System.Object>)
                    {
                        Action<System.Object> action = obj as Action<System.Object>;
                        action(new EventData(key, param));
                    }
                }
                catch (Exception e)
                {
                    // Logging here instead of rethrowing lets the loop go on with the remaining
                    // handlers.
                    Debug.LogError(string.Format("Event {0} process failed, error information as below: \n{1}", key, e.ToString()));
                }
            }
        }
        else
        {
            Debug.LogError(String.Format("Not Exist Handle Key Is ——{0}", key));
        }
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    public void RemoveEvent(string key, object obj)
    {
        if (eventDict.ContainsKey(key))
        {
            // Removes one occurrence. The key stays even when its list becomes empty, so Contains
            // still reports it and dispatch runs no handler without logging an error.
            if (eventDict[key].Contains(obj))
            {
                eventDict[key].Remove(obj);
            }
        }
    }

    /// <summary>
    /// 砍掉事件
    /// </summary>
    /// <param name="key"></param>
    public void RemoveAllEventOnKey(string key)
    {
        if (eventDict.ContainsKey(key))
        {
            eventDict[key].Clear();

            eventDict[key] = null;
            // With the key gone, later dispatches on it log the not-exist error.
            eventDict.Remove(key);
        }
        else
            Debug.LogError("RemoveAll Not Exist Handle Key Is " + key);
    }

    /// <summary>
    ///  清空注册的事件
    /// </summary>
    public void ClearEventDic()
    {
        if (eventDict != null)
        {
            eventDict.Clear();
        }
    }

    /// <summary>
    /// 是否包含该事件  是否有该key键值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool Contains(string key)
    {
        // Also true for a key whose handlers were all removed one by one, since RemoveEvent never
        // deletes the key.
        return eventDict.ContainsKey(key);
    }

}
