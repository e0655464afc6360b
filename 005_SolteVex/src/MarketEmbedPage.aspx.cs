/*
 * Points the MarketEmbed element at one of several pages on an external site, chosen by the nId
 * query value, and appends a signed login query string. The signature is the MD5, over UTF-8, of
 * eimsId, timestamp, urlId and a fixed confirm key joined in that order. The key goes into the
 * hash but is never sent in the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class MarketEmbedPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            int nId = Shove._Convert.StrToInt(Request["nId"], 0);
            string eimsId = EIMS3_BPublicFunction.GetLoginedId();
            long urlId = SitePublicValue.SiteId;
            // Fourteen digits to the second in server local time; for example, a time of 20:05:09
            // makes the string end in 200509.
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string confirmKey = "YOUR_CONFIRM_KEY";//平台提供的激活码(固定)
            // Any change to the order of the parts, the encoding or the key changes the digest
            // sent as sign.
            string sign = Shove._Security.Encrypt.MD5(eimsId + timestamp + urlId.ToString() + confirmKey, "utf-8");

            //传递URL参数
            string param = "eimsId=" + eimsId + "&timestamp=" + timestamp + "&urlId=" + urlId + "&sign=" + sign;

            string src = string.Empty;
            //联媒社区之供求链
            if (nId == (int)KeyParamMarkEnum.SearchIndex)
            {
                src = "http://203.0.113.12/LinkClound/chain-index.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.SearchOuterInnerLinkQuery)
            {
                src = "http://203.0.113.12/LinkClound/chain-outInner.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.SearchInnerLink)
            {
                src = "http://203.0.113.12/LinkClound/chain-inner.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.AddOuterInnerLinkPending)
            {
                src = "http://203.0.113.12/LinkClound/pending-outInner.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.AddInnerLinkPending)
            {
                src = "http://203.0.113.12/LinkClound/pending-inner.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.AddOuterInnerLink)
            {
                src = "http://203.0.113.12/LinkClound/add-outInner-chain.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.AddInnerLink)
            {
                src = "http://203.0.113.12/LinkClound/add-chain-inner.aspx?" + param;
            }
            else if (nId == (int)KeyParamMarkEnum.SearchStatisticsNum)
            {
                src = "http://203.0.113.12/LinkClound/search-count.aspx?" + param;
            }

            // An nId that matches none of the enum values, including the default 0 from a missing
            // or unparsable value unless 0 is one of them, leaves src empty and the element
            // without a src.
            if (!string.IsNullOrEmpty(src))
            {
                MarketEmbed.Attributes.Add("src", src);
            }
        }
    }
}
