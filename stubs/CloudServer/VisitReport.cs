// Stand-in for the maker's visit statistics service (not to be had), on the relay's HTTP port:
//   GET /c.do?sid=&pwd=&event=...            a visitor's hit, sent by the site's home page script
//                                            (host c.stats.example); counted when pwd is the
//                                            site's count_password, as mobile when its browser is.
//   GET /c.do/report.do?t1=access&t2=summary&t3=yyyyMMddHHmmss&eimsid=&sid=&pwd=
//                                            the site's summary (host c.report.example), where pwd
//                                            is MD5("accesssummary" + t3 + eimsid + sid +
//                                            count_password + "eims3"): today's hits (mobile and
//                                            all) on the day of t3, and all hits; "" when the site
//                                            or the key does not match.
// The hits are kept in memory until the server stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace CloudServer
{
    public class VisitReport
    {
        private class Hit
        {
            public string SiteId;
            public DateTime Time;
            public bool Mobile;
        }

        private readonly CloudStore store;
        private readonly List<Hit> hits = new List<Hit>();

        public VisitReport(CloudStore store)
        {
            this.store = store;
        }

        /// <summary>The answer to a GET of path (with its query) from a browser of that user agent.</summary>
        public string Get(string pathAndQuery, string userAgent)
        {
            int q = pathAndQuery.IndexOf('?');
            string path = q < 0 ? pathAndQuery : pathAndQuery.Substring(0, q);
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in (q < 0 ? "" : pathAndQuery.Substring(q + 1)).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            string sid = Field(query, "sid");
            Record site;
            lock (store.Sync)
            {
                site = store.Find("sites", "id", sid);
            }
            if (path == "/c.do/report.do")
            {
                return site == null ? "" : Summary(site, query);
            }
            if (site != null && Field(query, "pwd") == site.Get("count_password"))
            {
                string agent = userAgent ?? "";
                lock (hits)
                {
                    hits.Add(new Hit { SiteId = sid, Time = DateTime.Now, Mobile = agent.Contains("Mobile") || agent.Contains("Android") || agent.Contains("iPhone") });
                }
            }
            return "";
        }

        private string Summary(Record site, Dictionary<string, string> query)
        {
            string time = Field(query, "t3");
            DateTime day;
            string key = MD5("accesssummary" + time + Field(query, "eimsid") + site.Get("id") + site.Get("count_password") + "eims3");
            if (Field(query, "t1") != "access" || Field(query, "t2") != "summary" || Field(query, "eimsid") != site.Get("owner_id")
                || !string.Equals(Field(query, "pwd"), key, StringComparison.OrdinalIgnoreCase)
                || !DateTime.TryParseExact(time, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                return "";
            }
            int todayMobile = 0, today = 0, history = 0;
            lock (hits)
            {
                foreach (Hit h in hits)
                {
                    if (h.SiteId != site.Get("id"))
                    {
                        continue;
                    }
                    history++;
                    if (h.Time.Date == day.Date)
                    {
                        today++;
                        todayMobile += h.Mobile ? 1 : 0;
                    }
                }
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><uv><data today_mobile=\"" + todayMobile + "\" today_total=\"" + today
                + "\" history_total=\"" + history + "\"></data></uv>";
        }

        private static string Field(Dictionary<string, string> query, string name)
        {
            string value;
            return query.TryGetValue(name, out value) ? value : "";
        }

        private static string MD5(string text)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }
    }
}
