//------------------------------------------------------------------------------
// Control fields of AdvertiseContentManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AdvertiseContentManager
{
    protected global::System.Web.UI.WebControls.Repeater adList;
}
