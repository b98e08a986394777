namespace IOSRCommon
{
    /// <summary>
    /// Dokumenty INFO-SIEĆ
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiINetDocStc
	{
        /// <summary>
        /// Rozmiar bufora z opisem dokumentu
        /// </summary>
		public int m_iSize;

        /// <summary>
        /// Nazwa dokumentu
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=(int)IOSRWebConstants.EDI_INET_NAME)]
		public string m_csName;

        /// <summary>
        /// Opis dokumentu
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=(int)IOSRWebConstants.EDI_DESCRIPTIONLENGTH)]
		public string m_csDesc;

        /// <summary>
        /// Ścieżka, gdzie znajdują się dokumenty
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=(int)IOSRWebConstants.IOSR_FILENAME_LEN)]
		public string m_csFile;

        /// <summary>
        /// Domyślny typ dokumentu
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=128)]
		public string m_csType;

        /// <summary>
        /// Skrócona nazwa dokumentu
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst = (int)IOSRWebConstants.EDI_INET_NAME)]
		public string m_csAlias;
	}
}
