namespace IOSRCommon
{
    /// <summary>
	/// internal IOSR constants. To understand what they are read oracle sources :p
	/// </summary>
	public enum IOSRWebConstants
	{
        /// <summary>
		/// Login length
		/// </summary>
		IOSR_LOGIN_LEN = 128,
		
		/// <summary>
		/// Password length
		/// </summary>
		IOSR_PASSWORD_LEN = 128,
		/// <summary>
        /// Length of names in structures
		/// </summary>
		IOSR_NAMES_LEN = 256,
		/// <summary>
        /// Lenght of refer name in structures
		/// </summary>
		IOSR_REFERS_LEN = 256,
		/// <summary>
		/// Short date length
		/// </summary>
		IOSR_SHORT_DATE = 11, // DD-MM-YYYY
		/// <summary>
		/// Long date length
		/// </summary>
		IOSR_LONG_DATE = 17, // DD-MM-YYYY HH24:MI
		/// <summary>
		/// Full date length
		/// </summary>
		IOSR_FULL_DATE = 20, // DD-MM-YYYY HH24:MI:SS

		/// <summary>
		/// Condition
		/// </summary>
		IOSR_CONDITION_LEN = 256,

        /// <summary>
		/// Stage
		/// </summary>
		IOSR_STAGE_LEN = 64,

        /// <summary>
		/// Name forwarder
		/// </summary>
		IOSR_WYKONAWCA_LEN = 192,

        /// <summary>
		/// AF/IP number lenght
		/// </summary>
		IOSR_NUMBER_LEN = 16,

        /// <summary>
        /// Kod pocztowy
        /// </summary>
        IOSR_POSTAL_CODE_LEN = 7,

        /// <summary>
		/// Length of NIP
		/// </summary>
		IOSR_NIP_LEN = 14,

        /// <summary>
		/// Lenght of Pesel
		/// </summary>
		IOSR_PESEL = 12,

        /// <summary>
		/// Email lenght
		/// </summary>
		IOSR_EMAIL = 64,

        /// <summary>
		/// Name + surname of person
		/// </summary>
		IOSR_NAME = 128,

        /// <summary>
		/// Kind lenght
		/// </summary>
		IOSR_KIND_LEN = 16,

        /// <summary>
		/// Kind description lenght
		/// </summary>
		IOSR_KIND_DESC_LEN = 250,

        /// <summary>
		/// Kind unit lenght
		/// </summary>
		IOSR_KIND_UNIT_LEN = 32,

        /// <summary>
		/// Size of area
		/// </summary>
		IOSR_AREA = 16,

        /// <summary>
		/// Filename
		/// </summary>
		IOSR_FILENAME_LEN = 128,

        /// <summary>
		/// Remark
		/// </summary>
		IOSR_REMARK_LEN = 256,

        /// <summary>
		/// Description of order
		/// </summary>
		IOSR_ORDER_NUMBER_LEN = 32,

        /// <summary>
		/// Email subject
		/// </summary>
		IOSR_EMAIL_SUBJECT = 256,

        /// <summary>
		/// Email body
		/// </summary>
		IOSR_EMAIL_CONTENT= 32000,

		//////////////////////////////////////////////
		//  BEGIN EDI Stuff
		//////////////////////////////////////////////
		/// <summary>
		///  Length of 'value' in EDI structures
		/// </summary>
		EDI_VALUELENGTH = 128,
		
		/// <summary>
		///  Length of object identifier in EDI structures
		/// </summary>
		EDI_OBJIDENTIFIERLENGTH = 48,
		
		/// <summary>
		/// Length of status description in EDI structures
		/// </summary>
		EDI_POINTSTATUSLENGTH = 8,

		/// <summary>
		/// Length of description in EDI structures
		/// </summary>
		EDI_DESCRIPTIONLENGTH = 128,

		/// <summary>
		/// Default length of path
		/// </summary>
		GI_PATHLEN = 256,


        /// <summary>
        /// Default length of DB connect string
        /// </summary>
        IOSR_CONNECTSTRING_LEN = 1024,
        
        /// <summary>
		/// Default length of names
		/// </summary>
		GI_NAMELEN = 32,

        /// <summary>
        /// SMTP server name length
        /// </summary>
        IOSR_SMTP_SERVER_LEN = 64,

        /// <summary>
        /// SMTP user name length
        /// </summary>
        IOSR_SMTP_USER_LEN = 32,

        /// <summary>
		/// Length of EdiINetDocStc member m_csName
		/// </summary>
        EDI_INET_NAME = 32,

        /// <summary>
		/// Length of EDIValueStc member m_csValue
		/// </summary>
        EDI_INET_VALUE = 128,

		/// <summary>
		/// Kind sort matrix  code length
		/// </summary>
		IOSR_ASORT_CODE_LEN = 16,

		/// <summary>
		/// Kind sort matrix name length
		/// </summary>
		IOSR_ASORT_NAME_LEN = 250,

		/// <summary>
		/// Value of VAT
		/// </summary>
		IOSR_VALUE_VAT_LEN = 4,

        //////////////////////////////////////////////
        //  END EDI Stuff
        //////////////////////////////////////////////
        
	}
}
