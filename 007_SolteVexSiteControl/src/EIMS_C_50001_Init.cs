/*
 * On a first, non-postback request, hides the login block when the current user is logged in, or
 * else hides the check-code block if the page has one; nothing happens when the
 * EIMS_C_50001_IsPostBack control is absent.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
	public class EIMS_C_50001_Init : IControlRun
	{
		//页面
		private Page _Page = null;
		public static IControlRun Create(Page page, int version, string nameTag)
		{
			return new EIMS_C_50001_Init(page, version, nameTag);
		}
		
		//控件命名
		private string _NameTag = string.Empty;
		protected EIMS_C_50001_Init(Page page, int version, string nameTag)
		{
			this._Page = page;
			this._NameTag = nameTag;
		}
		
		public void Run()
		{
			if (!this._Page.IsPostBack)
			{
				// These control ids are fixed strings, not built from _NameTag, so every instance
				// looks up the same controls.
				CyteNex_IsPostBack isPostBack = _Page.Form.FindControl("EIMS_C_50001_IsPostBack") as CyteNex_IsPostBack;
				if(isPostBack==null)
				{
					return;
				}
				HtmlGenericControl loging = this._Page.Form.FindControl("EIMS_C_50001_Loging") as HtmlGenericControl;
				HtmlGenericControl checkCodeDiv = this._Page.Form.FindControl("EIMS_C_50001_CheckCodeDiv") as HtmlGenericControl;
				User user = User.Current();
				if (user.IsLogin)
				{
					loging.Visible = false;
					return;
				}
				else if (checkCodeDiv != null)
				{
					checkCodeDiv.Visible = false;
				}
			}
		}
		
	}
}
