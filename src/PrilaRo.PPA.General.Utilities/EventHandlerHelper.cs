/*
 * Adds or removes event handlers without locks by retrying a compare-and-swap on the handler
 * field.
 */
using System;
using System.Threading;

namespace PrilaRo.PPA.General.Utilities
{
    /// <summary>
    /// 线程安全地添加、移除事件处理方法
    /// </summary>
    public static class EventHandlerHelper
    {
        public static void AddEventHandler(ref EventHandler handler, EventHandler value)
        {
            EventHandler current = handler, previous;
            // Combines onto a snapshot and stores the result only if the field still equals that
            // snapshot; if another thread changed it, the loop retries with the new value.
            // Removing an absent handler stores the same delegate and ends.
            do
            {
                previous = current;
                current = Interlocked.CompareExchange(ref handler, (EventHandler)Delegate.Combine(previous, value), previous);
            }
            while (current != previous);
        }

        public static void RemoveEventHandler(ref EventHandler handler, EventHandler value)
        {
            EventHandler current = handler, previous;
            do
            {
                previous = current;
                current = Interlocked.CompareExchange(ref handler, (EventHandler)Delegate.Remove(previous, value), previous);
            }
            while (current != previous);
        }
    }
}
