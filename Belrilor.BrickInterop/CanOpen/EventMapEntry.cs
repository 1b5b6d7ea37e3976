/*
 * Pairs a native notification pointer with the managed handler and owner object it is routed to.
 * Entries can be sorted or searched by comparing instance IDs. The notifier is checked for null in
 * both constructors and is set only there.
 */
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    internal unsafe class EventMapEntry : IComparable
    {
        public Notification* Notifier;

        public EventHandler<NotificationEventArgs> ManagedCallback;

        public object Parent;

        public virtual int CompareTo(object obj)
        {
            EventMapEntry to = (obj as EventMapEntry);
            if (to == null)
            {
                 throw new System.ArgumentException(Resources.ResourceManager.GetString("ArgumentExceptionEventMapEntry"));
            }
            // Orders entries by the notifier's instance ID. For example, IDs 7 and 3 give 4, so
            // this entry sorts after the other. Equal IDs give 0.
            return (int)(Notifier->m_instanceID - to.Notifier->m_instanceID);
        }

        /// <summary>
        /// With this constructor the entry has no callback, and Parent stays null.
        /// </summary>
        public EventMapEntry(Notification* notifier)
        {
            if (notifier == null)
            {
                throw new System.ArgumentNullException("notification");
            }
            Notifier = notifier;
            ManagedCallback = null;
        }

        /// <summary>
        /// Unlike the one-argument constructor, this one requires all three arguments to be
        /// non-null. The handler and its owner therefore always come together.
        /// </summary>
        public EventMapEntry(Notification* notifier, EventHandler<NotificationEventArgs> callback, object parent)
        {
            if (notifier == null)
            {
                throw new System.ArgumentNullException("notification");
            }
            if (callback == null)
            {
                throw new System.ArgumentNullException("callback");
            }
            if (parent == null)
            {
                throw new System.ArgumentNullException("parent");
            }
            Notifier = notifier;
            ManagedCallback = callback;
            Parent = parent;
        }
    }
}
