using System;

namespace IOSRCommon
{
	/// <summary>
	/// Encapsulation for drive mapping attributes.
	/// </summary>
    public class CMapDrive
    {
        public string m_csShare;
        public string m_csLocalDrive;
        public string m_csUser;
        public string m_csPassword;
		/// <summary>
		/// Makes a simple check, if all the attributes are present.
		/// </summary>
		/// <returns>True if valid.</returns>
        public bool IsValid()
        {
            // Throws if any field is null; all four must be non-empty for true.
            if (m_csShare.Length > 0 && m_csLocalDrive.Length > 0 && m_csUser.Length > 0 &&
                m_csPassword.Length > 0)
                return true;
            else 
                return false;
        }
		/// <summary>
		/// Format the object for a single line display.
		/// </summary>
		/// <returns>String representation.</returns>
        public override string ToString()
        {
            string csRet = "Share: " + m_csShare + " Local Drive: " + m_csLocalDrive + "\n";
            // The password is never written out.
            csRet += "User: " + m_csUser + " Password: ***\n";
            return csRet;
        }

    }
}
