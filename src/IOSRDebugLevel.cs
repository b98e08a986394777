namespace IOSRCommon
{
    /// <summary>
    /// Lower numbers mean more detail; Debug4 through Debug sit below Information, and Unset at 100
    /// disables logging.
    /// </summary>
    public enum IOSRDebugLevel
    {
        /// <summary>
        /// Values are spaced unevenly, so levels compare by number rather than by position.
        /// </summary>
        Debug4 = 5,
        Debug3 = 8,
        Debug2 = 10,
        Debug = 20,
            /// <summary>
        ///  Informacje
        /// </summary>
        Information = 30,

        /// <summary>
        /// Ostrzeżenia
        /// </summary>
        Warning = 40,

        /// <summary>
        /// Bledy zwykle oczekiwane (np. brak pliku)
        /// </summary>
        Error = 50,

        /// <summary>
        /// Bledy krytyczne (dane niespojne, problemy ze sprzetem)
        /// </summary>
        Critical = 90,

        /// <summary>
        /// Informacja o braku wyboru poziomu logowania - nie logujemy
        /// </summary>
        Unset = 100
    }
}
