/*
 * Computes the lowercase MD5 signature used for UPOP fields. Keys are sorted ordinally, and
 * signature, signMethod, custom and params are skipped in any case. The remaining pairs are
 * written as "name=value&", the lowercase MD5 of the key is appended, and the whole string is
 * hashed again. For {b:"2", a:"1"} the text hashed is "a=1&b=2&" followed by the hashed key,
 * trailing "&" included.
 */
namespace SolteVex.Site.Business.Service.OnlinePay
{
    using Shove;
    using Shove._Security;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class UPOP
    {
        public string GetSign(Dictionary<string, string> parameters, string key, string encoding)
        {
            StringBuilder query = new StringBuilder();
            string[] requestKeys = new string[parameters.Count];
            parameters.Keys.CopyTo(requestKeys, 0);
            Array.Sort<string>(requestKeys, StringComparer.Ordinal);
            foreach (string requestKey in requestKeys)
            {
                if (!string.IsNullOrEmpty(requestKey))
                {
                    string toLower = requestKey.ToLower();
                    // Leaving out signature and signMethod lets the same method check a reply that
                    // already carries them; custom and params are left out because they belong to
                    // the site's own return addresses.
                    if ((!"signmethod".Equals(toLower) && !"signature".Equals(toLower)) && (!"custom".Equals(toLower) && !"params".Equals(toLower)))
                    {
                        query.AppendFormat("{0}={1}&", requestKey, parameters[requestKey]);
                    }
                }
            }
            return Encrypt.MD5(query.ToString() + Encrypt.MD5(key).ToLower(), encoding).ToLower();
        }
    }
}
