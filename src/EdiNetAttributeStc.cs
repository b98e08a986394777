/*
 * Named attribute record for native interop: a size int, then 32- and 128-character inline ANSI
 * buffers, packed without padding into 4 + 32 + 128 = 164 bytes; each text keeps one slot for its
 * terminator.
 */
namespace IOSRCommon
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiNetAttributeStc
	{
        /// <summary>
        /// Rozmiar struktury
        /// </summary>
		public int m_iSize;

        /// <summary>
        /// Nazwa cechy
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, 
	    SizeConst=(int)IOSRWebConstants.EDI_INET_NAME)]
		public string m_csName;

        /// <summary>
        /// Wartość cechy
        /// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, 
		SizeConst=(int)IOSRWebConstants.EDI_INET_VALUE)]
		public string m_csValue;
	}
}
