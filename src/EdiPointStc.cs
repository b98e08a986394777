namespace IOSRCommon
{
    /// <summary>
	/// Structure to keep ,,punkty referencyjne’’
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
	public struct EdiPointStc
	{
		/// <summary>
		/// Identyfikator - Nazwaiesg
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=(int)IOSRWebConstants.EDI_OBJIDENTIFIERLENGTH)]
		public string m_csIdentifier;
		/// <summary>
		/// Wspolrzedna X
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
		public double m_dfX;

		/// <summary>
		/// Wspolrzedna Y
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
		public double m_dfY;

		/// <summary>
		/// Wysokosc - wlasciwa dla atatusu P 
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R8)]
		public double m_dfH;

		/// <summary>
		/// Status punktu
		/// Values can be: P - wys. punktu; D - wys. dnr; A - wys. anr
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr,
		SizeConst=(int)IOSRWebConstants.EDI_POINTSTATUSLENGTH)]
		public string m_csStatus;
	}
}
