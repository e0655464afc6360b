/*
 * Shared static helpers for the admin data pages. They build empty-list markup, pick an edit page
 * from a navigation's data type and mode, and redirect to the error page. They also read site
 * options from the options table, scan image folders into a cached list of image rows, and work
 * out upload size limits. Several helpers combine site-wide cloud service switches with the
 * current admin's rights and each content type's own settings. GetPageElements relies on the
 * recursive GetFolderImg for its scan. State kept between calls lives in static fields (the loaded
 * upload limit, the platform domain, the site root) and in CacheData entries for image lists.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using SolteVex.Site.Cache;
using System.IO;
using System.Web.UI;
using SolteVex.Web.UI.WebControls;
using System.Drawing;
using SolteVex.Site.Service.Base;
using Shove;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.MessageClient;
using IService = SolteVex.Site.Service.Base.IService;

namespace SolteVex.Ajax.Admin
{
    public class DataListFunction
    {
        /// <summary>
        /// PC前台Logo地址
        /// </summary>
        public const string SitePCLogoPath = "/Images/Logo.png";
        /// <summary>
        /// 手机站点Logo地址
        /// </summary>
        public const string SiteMobileLogoPath = "/Images/m_Logo.png";
        /// <summary>
        /// 微信站点Logo地址
        /// </summary>
        public const string SiteWeChatLogoPath = "/Images/w_logo.png";
        /// <summary>
        /// App站点Logo地址
        /// </summary>
        public const string SiteAppLogoPath = "/Images/a_logo.png";

        public DataListFunction()
        {
            
        }
        /// <summary>
        /// 构造一个空数据表格和其它模型
        /// </summary>
        /// <param name="tableName">数据表名</param>
        /// <param name="msg">错误信息</param>
        /// <param name="isWaring">是否警告文本</param>
        public static string BuildEmptyDataList(string tableName, string msg, bool isWaring)
        {
            string fontStyle = isWaring ? "color:red" : string.Empty;
            if (string.IsNullOrEmpty(tableName))
            {
                tableName = "";
            }
            // The table name is encrypted with SitePublicFunction.m_Key into the BindSource
            // attribute, and the message sits in a centred paragraph under the empty table; a null
            // name was first turned into an empty string so the encryption always receives a
            // string.
            string html = "<table id=\"gridList\" BindSource=" + Security.EncryptSES(tableName, SitePublicFunction.m_Key) + " class=\"dataList\"> </table>"
                  + " <p style=\"text-align:center;" + fontStyle + "\">" + msg + "</p>";
            return html;
        }

        /// <summary>
        /// 根据导航数据类型路由到指定数据编辑页
        /// </summary>
        /// <param name="nId"></param>
        public static string SwichPage(long nId, SitePublicEnum.Model option)
        {
            string page = "";
            // The page depends on the navigation's DataTypeId and the mode: type 7 with Modify
            // gives Edit/ContentOrder.aspx and with Add gives Edit/ContentEdit.aspx. A type with
            // no case (such as 5 or 10), or a mode its case does not handle, returns an empty
            // string.
            Navigate nav = Navigate.Create(nId);
            int type = nav.DataTypeId;
            switch (type)
            {
                case 1:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    //产品订单列表
                    else if (option == SitePublicEnum.Model.ProductOrders)
                    {
                        page = "ProductCommandList.aspx";
                    }
                    break;
                case 2:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    //新闻评论管理
                    else if (option == SitePublicEnum.Model.ProductOrders)
                    {
                        page = "NewsCommandList.aspx";
                    }
                    break;
                case 3:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                case 4:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                case 6:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                case 7:
                    if (option == SitePublicEnum.Model.Modify)
                    {
                        page = "Edit/ContentOrder.aspx";
                    }
                    else if (option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                case 8:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                case 9:
                    if (option == SitePublicEnum.Model.Modify)
                    {
                        page = "Edit/ContentResume.aspx";
                    }
                    else if (option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                //单品内容编辑
                case 11:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        page = "Edit/ContentEdit.aspx";
                    }
                    break;
                default:
                    break;
                // Case 12 returns straight away; placing it after default does not change how C#
                // matches cases.
                case 12:
                    if (option == SitePublicEnum.Model.Modify || option == SitePublicEnum.Model.Add)
                    {
                        return "Edit/VirtualAddConent.aspx";
                    }
                    break;
            }
            return page;
        }

        /// <summary>
        /// 跳到错误页
        /// </summary>
        public static void GoError(int ErrorNumber, string Tip, string ClassName)
        {
            // Redirect with false does not end the response with a thread abort; CompleteRequest
            // then makes ASP.NET skip the rest of the pipeline, but the caller's code after this
            // call still runs. Tip and ClassName are URL-encoded into the query string.
            HttpContext.Current.Response.Redirect("/Admin/Error.aspx?ErrorNumber=" + ErrorNumber.ToString() + "&Tip=" + HttpUtility.UrlEncode(Tip) + "&ClassName=" + HttpUtility.UrlEncode(ClassName), false);
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

        public static bool IsAutoCreateHtml()
        {
            try
            {
                bool flag = false;
                Factory factory = new FactoryManager().factory;
                // Reads the option from the row with id 1; the connection is closed before the
                // value is examined.
                object oValue = factory.ExecuteScalar("select IsAutoCreateHtml from t_options where id = 1");
                factory.Close();

                if (oValue != null)
                {
                    // Either the text "1" or a value that _Convert.StrToBool reads as true turns
                    // the option on; a null result and any exception both give false.
                    if (oValue.ToString().Trim() == "1" || _Convert.StrToBool(oValue.ToString(), false))
                    {
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            catch 
            {
                return false;
            }
        }
        
        /// <summary>
        /// 获取文件夹下所有图片数据
        /// </summary>
        /// <param name="fileList"></param>
        /// <param name="root"></param>
        /// <param name="dataTyp"></param>
        /// <param name="fileType"></param>
        public static void GetFolderImg(ref List<System.IO.FileInfo> fileList, string root, int dataTyp, int fileType)
        {
            // Both lists start and end with a comma so the check for ",.ext," matches whole
            // extensions only, e.g. ".jp" cannot match ".jpg". fileType 1 keeps images only; any
            // other value also lets the video types through.
            string suffixTypes = ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.flv,.wmv,.avi,.mp4,.mpeg,.ico,";
            if (fileType == 1)
            {
                suffixTypes = ",.jpg,.bmp,.gif,.jpeg,.tif,.png,.ico,";
            }

            // A missing folder adds nothing and is not treated as an error, so the list is
            // returned unchanged.
            if (!Directory.Exists(root))
            {
                return;
            }
            DirectoryInfo dirInfo = new DirectoryInfo(root);
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                //pc
                if (dataTyp == 1 && file.FullName.Contains("APP"))
                {
                    continue;
                }
                // The extension is lowered first, so ".PNG" is accepted.
                if (suffixTypes.Contains("," + file.Extension.ToLower() + ","))
                {
                    fileList.Add(file);
                }
            }
            // Subfolders are searched after the folder's own files, depth first, and every match
            // goes into the same list passed by ref.
            DirectoryInfo[] dirInfoes = dirInfo.GetDirectories();
            foreach (DirectoryInfo dir in dirInfoes)
            {
                GetFolderImg(ref fileList, dir.FullName, dataTyp, fileType);
            }
        }

        /// <summary>
        /// 获取PC、手机端图片
        /// </summary>
        /// <param name="dataType">
        /// PC:1
        /// 手机端:2
        /// APP:4
        /// </param>
        /// <returns></returns>
        public static List<SolteVex.Site.Service.Base.IService> GetPageElements(int dataType, string condition)
        {
            List<SolteVex.Site.Service.Base.IService> results = null;
            // The cache key is the MD5 of the type and the filter text, so each dataType and
            // condition pair has its own entry; a hit skips the disk scan, so added or deleted
            // files show only after the entry expires.
            string pageSource = Shove._Security.Encrypt.MD5("PageImages." + dataType + condition);
            results = CacheData.Get<List<SolteVex.Site.Service.Base.IService>>(pageSource);
            if (results != null)
            {
                return results;
            }
            List<System.IO.FileInfo> fileList = new List<System.IO.FileInfo>();
            string mPath = string.Empty;
            int ttl = 0;
            // Types 1, 2 and 4 map to /Images, /m/Images and /Images/APP; any other value leaves
            // the path empty, Directory.Exists fails and the result is an empty list.
            if (dataType == 1)
            {
                mPath = HttpContext.Current.Server.MapPath("/Images");
            }
            else if (dataType == 2)
            {
                mPath = HttpContext.Current.Server.MapPath("/m/Images");
            }
            else if (dataType == 4)
            {
                mPath = HttpContext.Current.Server.MapPath("/Images/APP");
            }
            // fileType 2 includes videos as well as images.
            GetFolderImg(ref fileList, mPath, dataType, 2);
            DataTable dtImg = new DataTable("dtImgList");
            dtImg.Columns.Add("Id", Type.GetType("System.Int32"));
            dtImg.Columns.Add("view", Type.GetType("System.String"));
            dtImg.Columns.Add("fileName", Type.GetType("System.String"));
            dtImg.Columns.Add("filesize", Type.GetType("System.String"));
            dtImg.Columns.Add("fileLength", Type.GetType("System.String"));
            dtImg.Columns.Add("filePath", Type.GetType("System.String"));
            DataRow dr;
            string host = string.Empty;
            int w, h;
            bool hasProblem;
            string webPath;
            foreach (System.IO.FileInfo fi in fileList)
            {
                w = 0;
                h = 0;
                hasProblem = false;
                try
                {
                    // Loading each file as an image gives its width and height; a file that cannot
                    // be read this way sets hasProblem instead of stopping the loop.
                    using (Image img = Image.FromFile(fi.FullName))
                    {
                        w = img.Width;
                        h = img.Height;
                        img.Dispose();
                    }
                }
                catch
                {
                    hasProblem = true;
                }
                // Turns the physical path into a web path by cutting off the site root and
                // prefixing ApplicationPath: with root D:\site\, file D:\site\Images\a.png and
                // application path "/", the result is /Images\a.png.
                webPath = HttpContext.Current.Request.ApplicationPath + fi.FullName.Substring(fi.FullName.IndexOf(HttpContext.Current.Server.MapPath("~")) + HttpContext.Current.Server.MapPath("~").Length, fi.FullName.Length - HttpContext.Current.Server.MapPath("~").Length);
                string path = webPath.Replace("/", "\\");
                // Quotes are doubled because the filter is a DataTable expression; a row with the
                // same name, pixel size and path is not added twice.
                if (dtImg.Select("fileName='" + fi.Name.Replace("'", "''") + "' and filesize='" + string.Format("{0}*{1}", w, h) + "' and filePath='" + path.Replace("'", "''") + "'").Length > 0)
                {
                    continue;
                }
                string WH = "0*0";
                dr = dtImg.NewRow();
                string strImg = string.Empty;
                //判断是否为合法的上传图片文件,不是则显示为视频文件
                if (SitePublicFunction.LegalUploadFile(fi.Extension.ToLower(), ""))
                {
                    if (hasProblem)
                    {
                        strImg = "<span style='color:red;font-weight:600;'>无法预览,该图片有问题</span>";
                    }
                    else
                    {
                        // filesize keeps the original pixel size, recorded before the preview is
                        // scaled.
                        WH = string.Format("{0}*{1}", w, h);
                        // The larger side is scaled to 250 pixels with the ratio kept: 1000*500
                        // becomes 250*125 (b = 0.25) and 400*800 becomes 125*250 (b = 0.3125);
                        // images within 250*250 keep their size.
                        if (w > 250 || h > 250)
                        {
                            if (w > h)
                            {
                                double b = 250d / w;
                                h = (int)(b * h);
                                w = 250;
                            }
                            else
                            {
                                double b = 250d / h;
                                w = (int)(b * w);
                                h = 250;
                            }
                        }
                        // The tick count in the query string differs on every build, so the
                        // browser requests the current file; host is always empty here, so the src
                        // is just the web path.
                        strImg = string.Format("<img src='{0}?v={4}' width='{1}px' height='{2}px' alt='{3}'/>", host + webPath, w, h, fi.Name, DateTime.Now.Ticks);
                    }
                }
                else
                {
                    strImg = "<img src='/Admin/Images/VideoImage.png'/>";
                }
                dr["Id"] = ++ttl;
                dr["view"] = strImg;
                dr["fileName"] = fi.Name;
                dr["filesize"] = WH;
                // Size in KB to two decimals, e.g. 1536 bytes gives 1.5KB.
                dr["fileLength"] = Math.Round((decimal)(fi.Length / 1024d), 2).ToString() + "KB";
                dr["filePath"] = webPath.Replace("/", "\\");
                dtImg.Rows.Add(dr);
            }
            dtImg.AcceptChanges();
            // The sort takes effect when DefaultView.ToTable builds the result below, after any
            // filtering.
            dtImg.DefaultView.Sort = "fileName";
            if (!string.IsNullOrEmpty(condition))
            {
                DataTable dt = dtImg.Copy();
                if (!condition.Contains("fileName like"))
                {
                    // Filters written against list column names are rewritten to this table's
                    // columns: [Name], [M_Name] and [App_Name] become fileName and [Path] becomes
                    // filePath. A condition that already names fileName is used unchanged.
                    condition = condition.Replace("[Name] like", "fileName like").Replace("[M_Name] like", "fileName like").Replace("[App_Name] like", "fileName like").Replace("[Path] like", "filePath like");
                }
                // The filter runs on a copy and the matching rows are imported back, so dtImg ends
                // up holding only those rows.
                DataRow[] drs = dt.Select(condition);
                dtImg.Rows.Clear();
                foreach (DataRow drt in drs)
                {
                    dtImg.ImportRow(drt);
                }
            }
            System.GC.Collect();
            results = SitePublicFunction.TableToBaseIServiceList(dtImg.DefaultView.ToTable());
            if (dtImg != null)
            {
                dtImg.Rows.Clear();
                dtImg.Dispose();
            }
            // The list is stored under the key with a lifetime of 120 in CacheData's units, and
            // the same list object is handed to later callers until then.
            CacheData.Set(pageSource, results, 120);
            return results;
        }
        
        /// <summary>
        /// 获取指定文件类型可上传的最大文件大小(公共读取方法)
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public static long GetUploadFileSize(string fileExtension)
        {
            string imgSuffixNames = ",gif,jpg,jpeg,png,bmp,ico,tif,";
            //图片
            if (imgSuffixNames.Contains("," + fileExtension.TrimStart(new char[] { '.' }) + ","))
            {
                return 524288L;
            }
            else
            {
                return MaxUploadFileSize;
            }
        }
        //最大上传文件大小
        private static long _MaxUploadFileSize = -1;
        /// <summary>
        /// 获取可上传文件最大文件大小
        /// </summary>
        public static long MaxUploadFileSize
        {
            get
            {
                if (_MaxUploadFileSize >= 0)
                {

                    return _MaxUploadFileSize;
                }
                BackLogic backLogic = new BackLogic();
                string languageCondition = string.Empty;
                DataTable dtProduct = backLogic.GetTableByNameWithCondition("T_Options", string.Empty, out languageCondition);
                // With no options row the default is returned without being stored, so the next
                // read queries again.
                if (dtProduct == null || dtProduct.Rows.Count == 0)
                {
                    return BusinessHelper.MAXUPLOADFILESIZE;
                }
                string strSize = dtProduct.Rows[0]["MaxUploadFileSize"].ToString();

                _MaxUploadFileSize = BusinessHelper.MAXUPLOADFILESIZE;
                try
                {
                    // The stored option is decrypted with SitePublicFunction.PublicKey and read as
                    // KB: a stored 2048 gives 2097152 bytes; a failed decrypt or parse keeps the
                    // default set just above.
                    _MaxUploadFileSize = _Convert.StrToLong(string.IsNullOrEmpty(strSize) ? string.Empty : Shove._Security.Encrypt.DecryptSES(strSize, SitePublicFunction.PublicKey), 0) * 1024;
                }
                catch
                {
                }
                // The result is never below BusinessHelper.MAXUPLOADFILESIZE, so an option smaller
                // than that default has no effect.
                if (_MaxUploadFileSize < BusinessHelper.MAXUPLOADFILESIZE)
                {
                    _MaxUploadFileSize = BusinessHelper.MAXUPLOADFILESIZE;
                }
                return _MaxUploadFileSize;
            }
        }

        /// <summary>
        /// 设置可上传文件最大文件大小
        /// </summary>
        public static void SetMaxUploadFileSize()
        {
            // A missing or unparsable config value reads as -1, and then nothing is written.
            long maxSize = _Convert.StrToLong(SitePublicFunction.GetConfigKeyValue("MaxUploadFileSize"), -1);
            if (maxSize < 0)
            {
                return;
            }
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                // Copies the config value into the MaxUploadFileSize option; the limit already
                // cached by MaxUploadFileSize is not reset here.
                dbFactory.Factory.Update("T_Options", new Factory.FieldCollect("MaxUploadFileSize"), new Factory.FieldValueCollect(maxSize.ToString()), string.Empty);
            }
            catch (Exception e)
            {
                // The factory is closed on both paths, with true on the failure path, and the
                // error is logged instead of thrown.
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            dbFactory.CloseFactory(false);
        }

        /// <summary>
        /// 该功能根据栏目类型判断是否开启权限相关功能
        /// 栏目是否启用相关服务(评论，产品或商品，下载，视频) 

        /// </summary>
        /// <param name="naviType"></param>
        /// <returns></returns>
        public static bool IsOpenedServiceForNavi(SitePublicEnum.NavigateDataType naviType)
        {
            // An open content-check service makes every navigation type count as having services.
            if (CloudService.IsOpenContentCheck)
            {
                return true;
            }
            if (naviType == SitePublicEnum.NavigateDataType.News)
            //新闻
            {
                if (Site.Business.SitePublicValue.Service.IsOpenComments)
                {
                    return true;
                }
            }
            else if (naviType == SitePublicEnum.NavigateDataType.Products)
            {
                if (Site.Business.SitePublicValue.Service.IsOpenComments ||
                    Site.Business.SitePublicValue.Service.IsOpenOrders || CloudService.IsOpenPWSView || CloudService.IsOpenProductDiscount)
                {
                    return true;
                }
            }
            else if (naviType == SitePublicEnum.NavigateDataType.IMagePlayer || naviType == SitePublicEnum.NavigateDataType.ListofInformation || naviType == SitePublicEnum.NavigateDataType.FlashPlayer || naviType == SitePublicEnum.NavigateDataType.VideoPlayer)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 加载栏目类型相关服务权限数据(access_back)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="naviId"></param>
        public static void SetContentServiceOption(List<IService> source, long nId)
        {
            // Nothing is done for an empty list or rows without a TypeId property; every row must
            // be an IDataContent, as each one is cast below.
            if (source == null || source.Count == 0 || !source[0].ExistProperty("TypeId"))
            {
                return;
            }
            Navigate nav = Navigate.Create(nId);
            // All type records of this navigation are loaded once and matched to rows by ID; a row
            // whose TypeId matches none is left unchanged.
            List<IDataType> types = nav.TypeCollection.ChildrensByObject("NavigateId=" + nId.ToString(), string.Empty, 0, 0);
            // The ContentCheck right is looked up once for the current admin, not once per row.
            bool hasPower = Site.Business.Navigate.AdminRule.AdminUser.Current().HasSystemRule((long)AdminStruct.EnumSystemRule.ContentCheck);
            IDataContent content;
            foreach (IService Row in source)
            {
                content = (IDataContent)Row;
                foreach (IDataType type in types)
                {
                    if (type.ID == content.TypeId)
                    {
                        #region 是否开启了栏目相关服务
                        if (Site.Business.SitePublicValue.Service.IsOpenContentCheck)
                        {
                            // Audit flags are copied only when the admin holds ContentCheck and
                            // the row has both audit properties.
                            if (hasPower && Row.ExistProperty("isOpenChecked") && Row.ExistProperty("AuditBrowsePage"))
                            {
                                Row.SetProperty("__EnabledAllowAudit", type.GetPropertyToBool("isOpenChecked"));
                                Row.SetProperty("__AuditBrowsePage", type.GetPropertyToBool("AuditBrowsePage"));
                            }
                        }
                        if (Site.Business.SitePublicValue.Service.IsOpenComments)
                        {
                            if (Row.ExistProperty("isAllowComments"))
                            {
                                Row.SetProperty("__EnabledAllowComments", type.GetPropertyToBool("isAllowComments"));
                            }
                        }
                        if (Site.Business.SitePublicValue.Service.IsOpenPWSView)
                        {
                            if (Row.ExistProperty("isEncryption"))
                            {
                                Row.SetProperty("__EnabledEncryption", type.GetPropertyToBool("isEncryption"));
                            }
                        }
                        // The discount flag is copied only for navigations of data type 1.
                        if (nav.DataTypeId == 1 && Site.Business.SitePublicValue.Service.IsOpenProductDiscount && Row.ExistProperty("isOpenDiscount"))
                        {
                            Row.SetProperty("__EnabledDiscount", type.GetPropertyToBool("isOpenDiscount"));
                        }
                        if (Site.Business.SitePublicValue.Service.IsOpenAdvisory)
                        {
                            if (Row.ExistProperty("IsAllowAdvisory"))
                            {
                                Row.SetProperty("__EnabledAllowAdvisory", type.GetPropertyToBool("IsAllowAdvisory"));
                            }
                        }
                        #endregion
                        // The first type with a matching ID ends the search for this row.
                        break;
                    }
                }
            }
        }

        #region==================================云服务列表NEW===================================

        /// <summary>
        /// 云服务列表权限
        /// </summary>
        public static SitePublicStruct.CloudControlService OpenServiceWithPower
        {
            get
            {
                // A new object is built on every read, so each read checks the current admin's
                // rights again.
                SitePublicStruct.CloudControlService cloudService = new SitePublicStruct.CloudControlService();
                Site.Business.Navigate.AdminRule.AdminUser adminUser = Site.Business.Navigate.AdminRule.AdminUser.Current();
                // Each flag is true only when the service is open site-wide and the current admin
                // holds the matching system rule.
                cloudService.IsOpenContentCheck = Site.Business.SitePublicValue.Service.IsOpenContentCheck ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.ContentCheck) : false;
                cloudService.IsOpenMember = Site.Business.SitePublicValue.Service.IsOpenMember ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.MemberManage) : false;
                cloudService.IsOpenShoppingCar = Site.Business.SitePublicValue.Service.IsOpenShoppingCar ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.ShoppingCarCheck) : false;
                cloudService.IsOpenInnerLetter = Site.Business.SitePublicValue.Service.IsOpenInnerLetter ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.MessageManage) : false;
                cloudService.IsOpenIntegralSet = Site.Business.SitePublicValue.Service.IsOpenIntegralSet ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.IntegralSet) : false;
                cloudService.IsOpenCps = Site.Business.SitePublicValue.Service.IsOpenCps ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.CpsOrderCheck) : false;
                cloudService.IsOpenFinaceReport = Site.Business.SitePublicValue.Service.IsOpenFinaceReport ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.CapitalStatistics) : false;
                cloudService.IsOpenFinanceMgr = Site.Business.SitePublicValue.Service.IsOpenFinanceMgr ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.Finance) : false;
                // IsOpenMobile is a number: the site-wide value when the admin has MobileManage,
                // otherwise 0; IsOpenDepartment is copied without any rights check.
                cloudService.IsOpenMobile = adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.MobileManage) ? SitePublicValue.Service.IsOpenMobile : 0;
                cloudService.IsOpenDepartment = Site.Business.SitePublicValue.Service.IsOpenDepartment ;
                cloudService.IsOpenGiftCoupon=Site.Business.SitePublicValue.Service.IsOpenGiftCoupon? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.GiftCoupon):false;
                cloudService.IsOpenCashCoupon = Site.Business.SitePublicValue.Service.IsOpenCashCoupon ? adminUser.HasSystemRule((long)AdminStruct.EnumSystemRule.CashCoupon) :false;
                return cloudService;
            }
        }

        /// <summary>
        /// 是否开启了电商服务
        /// </summary>
        public static bool IsOpenEBuyOneService
        {
            get
            {
                // True when any of the eight commerce services is open site-wide; admin rights
                // play no part here.
                if (Site.Business.SitePublicValue.Service.IsOpenCps ||
                    Site.Business.SitePublicValue.Service.IsOpenFinaceReport ||
                    Site.Business.SitePublicValue.Service.IsOpenFinanceMgr ||
                    Site.Business.SitePublicValue.Service.IsOpenInnerLetter ||
                    Site.Business.SitePublicValue.Service.IsOpenIntegralSet ||
                    Site.Business.SitePublicValue.Service.IsOpenShoppingCar||
                    Site.Business.SitePublicValue.Service.IsOpenCashCoupon||
                    Site.Business.SitePublicValue.Service.IsOpenGiftCoupon
                    )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 获取开启的云服务类型
        /// </summary>
        public static SitePublicStruct.CloudControlService CloudService
        {
            get
            {
                return Site.Business.SitePublicValue.Service;
            }
        }
        /// <summary>
        /// 获取指定栏目类型 开启的栏目类型服务(用于栏目服务设置)
        /// </summary>
        /// <param name="nId"></param>
        /// <param name="typeId"></param>
        public static SitePublicStruct.CloudControlService GetTypeOpenService(int nId, int typeId)
        {
            // Every flag starts off; a type ID that does not resolve (ID below 1) returns this
            // all-off result.
            SitePublicStruct.CloudControlService cloudService = new SitePublicStruct.CloudControlService();
            cloudService.IsOpenComments = false;
            cloudService.IsOpenContentCheck = false;
            cloudService.IsOpenMember = false;
            cloudService.IsOpenMobile = 0;
            cloudService.IsOpenOrders = false;
            cloudService.IsOpenPWSView = false;
            cloudService.IsOpenProductDiscount = false;
            cloudService.IsOpenAdvisory = false;
            Navigate nav = Navigate.Create(nId);
            IDataType type = nav.CreateType(typeId);
            if (type.ID < 1)
            {
                return cloudService;
            }
            bool hasPower = Site.Business.Navigate.AdminRule.AdminUser.Current().HasSystemRule((long)AdminStruct.EnumSystemRule.ContentCheck);
            // Comments and advisory apply only to data types 1 and 2, and each needs both the
            // site-wide switch and the type's own setting.
            if (nav.DataTypeId == 1 || nav.DataTypeId == 2)
            {
                cloudService.IsOpenComments = Site.Business.SitePublicValue.Service.IsOpenComments && type.GetPropertyToBool("IsAllowComments");
                cloudService.IsOpenAdvisory = Site.Business.SitePublicValue.Service.IsOpenAdvisory && type.GetPropertyToBool("IsAllowAdvisory");
            }
            // Content check also needs the current admin's ContentCheck right.
            cloudService.IsOpenContentCheck = Site.Business.SitePublicValue.Service.IsOpenContentCheck && hasPower != false && type.GetPropertyToBool("IsOpenChecked");
            // Password view and discount apply to data type 1 only.
            if (nav.DataTypeId == 1)
            {
                cloudService.IsOpenPWSView = Site.Business.SitePublicValue.Service.IsOpenPWSView ? type.GetPropertyToBool("IsEncryption") : false;
                cloudService.IsOpenProductDiscount = Site.Business.SitePublicValue.Service.IsOpenProductDiscount ? type.GetPropertyToBool("IsOpenDiscount") : false;
            }
            return cloudService;
        }
        #endregion

        /// <summary>
        /// 云平台站点域名
        /// </summary>
        private static string eplusDomainName = string.Empty;
        public static string EPlusDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(eplusDomainName))
                {
                    try
                    {
                        // A missing key makes ToString throw on null; the catch then uses a fixed
                        // fallback domain and logs the error. Any non-empty value is kept for
                        // later reads, while an empty setting is read again each time.
                        eplusDomainName = System.Configuration.ConfigurationManager.AppSettings["EPlusDomainName"].ToString();
                    }
                    catch (Exception er)
                    {
                        eplusDomainName = "site.cloudsite.example";
                        SitePublicFunction.RecordMsg("获取云平台网站域名信息出错:" + er);
                    }
                }
                return eplusDomainName;
            }
        }

        /// <summary>
        /// 用于存放正式数据安装时检测到已经编辑过的文件
        /// </summary>
        public static string SiteEditedBackUpRoot()
        {
            return Path.Combine(SiteRoot, "EditedBackup");
        }
        /// <summary>
        /// 用于存放正式数据安装时检测到已经编辑过的文件的备份文件
        /// </summary>
        public static string SiteEditedFileBackUpRoot()
        {
            return Path.Combine(SiteRoot, "EditedFilesBackup");
        }

        
        /// <summary>
        /// Set during type initialisation from HttpContext.Current, so a request must be in
        /// progress at that point; both backup folder paths are built from it.
        /// </summary>
        public static string SiteRoot = HttpContext.Current.Server.MapPath("~/");

    }

}
