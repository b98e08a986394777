namespace IOSRCommon
{
    /// <summary>
    /// Kody powrotu procedur
    /// </summary>
    public enum IOSRErrors
    {
        /// <summary>
        /// 0 - wszystko OK
        /// </summary>
        IOSR_OK = 0,

        /// <summary>
        /// 1 - jakis blad - nie jestesmy pewni co
        /// </summary>
        IOSR_ERROR = 1,

        /// <summary>
        /// 2 - baza danych nie odpowiada
        /// </summary>
        IOSR_DB_NOTRESPONDING = 2,

        /// <summary>
        /// 3 - nie znaleziono danych
        /// </summary>
        IOSR_NO_DATA = 3,
    }
}
