/*
 * Minimal runner: Create builds it with the page and name tag, the constructor stores both, and
 * Run has an empty body.
 */
namespace SolteVex.Site.Control
{
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Service;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class EIMS_C_example_Init : IControlRun
    {
        #region Shove_ControlGenerator
// Web 窗体设计器生成的代码。
#region Web 窗体设计器生成的代码
//[LqsMemo] Control_Instance_Variable
#region 实例化变量
private System.Web.UI.Page _Page;
#endregion


public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag) {
return new EIMS_C_example_Init(page, version, nameTag);
}

private string _NameTag = string.Empty;

protected EIMS_C_example_Init(System.Web.UI.Page page, int version, string nameTag)
{
#region Control_Begin
this._Page = page;
//[LqsMemo] Control_Instance_Assignment
#region 赋实例值
this._NameTag = nameTag;
#endregion
#endregion
}

#endregion
#endregion

        /// <summary>
        /// Executing this runner leaves the page unchanged.
        /// </summary>
        public void Run()
        {
		}
	}
}
