namespace SDK
{
    /// <summary>
    /// File-system control codes: CTL_CODE(FILE_DEVICE_FILE_SYSTEM, 6 and 7, METHOD_BUFFERED,
    /// FILE_ANY_ACCESS).
    /// </summary>
    public static class FSCtlValue
    {
        public const uint FSCTL_LOCK_VOLUME = 0x00090018;
        public const uint FSCTL_UNLOCK_VOLUME = 0x0009001C;
    }
}
