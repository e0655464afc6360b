//------------------------------------------------------------------------------
// Control fields of MarketEmbedPage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class MarketEmbedPage
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl MarketEmbed;
}
