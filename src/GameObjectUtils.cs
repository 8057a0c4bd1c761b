/*
 * Extension helpers on Transform, GameObject and MonoBehaviour. They provide a depth-limited
 * search for a named descendant, plus get-or-add lookups that return an existing component or
 * attach a new one.
 */
using UnityEngine;
/// <summary>
/// 工具类
/// </summary>
public static class GameObjectUtils
{
    /// <summary>
    /// 寻找子节点
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="childName"></param>
    /// <param name="recursivelyDepth"></param>
    /// <returns></returns>
    public static Transform SearchChild(this Transform obj, string childName, int recursivelyDepth = -1)
    {
        if (string.IsNullOrEmpty(childName)) { return null; }
        return doSearchChild(obj, childName, recursivelyDepth);
    }

    /// <summary>
    /// Checks the direct children of obj by name first, then recurses into each child in order and
    /// returns the first match. A recursivelyDepth of -1 searches all levels, 0 stops at direct
    /// children, and n allows n more levels; with 1, both children and grandchildren are searched.
    /// </summary>
    static Transform doSearchChild(Transform obj, string childName, int recursivelyDepth)
    {
        Transform t = obj.FindChild(childName);
        if (null != t)
        {
            return t;
        }

        if (0 != recursivelyDepth)
        {
            if (recursivelyDepth > 0)
            {
                recursivelyDepth--;
            }

            foreach (Transform v in obj.transform)
            {
                t = doSearchChild(v, childName, recursivelyDepth);
                if (null != t) return t;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取组件
    /// </summary>
    public static T GetScript<T>(this GameObject go) where T : Component
    {
        // A missing component is added, so repeated calls return that same component.
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        return t;
    }
    /// <summary>
    /// 获取组件
    /// </summary>
    public static T GetScript<T>(this MonoBehaviour mono) where T : MonoBehaviour
    {
        T t = mono.GetComponent<T>();
        if (t == null)
        {
            t = mono.gameObject.AddComponent<T>();
        }
        return t;
    }
    /// <summary>
    /// 获取组件
    /// </summary>
    public static Component GetScript(this MonoBehaviour mono, string scriptName)
    {
        var t = mono.GetComponent(scriptName);
        if (t == null)
        {
            // GetComponent looks up the component by name, but adding it needs System.Type.GetType
            // to resolve the same string to a type, including its namespace.
            t = mono.gameObject.AddComponent(System.Type.GetType(scriptName));
        }
        return t;
    }
    /// <summary>
    /// 获取组件
    /// </summary>
    public static Component GetScript(this GameObject go, string scriptName)
    {
        var t = go.GetComponent(scriptName);
        if (t == null)
        {
            t = go.AddComponent(System.Type.GetType(scriptName));
        }
        return t;
    }
}
