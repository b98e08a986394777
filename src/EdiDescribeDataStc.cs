/*
 * Describes one data code for native interop: a 16-character code, an integer type and two
 * 32-character name buffers, packed with no padding into 16 + 4 + 32 + 32 = 84 bytes.
 */
namespace IOSRCommon
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiDescribeDataStc
	{
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 16)]
		public string m_csCode;
		public int m_iType;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.GI_NAMELEN)]
		public string m_csName;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.GI_NAMELEN)]
		public string m_csGroupName;
	}
}
