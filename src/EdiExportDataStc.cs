/*
 * Export request laid out for native code: inline ANSI text buffers, integers and raw pointers,
 * packed without padding; the IntPtr fields make its size differ between 32- and 64-bit processes.
 */
using System;

namespace IOSRCommon
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiExportDataStc
	{
		public int m_iSize;
		public int m_iExpDataCode;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 128)]
		public string m_csKERG;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.GI_PATHLEN)]
		public string m_csPath;
		/// <summary>
		/// Marshalled as a bare address; the memory behind it is not copied.
		/// </summary>
		public System.IntPtr m_pData;
		public int m_iNoData;
		public System.IntPtr m_pPointArr;
		public int m_iNoPoint;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 256)]
		public string m_csFileName;
		public int m_iNoExpData;
		public System.IntPtr m_pAddDataArr;
		public int m_iNoAddData;
	}
}
