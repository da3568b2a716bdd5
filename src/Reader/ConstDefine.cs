namespace Reader
{
    /// <summary>
    /// Windows values that the reader code compares against.
    /// </summary>
    public static class ConstDefine
    {
        public const uint DRIVE_REMOVABLE = 2;
        public const uint DRIVE_FIXED = 3;
        public const uint FILE_READ_ONLY_VOLUME = 0x00080000;
        public const int ERROR_NOT_READY = 21;
    }
}
