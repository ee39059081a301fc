/*
 * Combines ModuleBase with a lazily created, lock-guarded single instance, so a module's
 * constructor, including its InitPanel call and the SceneExit registration in ModuleBase, runs
 * once on the first Instance read.
 */
using System;
using WelteVik.Core.Event;

public abstract class ModuleSingleton<T> : ModuleBase, IDisposable where T : new()
{
    private static T instance;
    private static object _lock = new object();
    protected ModuleSingleton() { }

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
