/*
 * Holds the observers for one event id, kept sorted by ascending priority after every Add, and
 * runs them in descending order.
 */
using System;
using System.Collections.Generic;

namespace WelteVik.Core.Event
{
    public class EventObserversList
    {
        private readonly List<EventObserver> observers = new List<EventObserver> ();

        public void Add(EventHandler handler, int priority)
        {
            observers.Add (new EventObserver (handler, priority));
            // List.Sort is not stable, so handlers with equal priority have no guaranteed order.
            observers.Sort (Sort);
        }
            
        public bool Remove(EventHandler handler)
        {
            // Drops every entry holding that handler; true means the list is now empty.
            observers.RemoveAll (item => item.Handler.Equals (handler));

            return observers.Count == 0;
        }

        public bool Contains(EventHandler handler)
        {
            return observers.Exists (item => item.Handler.Equals (handler));
        }

        public void Call(EventParameters args)
        {
            // Walking backward runs the highest priority first (priorities 0 and 5 run 5, then 0)
            // and lets RemoveAt drop null entries without skipping any.
            for (int i = observers.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (observers [i].Handler == null)
                    {
                        observers.RemoveAt (i);
                        continue;
                    }

                    observers [i].Handler (args);
                }
                catch (Exception)
                {
                    // Rethrowing stops the loop, so handlers after a throwing one are not called
                    // for this post.
                    throw;
                }
            }
        }

        public static int Sort(EventObserver observer_1, EventObserver observer_2)
        {
            return observer_1.Priority.CompareTo (observer_2.Priority);
        }
    }
}
