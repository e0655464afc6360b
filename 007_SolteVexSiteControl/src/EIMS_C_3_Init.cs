/*
 * Chooses which initialization runs for a control by the size of the AttributeList on its
 * "_IsPostBack" control. With exactly seven attributes it runs EIMS_C_3_Init1, otherwise
 * EIMS_C_3_Init2, passing the same page, version and name tag. If that control is absent nothing
 * runs.
 */
using System.Collections;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Web.UI.WebControls;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Control
{
	/// <summary>
	/// EIMS_C_3_Init
	/// </summary>
    public class EIMS_C_3_Init : IControlRun
    {

        public static IControlRun Create(Page page , int version, string nameTag)
        {
            return new EIMS_C_3_Init(page, version, nameTag);
        }

        #region 构造函数
        private Page _Page;
        /// <summary>
        /// Kept only so it can be handed on to whichever runner is chosen.
        /// </summary>
        private int _Version;
        private string _NameTag = string.Empty;

        protected EIMS_C_3_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
            this._Version = version;
        }
        #endregion

        #region 执行
        public void Run()
        {

			//实例化CyteNex_IsPostBack
            CyteNex_IsPostBack Shove_IPB = (CyteNex_IsPostBack)_Page.Form.FindControl(this._NameTag + "_IsPostBack");

            //实例化失败反回
            if (Shove_IPB == null)
            {
                return;
            }

            //属性集合
            ArrayList AttributeList = Shove_IPB.AttributeList;

			//判断加载类型
			if(AttributeList.Count == 7)
			{
				EIMS_C_3_Init1.Create(_Page,_Version,_NameTag).Run();
			}
			else
			{
				EIMS_C_3_Init2.Create(_Page,_Version,_NameTag).Run();
			}
		}
		#endregion
	}
}
