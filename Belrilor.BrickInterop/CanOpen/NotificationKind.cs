/*
 * Kinds of progress notifications for long-running operations. nkUnknown (0) is the default that
 * NotificationEventArgs starts with before its constructor assigns the real kind.
 */
namespace Belrilor.BrickInterop.CanOpen
{
    internal enum NotificationKind
    {
        nkCloneProjectProgress = 0x00000032,
        nkOpenProjectProgress = 0x00000031,
        nkAddDeviceProgress = 0x00000021,
        nkGetObjectListProgress = 0x00000011,
        nkClearLinksProgress = 0x00000004,
        nkUploadProgress = 0x00000003,
        nkGenerateProgress = 0x00000002,
        nkCalculateProgress = 0x00000001,
        nkUnknown = 0x00000000
    }

}
