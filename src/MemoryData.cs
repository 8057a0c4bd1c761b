using System;

/// <summary>
/// 缓存资源数据
/// </summary>
public class MemoryData
{
    /// <summary>
    /// 返回的数据类型
    /// </summary>
    public Type _rtnType;

    /// <summary>
    /// 箱子内装的数据
    /// </summary>
    public object _object;

    /// <summary>
    /// new一个M 类缓存数据
    /// </summary>
    /// <param name="type">返回类型</param>
    /// <param name="obj">装下的东西数据</param>
    public MemoryData(Type type, object obj)
    {
        // Nothing checks that obj is really of the given type.
        _rtnType = type;
        _object = obj;
    }
}
