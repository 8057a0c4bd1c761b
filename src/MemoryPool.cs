using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A FIFO queue of deferred calls: EnQueue wraps a type and an object in MemoryData, and Execute
/// runs the oldest entry. The queue is static and shared by every MemoryPool, and Instance is the
/// last one constructed.
/// </summary>
public class MemoryPool : MonoBehaviour
{
    private static MemoryPool instance;
    public MemoryPool()
    {
        instance = this;
    }
    public static MemoryPool Instance { get { return instance; } }

    /// <summary>
    /// 当前的Data
    /// </summary>
    public MemoryData CurMemoryData { get { return queue.Peek(); } }
    static Queue<MemoryData> queue = new Queue<MemoryData>();

    public void EnQueue(System.Type type, object obj)
    {
        MemoryData data = new MemoryData(type, obj);
        queue.Enqueue(data);
    }

    public MemoryData Dequeue()
    {
        return queue.Dequeue();
    }

    public void Execute()
    {
        if(queue.Count>0)
        {
            MemoryData data = Dequeue();
            // _object must be a System.Action, or this cast throws.
            System.Action action = (System.Action)(data._object);
            action();
        }
        else
            Debug.LogError("缓存池为空——queue.Count:"+queue.Count);
    }
}
