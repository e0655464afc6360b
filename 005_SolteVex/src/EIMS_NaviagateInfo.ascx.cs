/*
 * Shows a summary of one navigation entry in a user control: its name, data-type label, icon, a
 * count of its content rows for one device data type, and a link into the content manager or a
 * no-permission alert. Page_Load does nothing, so callers set NaviId and DataType (through the
 * typed property or the int one from INavigatInfor) and then call BindData to fill the controls.
 * GetNaviImage turns the entry's numeric data-type id into the icon file name that BindData uses.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Shove;

using SolteVex.Site.Business;

public partial class EIMS_NaviagateInfo : System.Web.UI.UserControl,SolteVex.Ajax.Admin.INavigatInfor
{

    /// <summary>
    /// Zero until set; BindData leaves every control untouched while it is zero or negative.
    /// </summary>
    private int _naviId;
    private SolteVex.Site.Business.SitePublicEnum.DeviceDataType _dataType;
    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get { return (global::System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new global::System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    

    #region INavigatInfor 成员

    public int NaviId
    {
        get
        {
            return _naviId;
        }
        set
        {
            _naviId = value;
        }
    }

    /// <summary>
    /// Casts the int straight to the enum, so a value with no matching member is stored as is and
    /// later falls through to the Product model in BindData.
    /// </summary>
    int SolteVex.Ajax.Admin.INavigatInfor.DataType { get { return (int)_dataType; } set { _dataType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)value; } }

    public SolteVex.Site.Business.SitePublicEnum.DeviceDataType DataType
    {
        get
        {
            return _dataType;
        }
        set
        {
            _dataType = value;
        }
    }

    /// <summary>
    /// haveView only chooses between a working content-manager link and an alert; the count and
    /// labels are filled either way.
    /// </summary>
    public void BindData(bool haveView)
    {
        if (NaviId<=0) return;

        SolteVex.Site.Business.Navigate.Public.Navigate biz = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NaviId);
        // An entry without a content table gets its image URL, name and type cleared, and skips
        // counting and the link.
        if (string.IsNullOrEmpty(biz.ContentTable))
        {
            naviTypeImge.ImageUrl = "";
            naviName.Text = "";
            naviType.Text = "";
            return;
        }

        string dataTypeName = biz.DataType;
        string naviName_String = biz.Name;
        string naviImge_String = "";
        // An id outside 1–11 leaves the string empty, so the attribute becomes just
        // "/Admin/Images/".
        GetNaviImage(biz.DataTypeId, ref naviImge_String);
        // The path is set as a data-original attribute, not as ImageUrl.
        naviTypeImge.Attributes.Add("data-original", "/Admin/Images/" + naviImge_String);
        this.naviName.Text = naviName_String;
        this.naviType.Text = dataTypeName;
        string infoCount = string.Empty;

        // The model number sent to the link script follows DataType: for example App gives
        // Product_App, and any type not named below keeps Product.
        SolteVex.Site.Business.SitePublicEnum.Model iModel = SolteVex.Site.Business.SitePublicEnum.Model.Product;
        if (DataType == SolteVex.Site.Business.SitePublicEnum.DeviceDataType.手机数据)
        {
            iModel = SolteVex.Site.Business.SitePublicEnum.Model.Product_Mobile;
        }
        else if (DataType == SolteVex.Site.Business.SitePublicEnum.DeviceDataType.微信数据)
        {
            iModel = SolteVex.Site.Business.SitePublicEnum.Model.Product_WeChat;
        }
        else if (DataType == SolteVex.Site.Business.SitePublicEnum.DeviceDataType.App)
        {
            iModel = SolteVex.Site.Business.SitePublicEnum.Model.Product_App;
        }

        long total = 0;
        // Without a type table, content rows are counted by NavigateId. Otherwise content rows are
        // counted over all type ids; for example "3,5,8" gives "TypeId in (3,5,8)".
        if (string.IsNullOrEmpty(biz.TypeTable))
        {
            total = biz.ContentCollection.Count(DataType, "NavigateId=" + biz.ID);
        }
        else
        {
            total = biz.ContentCollection.Count(DataType, "TypeId in (" + biz.AllTypeIDS + ")");
        }
        this.contentCount.Text = total.ToString();
        if (haveView)
        {
            // For NaviId 12 this gives LeftHyLink('Managers/ContentManager.aspx',<model
            // number>,12,'/Admin/Left.aspx','',<data type number>).
            this.lookUp.HRef = "javascript:LeftHyLink('Managers/ContentManager.aspx'," + ((int)iModel) + "," + NaviId + ",'/Admin/Left.aspx','',"+((int)DataType)+")";
        }
        else {
            this.lookUp.HRef = "javascript:alert('您没有权限访问该栏目')";
        }
        // The button text is 发布 followed by the entry's data-type name.
        publish.InnerText = "发布" + biz.DataType;

    }

    #endregion
    /// <summary>
    /// Writes the file name into imageFile and also returns it; ids 2 and 7 share navi_news.jpg,
    /// and any other id leaves imageFile as passed in.
    /// </summary>
    private string GetNaviImage(int dataTypeId, ref string imageFile)
    {
        #region 导航图片显示
        switch (dataTypeId)
        {
            case 1://PRODUCT               
                imageFile = "navi_product.jpg";
                break;
            case 2://NEWS
                imageFile = "navi_news.jpg";
                break;
            case 3://FILE
                imageFile = "navi_file.jpg";
                break;
            case 4://ADVISORY
                imageFile = "navi_advisory.jpg";
                break;
            case 5://VIDEO
                imageFile = "navi_video.jpg";
                break;
            case 6://LINK
                imageFile = "navi_link.jpg";
                break;
            case 7://民意征集
                imageFile = "navi_news.jpg";
                break;
            case 8://在线招聘
                imageFile = "navi_job.jpg";
                break;
            case 9://在线注册
                imageFile = "navi_user.jpg";
                break;
            case 10://购物车下单
                imageFile = "navi_order.jpg";
                break;
            case 11://在线问卷
                imageFile = "navi_questionnaire.jpg";
                break;
        }
        #endregion
        return imageFile;
    }
}
