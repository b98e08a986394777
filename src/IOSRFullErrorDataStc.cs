namespace IOSRCommon
{
    /// <summary>
    /// Full IOSR error structure
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct IOSRFullErrorDataStc
    {
        /// <summary>
        /// Size of structure
        /// </summary>
        public int m_iSize;

        /// <summary>
        /// Return code
        /// </summary>
        public int m_iRetCode;

        /// <summary>
        /// Message
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_csMessage;

        /// <summary>
        /// Explanation
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_csExplanation;

        /// <summary>
        /// StackTrace
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string m_csStack;
    }
}
