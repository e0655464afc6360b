// Stand-in for the UnionPay (UPOP/ACP) payment SDK's CertUtil (outside billing library, not
// served): the serial number of the signing certificate (PKCS#12 at SDKConfig.signCertPath).
using System;
using System.Security.Cryptography.X509Certificates;

public class CertUtil
{
    public static string GetSignCertId()
    {
        try
        {
            X509Certificate2 cert = new X509Certificate2(SDKConfig.signCertPath, SDKConfig.signCertPwd);
            return System.Numerics.BigInteger.Parse("0" + cert.SerialNumber, System.Globalization.NumberStyles.HexNumber).ToString();
        }
        catch (Exception)
        {
            return "";
        }
    }
}
