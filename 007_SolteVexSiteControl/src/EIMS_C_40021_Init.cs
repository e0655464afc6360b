/*
 * Displays the storage path for meter-reading images. Run finds the hidden postback control named
 * after the name tag plus "_IsPostBack" and reads its first attribute. If that attribute has a
 * value, it replaces the default path. The result becomes the text of the element named after the
 * tag plus "_SavePath".
 */
namespace SolteVex.Site.Control
{
	/// <summary>
	/// Link 初始化（用于抄表图片的存放路径）
	/// </summary>
	public class EIMS_C_40021_Init : IControlRun
	{
		private System.Web.UI.Page _Page;

		/// <summary>
		/// 创建抽象的一个实例
		/// </summary>
		public static IControlRun Create(System.Web.UI.Page page,int version,string nameTag)
		{
			return new EIMS_C_40021_Init(page,version,nameTag);
		}

		private string _NameTag = string.Empty;
		protected EIMS_C_40021_Init(System.Web.UI.Page page,int version,string nameTag)
		{
			_Page = page;
			_NameTag = nameTag;
		}

		public void Run()
        {
            // This default path stays in place only when the first attribute's Value is null. The
            // attribute list must hold at least one item, because index 0 is read without a count
            // check.
            string strSavePath = "/Private/Files/";
            Web.UI.WebControls.CyteNex_IsPostBack wcIsPostBack = (Web.UI.WebControls.CyteNex_IsPostBack)_Page.Form.FindControl(this._NameTag + "_IsPostBack");
            System.Collections.ArrayList arrAttributeList = wcIsPostBack.AttributeList;
            Web.UI.WebControls.AttributeItem ai = (Web.UI.WebControls.AttributeItem)arrAttributeList[0];
            if (ai.Value != null)
            {
                strSavePath = ai.Value;
            }
            System.Web.UI.HtmlControls.HtmlGenericControl hgcSavePath = (System.Web.UI.HtmlControls.HtmlGenericControl)_Page.Form.FindControl(this._NameTag + "_SavePath");
            hgcSavePath.InnerText = strSavePath;
		}
	}
}
