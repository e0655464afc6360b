/*
 * Prepares the message form when the page runs. When the form's submit button is present, it
 * follows the button's AttributeControlID to the IsPostBack control that holds the form settings,
 * and reads two of its attributes as integers. Whether or not the button exists, it then hides the
 * verification-code container named from the name tag.
 */
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace SolteVex.Site.Control
{
    /// <summary>
    /// 留言 前台控件
    /// </summary>
    public class EIMS_C_1_Init : IControlRun
    {
        private System.Web.UI.Page _Page;
        public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag)
        {
            return new EIMS_C_1_Init(page, version, nameTag);
        }
        private string _NameTag = string.Empty;
        protected EIMS_C_1_Init(System.Web.UI.Page page, int version, string nameTag) { this._Page = page; this._NameTag = nameTag; }
        public void Run()
        {
            if (this._Page.Form.FindControl(this._NameTag + "_Submit") != null)
            {
                CyteNex_Button Submit = (CyteNex_Button)this._Page.Form.FindControl(this._NameTag + "_Submit");
                string strControlId = Submit.AttributeControlID;
                // The settings control is found through the ID the button names, not through the
                // name tag, so the two must be configured to match. If no control has that ID,
                // reading AttributeList throws.
                CyteNex_IsPostBack postBack = (CyteNex_IsPostBack)this._Page.Form.FindControl(strControlId);
                var allAttributeList = postBack.AttributeList;

                // Index 8 is read as the type and index 3 as the branch; a null or unparsable
                // value leaves -1.
                AttributeItem typeIdAttribute = (AttributeItem)allAttributeList[8];
                AttributeItem branchIdAttribute = (AttributeItem)allAttributeList[3];

                int typeID = -1;
                int branchID = -1;

                if (typeIdAttribute.Value != null)
                {
                    typeID = PublicFunction.ParseToInt(typeIdAttribute.Value.ToString(), -1);
                }

                if (branchIdAttribute.Value != null)
                {
                    branchID = PublicFunction.ParseToInt(branchIdAttribute.Value.ToString(), -1);
                }

            }
            //专门用来留言数据处理的//ie8 ie9 验证码外留言
            HtmlGenericControl hgc_ValiCodestr = this._Page.Form.FindControl(this._NameTag + "_CHK") as HtmlGenericControl;
            if (hgc_ValiCodestr != null)
            {
                // Visible false keeps the container out of the rendered page. EIMS_C_1_Submit1
                // also hides it on submit and reads its iptime and usertime attributes.
                hgc_ValiCodestr.Visible = false;
            }
        }
    }
}
