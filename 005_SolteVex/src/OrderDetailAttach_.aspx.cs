/*
 * Shows the personalised design behind an order: front and back images, related products, eight
 * garment colour swatches, logos, text elements and font data. The design number comes either from
 * the order's detail row (Id) or directly from DesignNo, and it selects the design's element rows.
 * Each element's Type decides which part of the page it fills. FillColor turns a colour string
 * into a swatch background, a hex label and a CMYK label, and the text elements are parsed the
 * same way inline. If no design number or no element rows are found, an alert is shown and binding
 * stops.
 */
using SolteVex.Site.Business;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// 个性化订单详情
/// </summary>
public class Admin_Individuation_OrderDetailAttach_ : System.Web.UI.Page
{
    protected Label orderNo;
    protected Image frontImg;
    protected Image reverseImg;
    protected Repeater releProdcutsImg;
    protected Repeater releProdcutsName;
    protected HtmlGenericControl areaColorLeftOne;
    protected Label areaColorLeftOneRgb;
    protected Label areaColorLeftOneCmyk;
    protected HtmlGenericControl areaColorLeftTwo;
    protected Label areaColorLeftTwoRgb;
    protected Label areaColorLeftTwoCmyk;
    protected HtmlGenericControl areaColorLeftThree;
    protected Label areaColorLeftThreeRgb;
    protected Label areaColorLeftThreeCmyk;
    protected HtmlGenericControl areaColorLeftFour;
    protected Label areaColorLeftFourRgb;
    protected Label areaColorLeftFourCmyk;
    protected HtmlGenericControl areaColorRightOne;
    protected Label areaColorRightOneRgb;
    protected Label areaColorRightOneCmyk;
    protected HtmlGenericControl areaColorRightTwo;
    protected Label areaColorRightTwoRgb;
    protected Label areaColorRightTwoCmyk;
    protected HtmlGenericControl areaColorRightThree;
    protected Label areaColorRightThreeRgb;
    protected Label areaColorRightThreeCmyk;
    protected HtmlGenericControl areaColorRightFour;
    protected Label areaColorRightFourRgb;
    protected Label areaColorRightFourCmyk;
    protected Repeater logoLeftImgs;
    protected Repeater logoRightImgs;
    protected Repeater leftWords;
    protected Repeater rightWords;
    protected Label labelsex;
    protected Label labelsize;
    protected Label labelwidth;
    protected Label labelheight;
    protected HtmlTable details;
    protected HtmlForm form1;

    /// <summary>
    /// 页面缓存
    /// </summary>
    protected new DefaultProfile Profile
    {
        // Hides the base Profile with a typed view; the context profile must be a DefaultProfile
        // for the cast to succeed.
        get { return ((DefaultProfile)Context.Profile); }
    }
    /// <summary>
    /// 页面状态
    /// </summary>
    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // 1：获取URL数据

        int orderId = Request["Id"] == null ? -1 : Shove._Convert.StrToInt(Request["Id"].ToString(), -1);
        // This local orderNo shadows the label field of the same name, which is why the label is
        // reached through this.orderNo below.
        string orderNo = string.Empty;
        string errorMsg = string.Empty;

        // 提供了订单ID
        if (orderId > 0)
        {
            // 根据订单Id获取订单明细中的设计编号
            SiteFrontBaseLogic.Order orderObject = new SiteFrontBaseLogic.Order();
            // Only detail rows whose Params contain DesignNo=D match, and the first row's
            // ParamsIds value is taken as the design number.
            DataTable orderDetailData = orderObject.QueryDetailByCondition("[OrderId]=" + orderId + " and [Params] like '%DesignNo=D%'", out errorMsg);

            if (orderDetailData == null || orderDetailData.Rows.Count == 0 || !string.IsNullOrEmpty(errorMsg))
            {
                this.details.Visible = false;
                SitePublicFunction.Alert(this.Page, "无数据", true);
                return;
            }

            orderNo = orderDetailData.Rows[0]["ParamsIds"].ToString();

        }
        else
        {
            // 直接提供订单编号
            orderNo = Request["DesignNo"] == null ? string.Empty : Shove._Web.Utility.GetRequest("DesignNo");
        }
        //直接使用订单编号查询
        if (string.IsNullOrEmpty(orderNo))
        {
            SitePublicFunction.Alert(this.Page, "无数据", true);
            return;
        }

        this.orderNo.Text = HttpUtility.HtmlEncode(orderNo);

        // 2：加载附件数据，将URL数据转换成目标数据

        SiteBackGroundLogic.Flash flash = new SiteBackGroundLogic.Flash();
        // Single quotes are doubled so the design number fits inside the quoted SQL literal. For
        // example, D1'2 becomes D1''2.
        DataTable data = flash.GetFlashElementByCondition("[OrderNo]='" + orderNo.Replace("'", "''") + "'", out errorMsg);
        if (data == null || data.Rows.Count == 0 || !string.IsNullOrEmpty(errorMsg))
        {
            this.details.Visible = false;
            SitePublicFunction.Alert(this.Page, "无数据", true);
            return;
        }

