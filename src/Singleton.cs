/*
 * Lazily creates one shared instance of any type with a public parameterless constructor, using a
 * double-checked lock so concurrent first reads construct it once.
 */
using System;

public class Singleton<T> : IDisposable  where T : new()
{
    private static T instance;
    private static object _lock = new object();  //双重锁
    public Singleton()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                //这里可以避免mult-thread情况下，Singleton被new超过1次
                lock (_lock)
                {     //再次判断，可以避免Singleton被new超过1次
                    if (instance == null)
                    {
                        instance = new T();
                    }
                }
            }
            return instance;
        }
    }

    public void Dispose()
    {
    }
}
