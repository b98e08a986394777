namespace IOSRCommon
{
    /// <summary>
    /// Typ połączenia do SQL 
    /// </summary>
    public enum IOSRConnectType
    {
        /// <summary>
        /// INVALID = 0
        /// </summary>
        INVALID = 0,

        /// <summary>
        /// Connect to GEO_INFO
        /// </summary>
        GEO_INFO = 1,

        /// <summary>
        /// Connect to INTEGRA
        /// </summary>
        INTEGRA = 2,

        /// <summary>
        /// Connect to OSRODEK (reckognize user)
        /// </summary>
        OSRODEK = 3
    }
}
