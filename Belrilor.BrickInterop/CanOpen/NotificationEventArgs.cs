/*
 * Carries a notification kind and an untyped payload to managed handlers. Both values are set once
 * in the constructor and are then readable only through the two properties. The payload is not
 * checked, so null passes through.
 */
using System;

namespace Belrilor.BrickInterop.CanOpen
{
    internal class NotificationEventArgs : EventArgs
    {
        private object mData = null;
        private NotificationKind mNotificationKind = NotificationKind.nkUnknown;

        public NotificationEventArgs(NotificationKind notificationKind, object data)
        {
            mData = data;
            mNotificationKind = notificationKind;
        }

        public object Data
        {
            get
            {
                return mData;
            }
        }

        public NotificationKind Kind
        {
            get
            {
                return mNotificationKind;
            }
        }
    }
}
