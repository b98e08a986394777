/*
 * Holds the connection settings that are passed to unmanaged code as one packed, sequential block.
 * The constructor fills in defaults, and GetDllConfigStc hands out the block.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;


namespace IOSRCommon
{
    public class CDllConfig
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the fields in declared order with no padding, so
        /// reordering, adding or resizing a field changes the byte layout the unmanaged side
        /// receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SingleString
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string m_pName;
        };
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DllConfigStc
        {
            /// <summary>
            /// ByValTStr stores each string as a fixed inline character buffer of SizeConst
            /// characters instead of a pointer, and longer values are cut to fit that buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.IOSR_CONNECTSTRING_LEN)]
            public string m_csConnectString;
    	    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.IOSR_LOGIN_LEN)]
            public string m_csUser;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.IOSR_PASSWORD_LEN)]
            public string m_csPasword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)IOSRWebConstants.GI_PATHLEN)]
            public string m_csDllPath;
    	    [MarshalAs(UnmanagedType.I4)]
            public IOSRConnectType m_eType;
            [MarshalAs(UnmanagedType.I4)]
            public int m_iInitialCount;
            [MarshalAs(UnmanagedType.I4)]
            public int m_iMaximumCount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string m_csCUPath;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string m_csMapaUserCfg;
            [MarshalAs(UnmanagedType.I4)]
            public int m_iLongOnly;
    	};
        /// <summary>
        /// The defaults give an empty configuration typed INVALID, with an initial count of 0, a
        /// maximum count of 1 and m_iLongOnly off.
        /// </summary>
        public CDllConfig()
        {
            m_Data.m_csConnectString = "";
            m_Data.m_csUser = "";
            m_Data.m_csPasword = "";
            m_Data.m_csDllPath = "";
            m_Data.m_iInitialCount = 0;
            m_Data.m_iMaximumCount = 1;
            m_Data.m_csCUPath = "";
            m_Data.m_eType = IOSRConnectType.INVALID;
            m_Data.m_iLongOnly = 0;
        }
	    /// <summary>
	    /// DllConfigStc is a struct, so the caller receives a copy, and edits to it do not reach
	    /// m_Data.
	    /// </summary>
	    public DllConfigStc GetDllConfigStc()
	    {
		    return m_Data;
	    }
        public DllConfigStc m_Data;
        public string m_LinkName;
    }
}
