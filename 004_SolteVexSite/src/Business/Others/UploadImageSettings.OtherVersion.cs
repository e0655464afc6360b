/*
 * Reads Config/Size.xml under the application base directory into a static dictionary of size
 * strings. Each entry is keyed by Nid, lower-cased table and field, and holds the size whose S
 * value is largest for that key. The load, the parse and the loop all sit in one try, so any
 * exception is recorded and stops the load, keeping the entries read so far.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.IO;

namespace SolteVex.Site.Business.Others
{
    public class UploadImageSettings
    {
        /// <summary>
        /// Static, so all instances share one dictionary and each constructor call clears and
        /// refills it.
        /// </summary>
        private static Dictionary<string, string> _Settings = new Dictionary<string, string>();

        public Dictionary<string, string> Settings
        {
            get { return _Settings; }
        } 
        public UploadImageSettings()
        {
            LoadConfig();
        }
        public void LoadConfig()
        {
            // Cleared before the file check, so a missing file leaves the dictionary empty.
            _Settings.Clear();
            string path = AppDomain.CurrentDomain.BaseDirectory + "Config/Size.xml";           
            if (!File.Exists(path))
                return;
            XmlDocument xdoc = new XmlDocument();
            // No external entities or DTDs are resolved.
            xdoc.XmlResolver = null;
            try
            {
                xdoc.Load(path);
                if (xdoc == null)
                    return;
                XmlNodeList xmlnd = xdoc.SelectNodes("/Config/Item");
                int nid = 0;
                string table = string.Empty;
                string field = string.Empty;
                string size = string.Empty;
                long sid = 0;
                Dictionary<string, long> sorid = new Dictionary<string, long>();
                foreach (XmlNode xmnd in xmlnd)
                {
                    // A missing attribute makes Attributes[...] return null, and reading .Value
                    // then throws into the catch below.
                    nid = Shove._Convert.StrToInt(xmnd.Attributes["Nid"].Value, 0);
                    table = xmnd.Attributes["Table"].Value.ToString().TrimStart(new char[] { '/' }).ToLower();
                    field = xmnd.Attributes["Field"].Value.ToString().TrimStart(new char[] { '/' });
                    size = xmnd.Attributes["Size"].Value.ToString().TrimStart(new char[] { '/' });
                    sid = Shove._Convert.StrToLong(xmnd.Attributes["S"].Value.ToString(), 0);
                    // One incomplete item ends the whole load; the finally block still runs.
                    if (string.IsNullOrEmpty(size) || nid == 0 || string.IsNullOrEmpty(table) || string.IsNullOrEmpty(field))
                        return;
                    // Nid 3, table "/Product" and field "Img" give "3productImg".
                    string key = nid + table + field;
                    if (!_Settings.ContainsKey(key))
                    {
                        _Settings.Add(key, size);
                        sorid.Add(key, sid);
                    }
                    else {
                        // A later item with a larger S replaces the size; an equal or smaller S
                        // keeps the earlier one.
                        if (sorid[key] < sid) {
                            _Settings[key] = size;
                            sorid[key] = sid;                     
                        }
                    }
                }
                sorid.Clear();
            }
            catch (Exception ex)
            {
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
            }
            finally
            {
                xdoc = null;
            }
        }       
    }
}
