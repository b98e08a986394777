/*
 * Wraps one 128-character inline ANSI buffer; on marshalling, values longer than 127 characters
 * are truncated.
 */
namespace IOSRCommon
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiValueStc
	{
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.EDI_VALUELENGTH)]
		public string m_csValue;
	}
}
