using System;

/// <summary>
/// 垃圾回收机制   手动回收垃圾让其不去影响压力测试数据
/// </summary>
public class CollectClear
{
    /// <summary>
    /// 执行垃圾回收
    /// </summary>
    public static void RubbishCollectClear()
    {
        // Forces a full collection on the calling thread, which may stall that frame.
        GC.Collect();
    }
}