        // Type 4 holds the two preview images and is used only when exactly one such row exists.
        // Here FirstColor and SecondColor are image URLs, and each side falls back to the other
        // when its own is empty.
        DataRow[] rows = data.Select("Type=4");
        if (rows.Length == 1)
        {
            this.frontImg.ImageUrl = !string.IsNullOrEmpty(rows[0]["FirstColor"].ToString()) ? rows[0]["FirstColor"].ToString() : rows[0]["SecondColor"].ToString();
            this.reverseImg.ImageUrl = !string.IsNullOrEmpty(rows[0]["SecondColor"].ToString()) ? rows[0]["SecondColor"].ToString() : rows[0]["FirstColor"].ToString();
        }

        // Type 0 holds the related products and the garment colours; only its first row is used.
        rows = data.Select("Type=0");
        if (rows.Length > 0)
        {
            //搜集展示产品图、名字的表格
            DataTable table = new DataTable();
            table.Columns.Add("BigImageUrl", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.AcceptChanges();

            //如果有关联产品，则取产品名字、图片(组装表格数据)
            string productIds = rows[0]["ReleProductIds"].ToString();
            if (!string.IsNullOrEmpty(productIds) && productIds != "null,null,null")
            {
                productIds = productIds.Replace(",null", "").Replace("null,", "").Replace("null", ""); //过滤null值产品

                //查询产品数据
                SiteBackGroundLogic.BackLogic bl = new SiteBackGroundLogic.BackLogic();
                DataTable productData = bl.GetTableByNameWithCondition("T_Products", "Id in (" + rows[0]["ReleProductIds"].ToString() + ")", out errorMsg);
                if (productData != null)
                {
                    foreach (DataRow row in productData.Rows)
                    {
                        DataRow prow = table.NewRow();

                        prow["BigImageUrl"] = row["BigImageUrl"].ToString();
                        prow["Name"] = row["Name"].ToString();

                        table.Rows.Add(prow);
                    }
                    table.AcceptChanges();

                    //绑定Repeater
                    this.releProdcutsImg.DataSource = table;
                    this.releProdcutsImg.DataBind();

                    this.releProdcutsName.DataSource = table;
                    this.releProdcutsName.DataBind();
                }
            }


            //左右衣服色值
            this.FillColor(rows[0]["FirstColor"].ToString(), this.areaColorLeftOne, this.areaColorLeftOneRgb, this.areaColorLeftOneCmyk);
            this.FillColor(rows[0]["SecondColor"].ToString(), this.areaColorLeftTwo, this.areaColorLeftTwoRgb, this.areaColorLeftTwoCmyk);
            this.FillColor(rows[0]["ThirdColor"].ToString(), this.areaColorLeftThree, this.areaColorLeftThreeRgb, this.areaColorLeftThreeCmyk);
            this.FillColor(rows[0]["FourthColor"].ToString(), this.areaColorLeftFour, this.areaColorLeftFourRgb, this.areaColorLeftFourCmyk);
            this.FillColor(rows[0]["BackFirstColor"].ToString(), this.areaColorRightOne, this.areaColorRightOneRgb, this.areaColorRightOneCmyk);
            this.FillColor(rows[0]["BackSecondColor"].ToString(), this.areaColorRightTwo, this.areaColorRightTwoRgb, this.areaColorRightTwoCmyk);
            this.FillColor(rows[0]["BackThirdColor"].ToString(), this.areaColorRightThree, this.areaColorRightThreeRgb, this.areaColorRightThreeCmyk);
            this.FillColor(rows[0]["BackFourthColor"].ToString(), this.areaColorRightFour, this.areaColorRightFourRgb, this.areaColorRightFourCmyk);

        }
        else
        {
            // 衣服色值
            this.FillColor(string.Empty, this.areaColorLeftOne, this.areaColorLeftOneRgb, this.areaColorLeftOneCmyk);
            this.FillColor(string.Empty, this.areaColorLeftTwo, this.areaColorLeftTwoRgb, this.areaColorLeftTwoCmyk);
            this.FillColor(string.Empty, this.areaColorLeftThree, this.areaColorLeftThreeRgb, this.areaColorLeftThreeCmyk);
            this.FillColor(string.Empty, this.areaColorLeftFour, this.areaColorLeftFourRgb, this.areaColorLeftFourCmyk);
            this.FillColor(string.Empty, this.areaColorRightOne, this.areaColorRightOneRgb, this.areaColorRightOneCmyk);
            this.FillColor(string.Empty, this.areaColorRightTwo, this.areaColorRightTwoRgb, this.areaColorRightTwoCmyk);
            this.FillColor(string.Empty, this.areaColorRightThree, this.areaColorRightThreeRgb, this.areaColorRightThreeCmyk);
            this.FillColor(string.Empty, this.areaColorRightFour, this.areaColorRightFourRgb, this.areaColorRightFourCmyk);
        }

        // DataTable.Select ignores DefaultView.RowFilter, so the Select calls later still see
        // every row; the filter only shapes what ToTable returns.
        data.DefaultView.RowFilter = "Type=2";

        // ToTable produces a separate table, so setting its own view filter below leaves the view
        // of data untouched.
        DataTable copyData = data.DefaultView.ToTable().Copy();
        if (copyData != null)
        {
            // Positive stored as 'true' or '1' goes to the left list and every other value to the
            // right list. The same rule splits the text elements further down.
            copyData.DefaultView.RowFilter = "Positive='true' or Positive='1'";
            this.logoLeftImgs.DataSource = copyData.DefaultView;
            this.logoLeftImgs.DataBind();

            copyData.DefaultView.RowFilter = "not Positive ='true' and not Positive='1'";
            this.logoRightImgs.DataSource = copyData.DefaultView;
            this.logoRightImgs.DataBind();
        }

        data.DefaultView.RowFilter = "Type=1";


        copyData = data.DefaultView.ToTable().Copy();
        // RGB and CMYK are added as columns so the word repeaters can bind the converted colour
        // text directly.
        copyData.Columns.Add("RGB", typeof(string));
        copyData.Columns.Add("CMYK", typeof(string));


        string cmyk = string.Empty;
        foreach (DataRow row in copyData.Rows)
        {
            string color = row["Color"].ToString();
            // Rows whose Color has no comma are skipped and keep null RGB and CMYK.
            if (!color.Contains(","))
            {
                continue;
            }
            // The part before the first comma is split on ':', and the value loses its first two
            // characters and is left-padded to six. For example, "x:0x00FF,c:10,m:0" gives #0000FF
            // and CMYK "C:10" and "M:0", each followed by two non-breaking spaces. Unlike
            // FillColor, this output carries a # and no bold markup.
            string rgb = color.Substring(0, color.IndexOf(",")).Split(':')[1].Substring(2).PadLeft(6, '0');
            row["RGB"] = "#" + rgb;
            string[] cs = color.Substring(color.IndexOf(",") + 1).Split(',');
            // cmyk is declared outside the loop, so it must be cleared for each row or the values
            // would pile up across rows.
            cmyk = string.Empty;
            foreach (string c in cs)
            {
                string[] cmykValue = c.Split(':');
                cmyk += cmykValue[0].ToUpper() + ":" + cmykValue[1] + "&nbsp;&nbsp;";
            }
            row["CMYK"] = cmyk;
        }
        copyData.AcceptChanges();

        //1：左胸背、右胸背
        if (copyData != null)
        {
            copyData.DefaultView.RowFilter = "Positive='true' or Positive='1'";
            this.leftWords.DataSource = copyData.DefaultView;
            this.leftWords.DataBind();

            copyData.DefaultView.RowFilter = "not Positive ='true' and not Positive='1'";
            this.rightWords.DataSource = copyData.DefaultView;
            this.rightWords.DataBind();
        }

        // 1：编辑字体
        rows = data.Select("Type=3");
        if (rows.Length > 0)
        {
            this.labelsex.Text = rows[0]["FontName"].ToString();
            this.labelsize.Text = rows[0]["Color"].ToString();

            this.labelheight.Text = rows[0]["Height"].ToString();
            this.labelwidth.Text = rows[0]["Width"].ToString();
        }
    }


