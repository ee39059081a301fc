/*
 * Gives a MonoBehaviour type one shared component. Reading Instance when none is set creates a
 * GameObject named after the type, adds T to it and keeps it across scene loads.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    //创建一个静态的对象（确保类只拥有一个对象）
    static T instance;

    /// <summary>
    /// 当前类的构造方法
    /// </summary>
    public MonoSingleton() { }

    /// <summary>
    /// 获取当前类的属性
    /// 如果instance为空，则创建对象并添加组件
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                //从Unity场景中创建一个对象
                var go = new GameObject("[MonoSingleton]" + "  [" + typeof(T).Name + "]");
                instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    /// <summary>
    /// 声明为virtual
    /// 因为继承自MonoSingleton类的类中可能使用了Awake方法
    /// 而在MonoSingleton类中已经使用过Awake方法
    /// 要让MonoSingleton类中的instance属性能使用，
    /// 就必须在Awake方法中调用父类的Awake方法
    /// </summary>
    protected virtual void Awake()
    {
        // When a T already sits in a scene, its Awake sets instance, so Instance returns that
        // component instead of creating a second object.
        instance = this as T;
    }
}
