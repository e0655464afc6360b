using System.Web;
using System.Web.Security;
using Shove;

/// <summary>
///EIMS3_BAjax 的摘要说明
/// </summary>
public class EIMS3_BAjax
{
    #region 构造函数
    /// <summary>
    /// The parameterless constructor leaves _context null.
    /// </summary>
    public EIMS3_BAjax() { }
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="context"></param>
    public EIMS3_BAjax(HttpContext context)
    {
        this._context = context;
    }
    #endregion


    #region Field
    private HttpContext _context;//Http上下文
    #endregion
}
