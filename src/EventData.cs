/*
 * Immutable pair of event key and payload handed to each handler.
 */
using UnityEngine;

/// <summary>
/// 事件的事件数据
/// </summary>
public class EventData
{
    //装载数据
    private string type;
    private object data;

    public EventData(string type, object data)
    {
        this.type = type;
        this.data = data;
    }

    //封装数据
    public string Type
    {
        get { return type; }
    }

    public object Data
    {
        get { return data; }
    }

    //数据拆解
    public T GetData<T>()
    {
        // Unchecked cast: a payload of another type throws InvalidCastException.
        return (T)data;
    }

    
}
