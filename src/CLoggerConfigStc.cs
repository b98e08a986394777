namespace IOSRCommon
{
    /// <summary>
    /// Konfiguracja pliku logów
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CLoggerConfigStc
    {
        /// <summary>
        /// Poziom szczegółowości
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int m_eDebugLevel;

        /// <summary>
        /// Jednoliniowy/wielo liniowy - nie używane
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int m_eVerbosity;

        /// <summary>
        /// Silnik logowania - nie używane
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int m_eEngine;

        /// <summary>
        /// Ścieżka gdzie znajduje się plik
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogPath;

        /// <summary>
        /// Nazwa loggera - bez sufixu
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogName;

        /// <summary>
        /// Źródło loggera - nie używane
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogSource;

        /// <summary>
        /// Name of output file (for IOSRFileLogger).
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogFileName;

        /// <summary>
        /// Output file name prefix (for compound generic file names)
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogFileSuffix1;

        /// <summary>
        /// Output file name infix (for compound generic file names)
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_LogFileSuffix2;

        /// <summary>
        /// Liczba dni przetrzymywania pliku
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int m_iLogDays;
    }
}
