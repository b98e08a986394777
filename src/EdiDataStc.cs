/*
 * Code/value pair marshalled as fixed inline ANSI buffers; Pack=1 gives exactly 16 + 128 = 144
 * bytes, with no padding.
 */
namespace IOSRCommon
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiDataStc
	{
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 16)]
		public string m_csCode;                                         // DataCode
		/// <summary>
		/// Holds 127 characters plus a terminator; longer values are truncated when marshalled.
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.EDI_VALUELENGTH)]
		public string m_csValue;                                        // Value
	}
}
