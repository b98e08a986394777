namespace IOSRCommon
{
    /// <summary>
    /// Flaga jednoliniowości/wielo liniowości logów
    /// </summary>
    public enum IOSRDebugVerbosity
    {
        /// <summary>
        /// 0 => jednoliniowy
        /// </summary>
        Low = 0,

        /// <summary>
        /// 1 => wielo liniowy
        /// </summary>
        High = 1
    }
}
