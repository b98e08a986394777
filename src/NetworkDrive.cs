/*
 * MapDrive fills a disk NETRESOURCE from LocalDrive and ShareName and builds its flags from
 * Persistent and SaveCredentials. UnMapDrive cancels by LocalDrive alone, using Persistent and
 * Force, so these properties must still hold their mapping values when it is called.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace IOSRCommon
{
    /// <summary>
    /// One network drive, mapped and unmapped through Windows' network connection API (mpr.dll).
    /// A non-zero result of the API is thrown as a Win32Exception carrying that code.
    /// </summary>
    public class NetworkDrive
    {
        private const int RESOURCETYPE_DISK = 1;
        private const int CONNECT_UPDATE_PROFILE = 0x1;
        private const int CONNECT_CMD_SAVECRED = 0x1000;

        /// <summary>
        /// The field order and the ANSI string marshalling follow the Win32 NETRESOURCE layout that
        /// the A-suffixed functions expect; changing either breaks the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpProvider;
        }

        /// <summary>
        /// The native parameter order is resource, password, user, flags, which is why the password
        /// comes before the user here.
        /// </summary>
        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2A(ref NETRESOURCE pNetResource,
            [MarshalAs(UnmanagedType.LPStr)] string csPassword, [MarshalAs(UnmanagedType.LPStr)] string csUser, int iFlags);

        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2A([MarshalAs(UnmanagedType.LPStr)] string csName, int iFlags,
            [MarshalAs(UnmanagedType.Bool)] bool bForce);

        public string LocalDrive { get; set; }
        public string ShareName { get; set; }
        public bool Force { get; set; }
        public bool Persistent { get; set; }
        public bool SaveCredentials { get; set; }

        public void MapDrive(string csUser, string csPassword)
        {
            // A new struct leaves scope, display type, usage, comment and provider at zero or
            // null; only the type and the two names are set.
            NETRESOURCE NetResource = new NETRESOURCE();
            NetResource.dwType = RESOURCETYPE_DISK;
            NetResource.lpLocalName = LocalDrive;
            NetResource.lpRemoteName = ShareName;
            // The flags combine: Persistent alone gives 0x1, SaveCredentials alone gives 0x1000,
            // and both give 0x1001.
            int iFlags = 0;
            if (Persistent)
                iFlags |= CONNECT_UPDATE_PROFILE;
            if (SaveCredentials)
                iFlags |= CONNECT_CMD_SAVECRED;
            int iRet = WNetAddConnection2A(ref NetResource, csPassword, csUser, iFlags);
            if (iRet != 0)
                throw new Win32Exception(iRet);
        }

        public void UnMapDrive()
        {
            // For a persistent drive, CONNECT_UPDATE_PROFILE also drops the remembered connection.
            // Force asks Windows to disconnect even while files on the drive are open.
            int iRet = WNetCancelConnection2A(LocalDrive, Persistent ? CONNECT_UPDATE_PROFILE : 0, Force);
            if (iRet != 0)
                throw new Win32Exception(iRet);
        }
    }
}
