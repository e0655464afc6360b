/*
 * Loads image size settings from Config/Size.xml under the application base directory into a
 * shared dictionary keyed by Nid, table and field. Only the file load is guarded. Once the
 * document is read, each Config/Item is parsed, and for each key the size with the largest S wins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace SolteVex.Site.Business.Others
{
	/// <summary>
	/// 上传图片配置
	/// </summary>
	public class UploadImageSettings
	{
		/// <summary>
		/// The dictionary is static, so every instance shares it and each new instance clears and
		/// reloads it.
		/// </summary>
		private static Dictionary<string, string> _Settings = new Dictionary<string, string>();

		/// <summary>
		/// 图片尺寸配置
		/// </summary>
		public Dictionary<string, string> Settings
		{
			get
			{
				// Returns the shared dictionary itself, so changes made through it are seen by
				// every instance.
				return _Settings;
			}
		}

		public UploadImageSettings()
		{
			LoadConfig();
		}
		/// <summary>
		/// 加载配置
		/// </summary>
		public void LoadConfig()
		{
			// Cleared first, so a missing or unreadable file leaves no settings at all.
			_Settings.Clear();

			string filename = AppDomain.CurrentDomain.BaseDirectory + "Config/Size.xml";
			if (!File.Exists(filename))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			// Setting XmlResolver to null stops the document from resolving external entities or
			// DTDs.
			doc.XmlResolver = null;
			try
			{
				doc.Load(filename);
			}
			catch (Exception ex)
			{
				// A load failure is recorded, and the method returns with the dictionary empty.
				Business.SitePublicFunction.RecordError(ex);
				return;
			}
			if (null == doc)
			{
				return;
			}
            // Items are read in document order, which matters only when two items share both a key
            // and an S value.
            XmlNodeList ndRoot = doc.SelectNodes("/Config/Item");
            int nid = 0;
            string table = string.Empty;
            string field = string.Empty;
            string size = string.Empty;
            long passratio = 0;

            Dictionary<string, long> tempRatio = new Dictionary<string, long>();

            string key;
            foreach (XmlNode nd  in ndRoot)
            {
                // Unlike the load, the loop is not in a try, so an item missing one of these
                // attributes throws to the caller when .Value is read on null.
                nid = Shove._Convert.StrToInt(nd.Attributes["Nid"].Value, 0);
                table = nd.Attributes["Table"].Value.ToString().TrimStart(new char[] { '/' }).ToLower();
                field = nd.Attributes["Field"].Value.ToString().TrimStart(new char[] { '/' });
                size = nd.Attributes["Size"].Value.ToString().TrimStart(new char[] { '/' });
                // A missing or non-numeric S counts as 0.
                passratio = Shove._Convert.StrToLong(nd.Attributes["S"].Value.ToString(), 0);
                // One incomplete item stops the whole load, so later items are skipped and the
                // entries already read remain.
                if (string.IsNullOrEmpty(size) || nid == 0 || string.IsNullOrEmpty(table) || string.IsNullOrEmpty(field))
                {
                    return;
                }
                // The key is Nid, lower-cased table and field run together, e.g. 3, "product",
                // "Img" gives "3productImg".
                key = nid + table + field;
                if (!_Settings.ContainsKey(key))
                {
                    _Settings.Add(key, size);
                    tempRatio.Add(key, passratio);
                }
                else if (tempRatio[key] < passratio)
                {
                    _Settings[key] = size;
                    tempRatio[key] = passratio;
                }
            }
            // tempRatio is only needed during the loop.
            tempRatio.Clear();
            doc = null;
        }
    }
}
