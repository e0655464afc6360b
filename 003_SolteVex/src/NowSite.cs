/*
 * Stores the site's name, id, company and display text in private backing fields. The first three
 * default to empty and Display defaults to a fixed label.
 */
namespace SolteVex
{
    internal class NowSite
    {
        private string _siteName = "";
        private string _siteId = "";
        private string _company = "";
        private string _display = "应用桌面";

        public string SiteName { get { return _siteName; } set { _siteName = value; } }
        public string SiteId { get { return _siteId; } set { _siteId = value; } }
        public string Company { get { return _company; } set { _company = value; } }
        public string Display { get { return _display; } set { _display = value; } }
    }
}
