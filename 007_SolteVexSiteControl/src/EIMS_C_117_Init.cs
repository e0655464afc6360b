/*
 * Shows the signed-in member's profile, or sends a visitor who is not signed in to a configured
 * page. Run finds two controls named from the name tag: an IsPostBack control whose attribute list
 * holds the settings, and a Data control that renders the result. It stops quietly if either
 * control is missing. For a signed-in user it packs image, name, group name and last login time
 * into one Common object and binds a one-item list to the Data control.
 */
using System.Collections.Generic;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;
using IService = SolteVex.Site.Service.Base.IService;
namespace SolteVex.Site.Control
{
    /// <summary>
    /// 会员登录 初始化  验证是否登录 如果未登录跳转  已登录情况下读取会员信息
    /// </summary>
    public class EIMS_C_117_Init : IControlRun
    {
        private Page _Page;
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_117_Init(page, version, nameTag);
        }
        private string _NameTag = string.Empty;
        protected EIMS_C_117_Init(Page page, int version, string nameTag) { this._Page = page; this._NameTag = nameTag; }
        public void Run()
        {



            CyteNex_IsPostBack postBack = (_Page.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack);//控件是否是后台或者未找到此控件
            if (postBack == null)
            {
                return;
            }
            CyteNex_Data Data = (_Page.FindControl(_NameTag + "_Data") as CyteNex_Data);
            if (Data == null)
            {
                return;
            }

            var allAttributeList = postBack.AttributeList;

            // Attribute positions are fixed: index 0 holds the redirect target and index 1 the
            // fallback image, so a list with fewer than two items throws here.
            AttributeItem redirectAttribute = (AttributeItem)allAttributeList[0];
            AttributeItem defaultUserImageAttribute = (AttributeItem)allAttributeList[1];

            string redirect = redirectAttribute.Value == null ? string.Empty : redirectAttribute.Value;

            string defautUserImg = defaultUserImageAttribute.Value == null ? "EIMS_CI_63_HeadImg.png" : defaultUserImageAttribute.Value;
            User tmpUser = User.Current();
            if (!tmpUser.IsLogin)
            {
                // Response.Redirect(string) ends the response, so nothing is bound for a visitor
                // who is not signed in.
                _Page.Response.Redirect(redirect);
                return;
            }

            //启用会员登录模块  输出会员列表
            Common common = new Common();
            // The member's own image wins over the configured default, which itself falls back to
            // a built-in file name when the attribute is unset.
            defautUserImg = string.IsNullOrEmpty(tmpUser.Image) ? defautUserImg : tmpUser.Image;
            common.SetProperty("Image", defautUserImg);
            common.SetProperty("Name", tmpUser.Name);
            common.SetProperty("GroupName", tmpUser.UserGroup.Name);
            common.SetProperty("LastLoginTime", tmpUser.LastLoginTime);
            List<IService> returnList = new List<IService>();
            returnList.Add((IService)common);
            Data.DataSource = returnList;
            Data.DataBind();

        }
    }
}
