/*
 * Shows a WeChat user's profile header on first load, using the user whose Id is in the query
 * string. It then calls AddOrUpdateByOpenID with that user's OpenId and an empty second argument.
 */
using System;
using SolteVex.Site.Business.WeiXin;
using Shove;

public partial class WeixinChatWindow : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        long id = Shove._Convert.StrToLong(this.Page.Request["Id"], -1);
        string strInfo = string.Empty;
        WXUsers user = WXUsers.Create(id);
        this.img_userhead.ImageUrl = user.Image;//头像
        this.info_name.InnerText = user.Name;//微信号
        this.info_sex.InnerText = user.SexName;//性别
        this.info_area.InnerText = user.City.Name;//地区
        // The time is shown as year-month-day with a 24-hour clock and seconds.
        this.info_time.InnerText = user.DateTime.ToString("yyyy-MM-dd HH:mm:ss");//时间
        this.info_country.InnerText = user.Country.Name;//国家

        WXUsersCollection.Create().AddOrUpdateByOpenID(user.OpenId, string.Empty, out strInfo);
    }
}
