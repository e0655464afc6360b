/*
 * Serves two admin data-list AJAX requests and writes plain text or HTML fragments straight into
 * the HTTP response of the wrapped request context. GetSubTypeData reads the parent row and module
 * from the query, finds how deep that parent sits, builds the tree-line images for that depth, and
 * then renders one table row per visible child through TypeLine. ListUpdateShow toggles or sets
 * one field on a column, category or content row and persists it. After saving, it may queue an
 * app push record, schedule a WeChat menu refresh and refresh page caches. Callers get an instance
 * from Create and then call one of the two public methods, which share only the stored context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using DataHelper;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

namespace SolteVex.Ajax.Admin
{
    public class DataListCommon
    {
        /// <summary>
        /// The request and response every method reads from and writes to, fixed at construction.
        /// </summary>
        private HttpContext _context;

        protected DataListCommon()
        { }

        /// <summary>
        /// Factory that binds a new instance to one request context; this and the private
        /// constructor are the only paths that set _context.
        /// </summary>
        public static DataListCommon Create(HttpContext context)
        {
            DataListCommon ctx = new DataListCommon(context);

            return ctx;
        }

        private DataListCommon(HttpContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Answers "Option", "DataType", "NavigateId", "ParentTypeId", "ParentsIsEnd" and "Index"
        /// request values with the HTML rows for the children of ParentTypeId, or with an empty
        /// body for unsupported modules or missing parents.
        /// </summary>
        public void GetSubTypeData()
        {
            //获取请求字段
            SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(_context.Request["Option"], -1);
            // Numeric request values that are missing or unparsable become -1, which matches no
            // module in the branches below and so ends in an empty response.
            SitePublicEnum.DeviceDataType isDataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(_context.Request["DataType"], -1);
            long NavigateId = _Convert.StrToLong(_context.Request["NavigateId"], -1);
            long ParentTypeId = _Convert.StrToLong(_context.Request["ParentTypeId"], -1);
            string ParentsIsEnd = _context.Request["ParentsIsEnd"];
            string index = _context.Request["Index"];

            // Column whose cell gets the tree-line images and the label span; TypeLine compares it
            // with each field's PCFieldsName.
            string levelInField = "Name";

            Navigate navigate = Navigate.Create(NavigateId);
            // Maps the device type to the per-device visibility flag used to filter WebSite
            // children: 1 gives IsPc, 2 IsMobile, 3 IsWeixin, 4 IsApp, and 0 gives an empty name.
            string showFiledName = new string[] { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" }[(int)isDataType];

            //获取父级栏目
            string[] arr = null;
            // Each branch below fills arr with the ancestor ids of the parent row, and only their
            // count is used later for indentation.
            if (option == SitePublicEnum.Model.Information || option == SitePublicEnum.Model.Translation || option == SitePublicEnum.Model.JoinSite)
            {
                // A navigate with no type table cannot build category rows, so the response is
                // empty.
                if (string.IsNullOrEmpty(navigate.TypeTable))
                {
                    _context.Response.Write(string.Empty);
                    return;
                }

                IDataType parentType = navigate.CreateType(ParentTypeId);
                if (parentType.ID < 1)
                {
                    _context.Response.Write(string.Empty);
                    return;
                }
                // ParentIDList is a comma-separated ancestor list, and empty entries are dropped
                // so a leading or trailing comma adds no level.
                arr = parentType.ParentIDList.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else if (option == SitePublicEnum.Model.usergroups)
            {
                UserGroup group = UserGroup.Create(ParentTypeId);
                int index1 = 0;
                StringBuilder segs = new StringBuilder();
                // The post-increment limits the walk to five ancestors, so arr never has more than
                // five entries in this branch. For a group whose parent is 7 and grandparent 3 at
                // the root, segs becomes ",7,3" and arr becomes ["7","3"].
                while (group.ParentId > 0 && index1++ < 5)
                {
                    segs.Append(",").Append(group.ParentId);
                    group = group.Parent;
                }

                arr = segs.ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else if (option == SitePublicEnum.Model.WebSite)
            {
                Navigate parentType = Navigate.Create(ParentTypeId);
                int index1 = 0;
                StringBuilder segs = new StringBuilder();
                // Beyond the five-step limit, the climb also stops at the first ancestor whose
                // DataTypeId differs from the requested device type.
                while (parentType.ParentId > 0 && parentType.DataTypeId == (int)isDataType && index1++ < 5)
                {
                    segs.Append(",").Append(parentType.ParentId);
                    parentType = parentType.Parent;
                }

                arr = segs.ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else if (option == SitePublicEnum.Model.ProductProperty)
            {
                ProductPropertyKey productPropertyKey = ProductPropertyKey.Create(ParentTypeId);
                int index1 = 0;
                StringBuilder segs = new StringBuilder();
                while (productPropertyKey.ParentId > 0 && index1++ < 5)
                {
                    segs.Append(",").Append(productPropertyKey.ParentId);
                    productPropertyKey = productPropertyKey.Parent;
                }

                arr = segs.ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else 
            {
                _context.Response.Write(string.Empty);
                return;
            }

            // One flag per level, outermost first: entry 0 is for the top level and entry j+1 for
            // ancestor j, so the request must send at least arr.Length+1 comma-separated values.
            string[] arrItemEnd = ParentsIsEnd.Split(new char[] { ',' });

            //自动生命部分层级图片
            string levelImgs = "<img class=\"LevelImage\" src=\"/Admin/Images/line_v.gif\">";
            // A "1" flag means that level's branch has ended, so a blank spacer replaces the
            // vertical line. For example, with arr of length 2 and ParentsIsEnd "1,0,1", the
            // images are space, line, space, and then the trailing expander.
            if (arrItemEnd[0] == "1")
            {
                levelImgs = "<img class=\"LevelImage\" src=\"/Admin/Images/line_space.gif\">";
            }
            for (int j = 0; j < arr.Length; j++)
            {
                if (arrItemEnd[j + 1] == "1")
                {
                    levelImgs += "<img class=\"LevelImage\" src=\"/Admin/Images/line_space.gif\">";
                }
                else
                {
                    levelImgs += "<img class=\"LevelImage\" src=\"/Admin/Images/line_v.gif\">";
                }
            }
            // The last image carries the client handler DataList.ExpendeSub, so clicking it
            // expands the next level of a rendered row.
            levelImgs += "<img class=\"LevelImage\" bindevent='DataList.ExpendeSub(this)' src=\"/Admin/Images/line_space.gif\">";

            #region 创建内存数据视图

            StringBuilder sb = new StringBuilder();
            // Running row number that TypeLine shows after the parent's "Index" prefix, for
            // example "2.1", "2.2".
            int order = 1;
 
            Field[] fieldInfos = null;
            List<IDataType> datalist = null;
            var loginUser = AdminUser.Current();
            // Only the Information and Translation branches leave datalist set and fall through to
            // the shared loop; every other branch writes its own rows and returns.
            if (option == SitePublicEnum.Model.Information)
            {
                fieldInfos = FieldFactory.Create(option, NavigateId).GetColumns(1);
                // Keeps only child categories the current admin has navigate rights on;
                // Translation children below are not filtered.
                datalist = navigate.CreateType(ParentTypeId).Childrens.FindAll(item => { return loginUser.HasNavigateRule(item.NavigateId, item.ID); });
     
            }
            else if (option == SitePublicEnum.Model.Translation)
            {
                fieldInfos = new Field[2];
                fieldInfos[0].DataType = "INTEGER";
                fieldInfos[0].PCFieldsName = "Id";
                fieldInfos[0].FiledsText = "编号";
                fieldInfos[0].IsShow = true;
                fieldInfos[1].DataType = "NVARCHAR";
                fieldInfos[1].PCFieldsName = "Name";
                fieldInfos[1].FiledsText = "名称";
                fieldInfos[1].IsShow = true;
                datalist = navigate.CreateType(ParentTypeId).Childrens;
            }
            else if (option == SitePublicEnum.Model.usergroups)
            {
                fieldInfos = FieldFactory.Create(option, NavigateId).GetColumns(1);
                foreach (var item in UserGroup.Create(ParentTypeId).Childrens)
                {
                    TypeLine(item, ref sb, fieldInfos, index, order++, levelInField, levelImgs, item.Childrens.Count, option);
                }

                _context.Response.Write(sb.ToString());
                return;
            }
            else if (option == SitePublicEnum.Model.WebSite)
            { 
                // Column definitions for WebSite and ProductProperty come from FieldCustomer for
                // the requested device, not from FieldFactory.
                fieldInfos = FieldCustomer.Create(SitePublicEnum.Model.WebSite, isDataType, NavigateId, "").Execute();
                foreach (var item in Navigate.Create(ParentTypeId).Childrens)
                {
                    // A child column is listed only when its flag for the requested device is true
                    // and the admin may access it.
                    if (item.GetPropertyToBool(showFiledName) && loginUser.HasNavigateRule(item.ID))
                    {
                        TypeLine(item, ref sb, fieldInfos, index, order++, levelInField, levelImgs, item.Childrens.Count, option);
                    }
                }
 
                _context.Response.Write(sb.ToString());
                return;
            }
            else if (option == SitePublicEnum.Model.ProductProperty)
            {
                fieldInfos = FieldCustomer.Create(SitePublicEnum.Model.ProductProperty, isDataType, NavigateId, "").Execute();
                foreach (var item in ProductPropertyKey.Create(ParentTypeId).Childrens)
                {
 
                    TypeLine(item, ref sb, fieldInfos, index, order++, levelInField, levelImgs, item.Childrens.Count, option);
                }
                _context.Response.Write(sb.ToString());
                return;
            }
            else
            {
                _context.Response.Write(string.Empty);
                return;
            }
            // Reached only for Information and Translation, and renders the already filtered
            // datalist with the shared row counter.
            foreach (var item in datalist)
            {
                TypeLine(item, ref sb, fieldInfos, index, order++, levelInField, levelImgs, item.Childrens.Count, option);
            }
            #endregion

            _context.Response.Write(sb.ToString());
        }

        /// <summary>
        /// Appends one table row for item to sb: a checkbox cell, the numbering cell, one cell per
        /// shown field, and a final cell with the child count. The data-list client scripts use the
        /// BindId and ParentId attributes to identify the row.
        /// </summary>
        private void TypeLine(SolteVex.Site.Service.Base.IService item, ref StringBuilder sb, Field[] fields, string index, int order, string levelInField, string levelImgs, int subCount, SitePublicEnum.Model option)
        {
            string strSelect = string.Empty;
            // Information rows carry an IsMust attribute so the client can tell required
            // categories apart.
            if (option == SitePublicEnum.Model.Information)
            {
                strSelect = "IsMust='" + item.GetPropertyToString("IsMust") + "'";
            }
            sb.Append("<tr BindId=\"" + item.ID + "\" ParentId=\"" + item.GetPropertyToString("ParentId") + "\"  " + strSelect + ">");
            sb.Append("<td><span bindid=\"" + item.ID + "\">");
            sb.Append("<input type=\"checkbox\">");
            sb.Append("</span></td>");
            // Only the request-supplied index is HTML-encoded here; it is joined with the order
            // number by a dot.
            sb.Append("<td><div style=\"max-width:300px;\" class=\"dataList_Cells\">" + HttpUtility.HtmlEncode(index) + "." + order + "</div></td>");
            foreach (Field fieldInfo in fields)
            {
                // Fields without a FieldsName or marked hidden produce no cell, so the column
                // count depends on the field definitions.
                if (!string.IsNullOrEmpty(fieldInfo.FieldsName) && fieldInfo.IsShow)
                {
                    // The level column is matched by PCFieldsName but its value is read by
                    // FieldsName; it wraps the label after the tree images.
                    if (levelInField == fieldInfo.PCFieldsName)
                    {
                        sb.Append("<td><div style=\"min-width: 120px; height: 20px; overflow: hidden;\" isLevel=\"true\">"
                            + "<span isLevel=\"true\">" + levelImgs + "</span><span class=\"LevelLabel\">");
                        sb.Append(item.GetPropertyToString(fieldInfo.FieldsName));
                        sb.Append("</span></div></td>");
                    }
                    else if (fieldInfo.DataType != null && fieldInfo.DataType.ToLower() == "boolean")
                    {
                        sb.Append("<td><div class=\"dataList_Cells\" style=\"max-width:300px;\"><input type=\"checkbox\" class='isDisplay' bindevent=\"DataList.ListCheckUpdate(this,'" + fieldInfo.PCFieldsName + "')\" value=\"");
                        sb.Append(item.GetPropertyToString(fieldInfo.FieldsName));
                        sb.Append("\" ");
                        sb.Append((_Convert.StrToBool(item.GetPropertyToString(fieldInfo.FieldsName), false) ? "checked=\"checked\" " : ""));
                        sb.Append("bindid=\"");
                        sb.Append(item.ID);
                        sb.Append("\"></div></td>");
                    }
                    else if (fieldInfo.FieldsName.ToLower() == "order")
                    {
                        sb.Append("<td><div class=\"dataList_Cells\" style=\"max-width:300px;\"><input type=\"text\" value=\"");
                        sb.Append(item.GetPropertyToString(fieldInfo.FieldsName));
                        sb.Append("\" class=\"dataList_OrderShow\" onmousedown=\"DataList.ListOrderEdit(this)\" onkeyup=\"DataList.ListOrderCheck(this)\" onblur=\"DataList.ListOrderShow(this)\" title=\"");
                        sb.Append(item.GetPropertyToString(fieldInfo.FieldsName));
                        sb.Append("\" bindid=\"");
                        sb.Append(item.ID);
                        sb.Append("\" style=\"background-color:Transparent;\"></div></td>");
                    }
                    else
                    {
                        sb.Append("<td><div class=\"dataList_Cells\" style=\"max-width: 300px;\">");
                        sb.Append(item.GetPropertyToString(fieldInfo.FieldsName));
                        sb.Append("</div></td>");
                    }
                }
            }
            // Trailing cell showing subCount, the number of children passed in by the caller.
            sb.Append("<td><div class=\"dataList_Cells\" style=\"width: 60px;\">");
            sb.Append(subCount);
            sb.Append("</div></td>");

            sb.Append("</tr>");
        }

        /// <summary>
        /// Sets "Field" to "Value" on row "UpdateId" for the given module and device. It writes
        /// "true" on success, "false" for bad input, or "false," followed by a message when a check
        /// or save fails.
        /// </summary>
        public void ListUpdateShow()
        {
            SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(_context.Request["Option"], -1);
            //栏目列表(data)、类别管理(type)、内容管理(content)的选项即下面的 WebSite、Information、TypeContent
            if (option == SitePublicEnum.Model.data) option = SitePublicEnum.Model.WebSite;
            else if (option == SitePublicEnum.Model.type) option = SitePublicEnum.Model.Information;
            else if (option == SitePublicEnum.Model.content) option = SitePublicEnum.Model.TypeContent;
            // Any of module, row id, navigate id or device type missing becomes -1, and the check
            // below then answers "false" before anything is loaded.
            SitePublicEnum.DeviceDataType isDataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(_context.Request["DataType"], -1);
            long NavigateId = _Convert.StrToLong(_context.Request["NavigateId"], -1);
            int u_Id = _Convert.StrToInt(_context.Request["UpdateId"], -1);
            string field = _context.Request["Field"];
            string value = _context.Request["Value"];

            if ((int)option == -1 || u_Id == -1 || NavigateId == -1 || (int)isDataType == -1)
            {
                _context.Response.Write("false");
                return;
            } 
            // When the cloud content check is on, enabling a content row whose category requires
            // auditing is refused unless the row is audited. The row counts as not audited if its
            // device-specific isAudited is not true or its general isAudited is "0".
            if (DataListFunction.CloudService.IsOpenContentCheck && option == SitePublicEnum.Model.TypeContent)
            {
                //开启选项
                if (value == "1" || _Convert.StrToBool(value, false))
                {
                    Navigate navigate = Navigate.Create(NavigateId);
                    IDataContent content = navigate.CreateContent(u_Id);

                    //判断栏目是否需要审核
                    if (DataListFunction.GetTypeOpenService((int)NavigateId, _Convert.StrToInt(content.GetPropertyToString("TypeId"), -1)).IsOpenContentCheck)
                    {
                        //判断内容是否已审核
                        if (!_Convert.StrToBool(content.GetPropertyToString(isDataType, "isAudited"), false) || content.GetPropertyToString("isAudited") == "0")
                        {
                            _context.Response.Write("false,当前行内容未审核,不能开启显示");
                            return;
                        }
                    }
                }
            }
            try
            {
                // Non-numeric values become 0, so int_value 1 means "switch on" and 0 covers both
                // "switch off" and any text value.
                int int_value = _Convert.StrToInt(value, 0);
                string erMsg = string.Empty;
                Navigate navigate = null;
                // For WebSite the row being edited is itself a navigate, so it is loaded from u_Id
                // below instead of from NavigateId.
                if (option != SitePublicEnum.Model.WebSite) navigate = Navigate.Create(NavigateId);


                //展示栏目设置
                if (option == SitePublicEnum.Model.WebSite)
                {
                    navigate = Navigate.Create(u_Id);
                    // Field.ConvertData turns the raw string into the column's type, using the
                    // definition of the navigate's own table.
                    navigate.SetProperty(isDataType, field, Field.Create(navigate.GetPropertyToLong("TableID"), field).ConvertData(value));
                    // Switching on any field other than IsManage also switches IsManage on for
                    // that device.
                    if (field.ToLower() != "ismanage" && int_value == 1)
                    {
                        navigate.SetProperty(isDataType, "IsManage", true);
                    }
                    if (int_value == 1 && field.ToLower() == "isshow")
                    {
                        if (navigate.ID > 0 && !_Convert.StrToBool(navigate.GetPropertyToString(isDataType, "IsManage"), false))
                        {
                            _context.Response.Write("false,当前栏目不允许管理！");
                            return;
                        }
                        // WeChat limits how many columns may be shown; VerifyAdd decides, and its
                        // message is replaced by a fixed one.
                        if (isDataType == SitePublicEnum.DeviceDataType.Weixin)
                        {
                            if (!navigate.VerifyAdd(out erMsg))
                            {
                                _context.Response.Write("false,设置显示的栏目不允许超过三个！");
                                return;
                            }
                        }
                    }
                    else if (int_value == 0)
                    {
                        navigate.SetProperty(isDataType, "IsShow", false);
                        navigate.SetProperty(isDataType, "isShow1", false);
                        navigate.SetProperty(isDataType, "IsManage", false);
                    }
                    // Nothing is persisted until Update succeeds, and the save error is passed
                    // back after "false,".
                    if (!navigate.Update(out erMsg))
                    {
                        _context.Response.Write("false," + erMsg);
                        return;
                    }
                }
                else if (option == SitePublicEnum.Model.TypeContent)  //数据导航及内容管理部分
                {
                    IDataContent iContent = navigate.CreateContent(u_Id);
                    if (iContent.ID < 0)
                    {
                        _context.Response.Write("false");
                        return;
                    }
                    // For content table 17, the same field is first copied to every other row
                    // sharing this row's MasterId. After the first failed save no further sibling
                    // is saved, erMsg keeps that failure and the request ends without saving the
                    // row itself.
                    if (navigate.ContentTableId == 17)
                    {
                        bool isOK = true;
                        navigate.ContentCollection.ChildrensByObject("MasterId=" + iContent.GetPropertyToInteger("MasterId"))
                            .ForEach(item =>
                            {
                                if (item.ID != iContent.ID)
                                {
                                    item.SetProperty(field, Field.Create(navigate.ContentTableId, field).ConvertData(value));
                                    if (isOK && !item.Update(out erMsg))
                                    {
                                        isOK = false;
                                    }
                                }
                            });
                        if (!isOK)
                        {
                            _context.Response.Write("false," + erMsg);
                            return;
                        }
                    }
                    // The row itself is set per device, while the siblings above are set without a
                    // device.
                    iContent.SetProperty(isDataType, field, Field.Create(navigate.ContentTableId, field).ConvertData(value));

                    if (!iContent.Update(out erMsg))
                    {
                        _context.Response.Write("false," + erMsg);
                        return;
                    }
                }
                else if (option == SitePublicEnum.Model.Information)
                {
                    IDataType iType = navigate.CreateType(u_Id);

                    //判断是否存在设为展示显示的栏目
                    if (int_value == 1 && isDataType == SitePublicEnum.DeviceDataType.Weixin)
                    {
                        if (!iType.VerifyUpdate(out erMsg))
                        {
                            _context.Response.Write("false," + erMsg);
                            return;
                        }
                    }

                    iType.SetProperty(field, Field.Create(navigate.TypeTableId, field).ConvertData(value));
                    if (!iType.Update(out erMsg))
                    {
                        _context.Response.Write("false," + erMsg);
                        return;
                    }
                }
                else
                {
                    _context.Response.Write("false,此操作暂不支持当前模块");
                    return;
                }

                #region 推送部分

                // Checking the ispush field for an enabled App device queues a push record for the
                // content with id u_Id under the current navigate.
                if (isDataType == SitePublicEnum.DeviceDataType.App//移动推送栏目
                    && SitePublicFunction.IsEnabled((int)isDataType)
                    && field.ToLower() == "ispush"//推送字段为ispush
                    && value == "1")//执行选中推送栏目
                {
                    IDataContent content = navigate.CreateContent(u_Id);
                    AppSend appsend = AppSend.Create();
                    appsend.DateTime = DateTime.Now;
                    // Navigates with DataTypeId 2 take the push name from Title; all others use
                    // Name.
                    appsend.Name = navigate.DataTypeId == 2 ? "Title" : "Name";

                    appsend.NavigateId = navigate.ID;
                    appsend.ContentId = content.ID;
                    // New push records start at status 0.
                    appsend.Status = 0;
                    appsend.TypeId = content.TypeId;
                    if (!appsend.Add(out erMsg))
                    {
                        _context.Response.Write("false," + erMsg);
                        return;
                    }
                }
                #endregion

                // Changes to WeChat columns or categories schedule a background task to rebuild
                // the WeChat menu, so the request does not wait for it.
                if (isDataType == SitePublicEnum.DeviceDataType.Weixin)
                {
                    if (option == SitePublicEnum.Model.WebSite || option == SitePublicEnum.Model.Information)
                    {
                        //异步更新配置
                        SitePublicThread.AddThread(SitePublicThread.CommandType.Add, 1, "", "更新微信菜单");
                    }
                }

                // Cached pages are refreshed by how widely the change reaches: column changes
                // refresh PC, Mobile and WeChat pages, category changes Mobile and WeChat, and
                // content changes WeChat only.
                if (option == SitePublicEnum.Model.WebSite)
                {
                    CachePage.Refresh(SitePublicEnum.TableType.PC);
                    CachePage.Refresh(SitePublicEnum.TableType.Mobile);
                    CachePage.Refresh(SitePublicEnum.TableType.Weixin);
                }
                else if (option == SitePublicEnum.Model.Information)
                {
                    CachePage.Refresh(SitePublicEnum.TableType.Mobile);
                    CachePage.Refresh(SitePublicEnum.TableType.Weixin);
                }
                else if (option == SitePublicEnum.Model.TypeContent)
                {
                    CachePage.Refresh(SitePublicEnum.TableType.Weixin);
                }

                // u_Id of -1 was already rejected, so only other negative ids reach the "false"
                // reply here.
                if (u_Id >= 0)
                    _context.Response.Write("true");
                else
                    _context.Response.Write("false");
            }
            catch (System.Exception e)
            {
                // Any exception from loading, converting or saving is reported as "false,"
                // followed by its message instead of an error page.
                _context.Response.Write("false," + e.Message);
            }
        }
    }
}
