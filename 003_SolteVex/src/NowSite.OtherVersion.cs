/*
 * Holds the current site's name, id, company and display text as settable strings. Each starts
 * empty except Display, which starts with a fixed label text.
 */
namespace SolteVex
{
    class NowSite
    {
        string _siteName = "";

        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }
        string _siteId = "";

        public string SiteId
        {
            get { return _siteId; }
            set { _siteId = value; }
        }
        string _company = "";

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        string _display = "应用桌面";

        public string Display
        {
            get { return _display; }
            set { _display = value; }
        }
    }
}
