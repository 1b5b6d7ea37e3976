namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Native notifier that raises the progress and state events of a configuration object; the
    /// instance ID tells the notifiers apart and orders the event map.
    /// </summary>
    public struct Notification
    {
        public long m_instanceID;
    }
}
