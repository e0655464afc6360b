// Stand-in for the UnionPay (UPOP/ACP) payment SDK's SDKConfig (outside billing library, not
// served): the certificate paths and the front transaction address that the pages set.
public class SDKConfig
{
    public static string signCertPath = "";
    public static string signCertPwd = "";
    public static string validateCertDir = "";
    public static string encryptCert = "";
    public static string frontTransUrl = "";

    public static string FrontTransUrl
    {
        get { return frontTransUrl; }
    }
}
