/*
 * Creates one instance per type on first request with Activator.CreateInstance, which needs a
 * public parameterless constructor, and returns that cached instance on every later call.
 */
using System.Collections.Generic;
using System;

public static class Singleton
{
    private static Dictionary<Type, object> singletonInstance = new Dictionary<Type, object>();

    public static T GetInstance<T>() where T : class
    {
        Type key = typeof(T);
        if (!singletonInstance.ContainsKey(key))
        {
            T t = (T)Activator.CreateInstance(typeof(T));

            singletonInstance.Add(key, t);
        }

        return (T)singletonInstance[key];
    }
}
