namespace IOSRCommon
{
    /// <summary>
    /// Silnik logowania
    /// </summary>
    public enum IOSRLoggerEngine
    {
        /// <summary>
        /// System log
        /// </summary>
        IOSR_SYSTEM = 0,

        /// <summary>
        /// Plik
        /// </summary>
        IOSR_FILE = 1,
    }
}
