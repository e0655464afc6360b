//------------------------------------------------------------------------------
// Control fields of WeiXinAttentionWelcome (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinAttentionWelcome
{
    protected global::EIMS_TextEditor TextEditor1;
}
