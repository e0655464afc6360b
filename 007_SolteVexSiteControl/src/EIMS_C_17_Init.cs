/*
 * Builds the markup for a floating advertisement box and writes it into the box's InnerHtml. Five
 * settings are read by position from the "_FloatAdvertisment_IsPostBack" attribute list: image
 * url, link url, vertical offset, close-button placement and whether to start scroll-following.
 * The generated HTML holds an image link and a close button, whose order depends on the placement
 * setting. It ends with a script function that moves the box toward the scroll position plus the
 * offset and reschedules itself with setTimeout.
 */
using System.Collections;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 右侧漂浮广告-类实现
    /// </summary>
    public class EIMS_C_17_Init : IControlRun
    {
        #region 参数及构造函数
        private Page _Page;
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_17_Init(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        protected EIMS_C_17_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        #endregion
        public void Run()
        {
            // The control has to exist with this type; a null result makes the next line throw.
            CyteNex_IsPostBack isPostBack = this._Page.Form.FindControl(_NameTag + "_FloatAdvertisment_IsPostBack") as CyteNex_IsPostBack;

            // Items 0 to 4 are used, and each Value needs to be non-null because ToString is
            // called directly.
            ArrayList AttributeList = isPostBack.AttributeList;

            AttributeItem ImageUrl = (AttributeItem)AttributeList[0];
            string imgUrl = ImageUrl.Value.ToString();
            AttributeItem LinkUrl = (AttributeItem)AttributeList[1];
            string link = LinkUrl.Value.ToString();
            AttributeItem OnLineServiceLocation = (AttributeItem)AttributeList[2];
            // The value is pasted into the script unchanged and added to scrollTop; "100" keeps
            // the box 100 px below the top of the visible area.
            string location = OnLineServiceLocation.Value.ToString();
            AttributeItem OnLineServicePosition = (AttributeItem)AttributeList[3];
            string position = OnLineServicePosition.Value.ToString();
            AttributeItem RightFixedIsEnable = (AttributeItem)AttributeList[4];
            // Only the exact string "true" starts the movement script.
            string rightFixedPosition = RightFixedIsEnable.Value.ToString();
            // Polling interval in milliseconds used while the box is already in place.
            int timeoutNextCheck = 500;
            StringBuilder sls_float = new StringBuilder();

            // "bottom" puts the image above the close button, and any other value puts the button
            // first.
            if (position == "bottom")
            {
                sls_float.Append(	"<div id=\"" + _NameTag + "_img\">" +
										"<a href=\"" + link + "\" target=\"_blank\">" +
											"<img src=\"" + imgUrl + "\" border=\"0\" class=\"" + _NameTag + "_ad_img\" />" +
										"</a>" +
									"</div>\n");

                // The close link sets visibility to hidden, so the box keeps its layout space and
                // the movement timer keeps running.
                sls_float.Append(	"<div id=\"" + _NameTag + "_btn\">" +
										"<a href=\"#\" onclick=\"javascript:document.getElementById('" + _NameTag + "_FloatAdvertismentBox').style.visibility = 'hidden';\">\n");
                sls_float.Append(	"<img src=\"images/control/EIMS_CI_17_del.gif\" border=\"0\" class=\"" + _NameTag + "_btn_img\" /></a>" +
									"</div>\n");
            }
            else
            {
                sls_float.Append(	"<div id=\"" + _NameTag + "_btn\">" +
										"<a href=\"#\" onclick=\"javascript:document.getElementById('" + _NameTag + "_FloatAdvertismentBox').style.visibility = 'hidden';\">\n");
                sls_float.Append(	"<img src=\"images/control/EIMS_CI_17_del.gif\" border=\"0\" class=\"" + _NameTag + "_btn_img\" />" +
									"</a>" +
								"</div>\n");

                sls_float.Append(	"<div id=\"" + _NameTag + "_img\">" +
										"<a href=\"" + link + "\" target=\"_blank\">" +
											"<img src=\"" + imgUrl + "\" border=\"0\" class=\"" + _NameTag + "_ad_img\" />" +
										"</a>" +
									"</div>\n");
            }
            sls_float.Append(	"<script type=\"text/javascript\">\n");
            sls_float.Append(	"function " + _NameTag + "_OnLineService(){\n");
            sls_float.Append("var yMenuFrom, yMenuTo, yOffset, timeoutNextCheck\n");
            // Reads the box's inline top style, so the box's starting top has to be set inline in
            // pixels.
            sls_float.Append("yMenuFrom   = parseInt(document.getElementById('" + _NameTag + "_FloatAdvertismentBox').style.top, 10)\n");
            sls_float.Append("yMenuTo     = document.documentElement.scrollTop + " + location + "\n");
            sls_float.Append("timeoutNextCheck = " + timeoutNextCheck + "\n");
            sls_float.Append("if ( yMenuFrom != yMenuTo ){\n");
            // Each step covers one twentieth of the remaining distance, rounded up: from 0 to 400
            // the steps are 20, then ceil(380/20)=19, and so on until the box arrives.
            sls_float.Append("yOffset = Math.ceil( Math.abs( yMenuTo - yMenuFrom ) / 20 )\n");
            sls_float.Append("if ( yMenuTo < yMenuFrom )\n");
            sls_float.Append("yOffset = -yOffset\n");
            sls_float.Append(	"document.getElementById('" + _NameTag + "_FloatAdvertismentBox').style.top = " + "parseInt(document.getElementById('" + _NameTag + "_FloatAdvertismentBox').style.top, 10)" + " + yOffset+'px'\n");
            // While the box is moving, the next check comes after 10 ms instead of 500.
            sls_float.Append("timeoutNextCheck = 10\n");
            sls_float.Append("}\n");
            // The string form of setTimeout calls the global function by name, so the name tag has
            // to form a valid script identifier.
            sls_float.Append(	"setTimeout('" + _NameTag + "_OnLineService()', timeoutNextCheck)\n");
            sls_float.Append("}\n");

            if (rightFixedPosition == "true")
            {
                // Without this call the function is only defined, and the shown code starts no
                // movement.
                sls_float.Append(" " + _NameTag + "_OnLineService()\n");
            }
            sls_float.Append(	"</script>\n");

            // The same box id is used by the close button and the script, and the box has to exist
            // here for the assignment to work.
            HtmlGenericControl advertisment = this._Page.FindControl(_NameTag + "_FloatAdvertismentBox") as HtmlGenericControl;
            advertisment.InnerHtml = sls_float.ToString();
        }
    }
}
