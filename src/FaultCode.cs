namespace IOSRCommon
{
    /// <summary>
	/// Codes to return in FaultException
	/// </summary>
	public enum FaultCode
	{
		/// <summary>
		/// Error in request
		/// </summary>
		Client,

		/// <summary>
		/// Internal server error
		/// </summary>
		Server,

		/// <summary>
		/// Must reinit dll
		/// </summary>
		Reinit
	}
}
