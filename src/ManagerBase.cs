/*
 * The empty abstract root that ManagerSingleton<T> derives from; it holds no state.
 */
using UnityEngine;

public abstract class ManagerBase
{
    protected ManagerBase()
    {
    }
}
