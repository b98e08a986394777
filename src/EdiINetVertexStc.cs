namespace IOSRCommon
{
    /// <summary>
    /// Structure with data about the Vertex for IOSR .NET Client
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct EdiINetVertexStc
    {
        /// <summary>
        /// Size of the structure
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public int iSize;

        /// <summary>
        /// X coordinate
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(4)]
        public double dfX;

        /// <summary>
        /// Y coordinate
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(12)]
        public double dfY;

        /// <summary>
        /// Z coordinate
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(20)]
        public double dfH;

        /// <summary>
        /// Status of the point
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(28)]
        public int iStatus;
    }
}
