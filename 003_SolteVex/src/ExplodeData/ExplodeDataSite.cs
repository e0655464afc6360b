namespace SolteVex.ExplodeData
{
    /// <summary>
    /// A site about to be split into blocks: making one clears the size classes remembered from
    /// the site's style sheets, so the split reads them afresh.
    /// </summary>
    public class ExplodeDataSite
    {
        public ExplodeDataSite(string siteDirectory)
        {
            SiteDirectory = siteDirectory;
            ExplodeDataColl.ResetClass(siteDirectory);
        }

        public string SiteDirectory { get; private set; }
    }
}
