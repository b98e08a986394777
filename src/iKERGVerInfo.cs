namespace IOSRCommon
{
/****************************************************************************

 CLASS iKERGVerInfo

****************************************************************************/
public sealed class iKERGVerInfo
    {
    /// <summary>
    /// The file and product versions are kept identical.
    /// </summary>
    public const string IKERG_VERNUMFILE      = "14.4.0.4"; 
    public const string IKERG_VERNUMPRODUCT   = "14.4.0.4"; 

    public const string IKERG_LEGALCOPYRIGHT  = "Copyright © 1992-2014\0";

    /// <summary>
    /// Holds constants only and cannot be instantiated.
    /// </summary>
    private iKERGVerInfo()
        {
        }
    }
}
