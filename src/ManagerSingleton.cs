/*
 * Gives a manager type one lazily created, shared instance of T behind a double-checked lock, so
 * the first Instance read runs new T() and every later read returns that same object.
 */
using System;

/// <summary>
/// T needs a public parameterless constructor, so a subclass must expose one even though this base
/// constructor is protected.
/// </summary>
public abstract class ManagerSingleton<T> : ManagerBase, IDisposable where T : new()
{
    private static T instance;
    private static object _lock = new object();

    protected ManagerSingleton() { }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (_lock)
                {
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
