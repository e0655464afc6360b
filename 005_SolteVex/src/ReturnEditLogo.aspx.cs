/*
 * Applies logo images to the device types named in the deviceType query value, a comma-separated
 * list. For each entry, it maps the device type to a fixed option row and image path and checks
 * that the image exists. It then stores the path in that option row through EBOption and
 * regenerates the QR code that embeds the logo for that device.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Shove;
using System.Data.SqlClient;
using SolteVex.Site.Business;
using DataHelper;
using static SolteVex.Site.Business.SiteBackGroundLogic;
public partial class Admin_Others_ReturnEditLogo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string deviceType = this.Page.Request["deviceType"];//设备

        // A missing parameter is logged and reported as an error, and nothing is updated.
        if (string.IsNullOrEmpty(deviceType))
        {
            SitePublicFunction.RecordMsg("犀牛更改LOGO,传入参数为空！");
            SitePublicFunction.SysError(new Exception("无效的参数！"));
            return;
        }
            
        SitePublicFunction.RecordMsg("犀牛更改LOGO开始，参数：" + deviceType);
        #region 传来的字符串 在LOGO界面 的行Id与路径要对应
         // Entries are handled in order and each failure returns at once, so entries before a bad
         // one stay applied while later ones are skipped.
         foreach (string s in deviceType.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries))
         {
             int i = Shove._Convert.StrToInt(s, -1);
             int lineId = -1;
             string imageUrl = string.Empty;
             // Each device type has its own option row id and logo file; a value outside the four
             // cases stops processing.
             switch (i)
             {
                 case (int)SitePublicEnum.DeviceType.Pc:
                     lineId = 11077;
                     imageUrl = "/Images/Logo.png";
                     break;
                 case (int)SitePublicEnum.DeviceType.Mobile:
                     lineId = 11154;
                     imageUrl = "/Images/m_Logo.png";
                     break;
                 case (int)SitePublicEnum.DeviceType.Weixin:
                      lineId = 11155;
                      imageUrl = "/Images/w_logo.png";
                     break;
                 case (int)SitePublicEnum.DeviceType.Android:
                      lineId = 11158;
                      imageUrl = "/Images/a_logo.png";
                     break;
                 default:
                     SitePublicFunction.SysError(new Exception("无效的参数"));
                     return;
             }
        #endregion

             // The path attribute is overwritten on each pass, so it ends up holding the last
             // processed device's image.
             imgPath.Attributes.Add( "path",imageUrl);
             if (!File.Exists(this.Page.Server.MapPath(imageUrl)))
             {
                 SitePublicFunction.SysError(new Exception("无效的参数"));
                 return;
             }
        //更新数据表
             EBOption eb = new EBOption();
             string err = string.Empty;

             if (!eb.UpdateValueByLineId(lineId,imageUrl, out err))
             {
                 SitePublicFunction.Alert(this.Page,"保存LOGO数据失败");
                 return;
             }
             
        //生成自适应LOGO的二维码
            
            SiteQrCodeHelper qrhelper=new SiteQrCodeHelper();             
           
            qrhelper.CompoundQrCodeAndLogo(true,string.Empty,i);
        }

        return;
      } 
    
}