    /// <summary>
    /// 填充色值
    /// </summary>
    private void FillColor(string color, HtmlGenericControl rgbdiv, Label rgblabel, Label cmyklabel)
    {
        // 没有颜色
        if (!color.Contains(","))
        {
            // A colour without a comma, including an empty string, hides the swatch and both
            // labels instead of being parsed.
            rgbdiv.Visible = false;
            rgblabel.Visible = false;
            cmyklabel.Visible = false;
            return;
        }

        // 1：转换色值

        // RGB
        string rgb = color.Substring(0, color.IndexOf(",")).Split(':')[1].Substring(2).PadLeft(6, '0');

        // The hex is derived as in the word loop. For example, "x:0xFF00,..." gives 00FF00, which
        // becomes the #00FF00 background while the label shows it without #.
        rgbdiv.Style.Add("background", "#" + rgb);
        rgblabel.Text = rgb;

        // CMYK
        string[] cs = color.Substring(color.IndexOf(",") + 1).Split(',');
        // Every pair after the first comma becomes a bold upper-cased key and its value. For
        // example, "c:10,m:20" gives C: 10 and M: 20, each followed by two non-breaking spaces. A
        // pair without a colon throws.
        string cmyk = string.Empty;
        foreach (string item in cs)
        {
            string[] cmykValue = item.Split(':');
            cmyk += "<strong>" + cmykValue[0].ToUpper() + ": </strong>" + cmykValue[1] + "&nbsp;&nbsp;";
        }
        cmyklabel.Text = cmyk;
    }


}
