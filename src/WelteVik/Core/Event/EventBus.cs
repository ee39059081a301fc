/*
 * Routes events by EventID to one EventObserversList per id. Register adds a handler with a
 * priority unless that handler is already listed for the id. UnRegister removes it and drops the
 * id's entry once its list is empty. Post hands the parameters to the list, which runs handlers
 * from highest priority down. Posting an id with no handlers does nothing.
 */
using System.Collections.Generic;

namespace WelteVik.Core.Event
{
    public class EventBus : Singleton<EventBus>
    {
        private readonly Dictionary<EventID, EventObserversList> events = new Dictionary<EventID, EventObserversList> ();

        /// <summary>
        /// 注册一个监听
        /// </summary>
        /// <param name="id">事件类型</param>
        /// <param name="handler">响应方法</param>
        /// <param name="priority">响应优先级：数字越大越优先响应</param>
        public void Register(EventID id, EventHandler handler, int priority = 0)
        {
            // A handler already present keeps its first priority, so re-registering it with a new
            // priority is ignored. A null handler is never stored, because IsRegistered reports it
            // as registered.
            if (IsRegistered(id, handler)) return;

            // 判断是否已经有注册过
            EventObserversList list = null;
            if (!events.ContainsKey (id))
            {
                list = new EventObserversList ();
                events.Add (id, list);
            }
            else
            {
                list = events [id];
            }
             
            //插入新的事件
            list.Add (handler, priority);
        }

        public bool IsRegistered(EventID id, EventHandler handler)
        {
            if (handler == null) return true;
            if (!events.ContainsKey (id)) return false;

            return events [id].Contains (handler);
        }


        /// <summary>
        /// 取消一个监听
        /// </summary>
        /// <param name="id">事件类型</param>
        /// <param name="handler">响应方法</param>
        public void UnRegister(EventID id, EventHandler handler)
        {
            if (!events.ContainsKey (id)) return;

            EventObserversList list = events [id];
            
            //移除监听对象并判断是否需要移除事件
            if (list.Remove (handler))
            {
                events.Remove (id);
            }
        }

        /// <summary>
        /// 触发一个事件
        /// </summary>
        /// <param name="id">事件类型</param>
        /// <param name="parameters">事件参数</param>
        public void Post(EventID id, EventParameters parameters)
        {
            if (!events.ContainsKey (id)) return;

            EventObserversList list = events [id];

            list.Call (parameters);
        }

        /// <summary>
        /// 触发一个事件
        /// </summary>
        /// <param name="id">事件类型</param>
        /// <param name="parameters">事件参数</param>
        public void Post(EventID id, params object[] parameters)
        {
            // Wraps the raw arguments so handlers read them by position, e.g. Post(id, 3, "a")
            // gives GetData<int>(0) == 3.
            Post (id, new EventParameters (parameters));
        }
    }
}
