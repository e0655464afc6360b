/*
 * Carries out batch deletes for admin list pages and answers each one with a plain-text reply that
 * starts with "true" or "false". A caller gets an instance from Create, sets NavigateId, Option,
 * DeleteId, DataType and SyncRealyDelete, and then calls Execute. Execute runs the public method
 * whose name matches Option, ignoring case. DeleteId is a comma-separated id list, and several
 * handlers clean it through SplitIds before building an "Id=…" or "Id in (…)" condition. For
 * columns, contents and types, SyncRealyDelete chooses between removing the rows and only clearing
 * the flag of the terminal named by DataType, after which LastDevStatus is rebuilt from the four
 * terminal flags.
 */
using DataHelper;
using Shove;
using SolteVex.Ajax.ASHX;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;

namespace SolteVex.Ajax.Admin
{
    public class DataListDelete
    {
        /// <summary>
        /// Response target for every handler's plain-text reply.
        /// </summary>
        private HttpContext _contex;
        /// <summary>
        /// Column whose DataTypeId picks the collection in content, type and comment; in weixin,
        /// negative values choose the WeChat collection instead.
        /// </summary>
        public long NavigateId { get; set; }
        /// <summary>
        /// Its name is matched against a public method of this class by Execute.
        /// </summary>
        public SitePublicEnum.Model Option { get; set; }
        /// <summary>
        /// Comma-separated ids of the rows to act on.
        /// </summary>
        public string DeleteId { get; set; }
        public SitePublicEnum.DeviceDataType DataType { get; set; }
        /// <summary>
        /// Maps DataType to the flag property to clear. For example, (int)DataType 2 gives
        /// "IsMobile", index 0 gives an empty name, and any value outside 0..4 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string DeviceAttribute
        {
            get
            {
                return new string[] {
                "",
                "IsPc",
                "IsMobile",
                "IsWeixin",
                "IsApp" }[(int)this.DataType];
            }
        }
        /// <summary>
        /// True removes the rows; false keeps them and only switches off the flag named by
        /// DeviceAttribute.
        /// </summary>
        public bool SyncRealyDelete { get; set; }

        /// <summary>
        /// Instances come only from here, because the constructor is protected.
        /// </summary>
        public static DataListDelete Create(HttpContext context)
        {
            return new DataListDelete(context);
        }

        protected DataListDelete(HttpContext context)
        {
            this._contex = context;
        }

        /// <summary>
        /// Turns the id list into numeric strings, so text joined into a condition holds only
        /// digits, minus signs and commas. For example, " 5, x,,7" gives "5", "-1", "7", because
        /// empty pieces are dropped and non-numbers become -1; null or "" gives an empty array.
        /// </summary>
        private static string[] SplitIds(string deleteId)
        {
            if (string.IsNullOrEmpty(deleteId))
                return new string[0];

            string[] strIds = deleteId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] ids = new string[strIds.Length];
            for (int i = 0; i < strIds.Length; i++)
                ids[i] = _Convert.StrToLong(strIds[i].Trim(), -1).ToString();
            return ids;
        }

        public void Execute()
        {
            try
            {
                // Public instance methods only, ignoring case: Option "Content" finds content().
                // If no method matches, info is null and Invoke throws; the catch below records
                // the error and no reply is written.
                var info = this.GetType().GetMethod(this.Option.ToString(), System.Reflection.BindingFlags.IgnoreCase 
                    | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                // An exception thrown inside the handler reaches the catch wrapped by reflection,
                // and is recorded the same way.
                info.Invoke(this, null);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
            }
        }

        /// <summary>
        /// Handles columns, which are loaded together from the parsed ids.
        /// </summary>
        public void data()
        {

            // An empty list is answered "true" without touching anything.
            if (string.IsNullOrEmpty(DeleteId))
            {
                _contex.Response.Write("true");
                return;
            }

            string ids = string.Empty;
            string[] strNavigateId = DeleteId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            long[] navigateIds = new long[strNavigateId.Length];
            var i = 0;
            foreach (string item in strNavigateId)
                navigateIds[i++] = _Convert.StrToLong(item, -1);

            var navigates = Navigate.Create(navigateIds);
            string messge = string.Empty;

            //同步删除
            if (SyncRealyDelete)
            {
                // Each column is removed on its own. The first failure answers "false" and stops,
                // while columns removed before it stay removed.
                foreach (var navigate in navigates)
                {
                    // Static-page columns are gathered so that the reply can list their IDs.
                    if (navigate.IsAspxToHtml)
                    {
                        ids += (string.IsNullOrEmpty(ids) ? navigate.ID.ToString() : ("," + navigate.ID));
                    }

                    if (!NavigateCollection.Create().Remove(navigate, out messge))
                    {
                        _contex.Response.Write("false");
                        return;
                    }
                }
            }
            else
            {
                foreach (var navigate in navigates)
                {
                    if (navigate.IsAspxToHtml)
                    {
                        ids += (string.IsNullOrEmpty(ids) ? navigate.ID.ToString() : ("," + navigate.ID));
                    }
                    //属性设置
                    navigate.SetProperty(this.DeviceAttribute, false);
                    // Flags in the order PC, mobile, WeChat, app. For example, PC on, mobile just
                    // cleared, WeChat on and app off gives "1010".
                    navigate.LastDevStatus = (navigate.IsPc ? "1" : "0") + (navigate.IsMobile ? "1" : "0") + (navigate.IsWeixin ? "1" : "0") + (navigate.IsApp ? "1" : "0");

                    if (!navigate.Update(out messge))
                    {
                        _contex.Response.Write("false");
                        return;
                    }
                }
            }

            // The static-page IDs follow "true,2". For example, ids 4 and 9 give "true,2,4,9", and
            // none gives "true,2".
            _contex.Response.Write("true,2" + (string.IsNullOrEmpty(ids) ? ids : "," + ids));
        }

        /// <summary>
        /// Handles content rows of the column's data type.
        /// </summary>
        public void content()
        {
            var navigate = Navigate.Create(this.NavigateId);

            string[] strContentId = SplitIds(DeleteId);
            // One id gives "Id=5" and several give "Id in (5,7)". With no ids, strContentId[0]
            // throws, and Execute's catch records it.
            string condition = strContentId.Length > 1 ? "Id in (" + String.Join(",", strContentId) + ")" : "Id=" + strContentId[0];
            string message = string.Empty;
            //同步删除
            if (SyncRealyDelete)
            {
                // Synchronous removal deletes every matching row in one call.
                if (DataCollectionFactory.Create(navigate.DataTypeId).CreateContentCollection().Remove(condition, out message))
                {
                    _contex.Response.Write("true");
                    return;
                }
                else
                {
                    _contex.Response.Write("false");
                    return;
                }
            }
            else
            {
                //开启事务
                DBFactory factory = DBFactory.Create(true);
                // The flag updates share one DBFactory opened with true. Any failure calls
                // CloseFactory(true), and only a full pass calls CloseFactory().
                try
                {
                    var contents = DataCollectionFactory.Create(navigate.DataTypeId).CreateContentCollection().ChildrensByObject(condition, string.Empty);
                    foreach (var content in contents)
                    {
                        //属性设置
                        content.SetProperty(this.DeviceAttribute, false);
                        content.LastDevStatus = (content.IsPc ? "1" : "0") + (content.IsMobile ? "1" : "0") + (content.IsWeixin ? "1" : "0") + (content.IsApp ? "1" : "0");
                        if (!content.Update(out message))
                        {
                            // The first failed update ends the loop and answers "false".
                            factory.CloseFactory(true);
                            _contex.Response.Write("false");
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    factory.CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    _contex.Response.Write("false");
                    return;
                }

                factory.CloseFactory();
                _contex.Response.Write("true");
            }
        }

        /// <summary>
        /// Handles categories and refuses before changing anything when a check fails.
        /// </summary>
        public void type()
        {
            var navigate = Navigate.Create(this.NavigateId);

            string[] strContentId = SplitIds(DeleteId);
            string condition = strContentId.Length > 1 ? "Id in (" + String.Join(",", strContentId) + ")" : "Id=" + strContentId[0];
            var typeCollection = DataCollectionFactory.Create(navigate.DataTypeId).CreateTypeCollection();
            var dataTypes = typeCollection.ChildrensByObject(condition, string.Empty);
            foreach (var dataType in dataTypes)
            {
                // On a site that is not the industry master, a required category cannot be
                // removed; any category that still has children is refused as well.
                if (!SitePublicValue.SiteConfig.IsIndustryDataMasterSite && dataType.IsMust)
                {
                    _contex.Response.Write("false,类别\"" + dataType.GetPropertyToString("Name") + "\" 是必要的,不能删除");
                    return;
                }
                else if (dataType.Childrens.Count > 0)
                {
                    _contex.Response.Write("false,不能删除,请先删除子类");
                    return;
                }
            }
            
            StringBuilder ids = new StringBuilder();
            string message = string.Empty;
            string messge = string.Empty;
            if (SyncRealyDelete)
            {
                // All categories are loaded once, so that children and descendants can be searched
                // in memory.
                var all = typeCollection.ChildrensAll();

                // When no category matches the ids, the reply is "true".
                if (dataTypes.Count == 0)
                {
                    _contex.Response.Write("true");
                    return;
                }
                else
                {
                    foreach (var dataType in dataTypes)
                    {
                        // Refuses when a direct child is shown on a terminal whose site switch is
                        // open (IsOpen… above 0). Such children have to be removed from that
                        // terminal first.
                        if (all.Exists(item => item.ParentId == dataType.ID 
                            && 
                            (
                                (SitePublicValue.Service.IsOpenPCSite > 0 && item.IsPc)
                                || (SitePublicValue.Service.IsOpenMobile > 0 && item.IsMobile)
                                || (SitePublicValue.Service.IsOpenWeChat > 0 && item.IsWeixin)
                                || (SitePublicValue.Service.IsOpenApp > 0 && item.IsApp)
                            )))
                        {
                            _contex.Response.Write("false,其他终端存在子类不能同步删除,如果确实要删除请先将其他终端子类删除");
                            return;
                        }
                    }

                    foreach (var dataType in dataTypes)
                    {
                        ids.Append(",").Append(dataType.ID);
                        // Adds descendants found through ParentIDList that are hidden on every
                        // open terminal. For example, removing 3 also picks an item whose list is
                        // ",1,3,".
                        var items = all.FindAll(item => item.ParentIDList.Contains("," + dataType.ID + ",") && 
                            (SitePublicValue.Service.IsOpenPCSite == 0 || !item.IsPc)
                            && (SitePublicValue.Service.IsOpenMobile == 0 || !item.IsMobile)
                            && (SitePublicValue.Service.IsOpenWeChat == 0 || !item.IsWeixin)
                            && (SitePublicValue.Service.IsOpenApp == 0 || !item.IsApp));
                        foreach (var item in items)
                        {
                            ids.Append(",").Append(item.ID);
                        }
                    }

                    // The leading comma is stripped, and the text is reused as the condition: one
                    // id gives "Id=3", and more give "Id in (3,8)".
                    message = ids.ToString().TrimStart(new char[] { ',' });
                    if (message.Contains(","))
                        message = "Id in (" + message + ")";
                    else
                        message = "Id=" + message;


                    if (DataCollectionFactory.Create(navigate.DataTypeId).CreateTypeCollection().Remove(message, out messge))
                    {
                        _contex.Response.Write("true");
                        return;
                    }
                    else
                    {
                        _contex.Response.Write("false");
                        return;
                    }
                }
            }
            else
            {
                // Without sync only the chosen categories are flagged; the checks above already
                // refused any category with children.
                foreach (var dataType in dataTypes)
                    ids.Append(",").Append(dataType.ID);

                message = ids.ToString().TrimStart(new char[] { ',' });
                if (message.Contains(","))
                    message = "Id in (" + message + ")";
                else
                    message = "Id=" + message;


                DBFactory factory = DBFactory.Create(true);

                try
                {
                    // The same categories are loaded again by id, this time inside the
                    // transaction.
                    var items = DataCollectionFactory.Create(navigate.DataTypeId).CreateTypeCollection().ChildrensByObject(message, string.Empty);
                    foreach (var item in items)
                    {
                        //属性设置
                        item.SetProperty(this.DeviceAttribute, false);
                        item.LastDevStatus = (item.IsPc ? "1" : "0") + (item.IsMobile ? "1" : "0") + (item.IsWeixin ? "1" : "0") + (item.IsApp ? "1" : "0");

                        // message is overwritten by Update's message, so a failing reply carries
                        // the reason.
                        if (!item.Update(out message))
                        {
                            factory.CloseFactory(true);
                            _contex.Response.Write("false," + message);
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    factory.CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    _contex.Response.Write("false");
                    return;
                }

                factory.CloseFactory();
                _contex.Response.Write("true");
            }
        }

        /// <summary>
        /// Users are removed one by one with an "Id=" condition; a non-numeric id gives "Id=-1".
        /// </summary>
        public void users()
        {
            var users = UserCollection.Create();
            string messge = string.Empty;
            string[] userIds = DeleteId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string userId in userIds)
            {
                if (!users.Remove("Id=" + _Convert.StrToLong(userId, -1), out messge))
                    _contex.Response.Write("false," + messge);
            }
            _contex.Response.Write("true");
        }

        /// <summary>
        /// All ticked groups are removed in a single call with an "Id in" condition.
        /// </summary>
        public void usergroups()
        {
            var userGroupCollection = UserGroupCollection.Create();
            string messge = string.Empty;
            string[] userGroupIds = SplitIds(DeleteId);
            
            
            if (userGroupCollection.Remove("Id in (" + String.Join(",", userGroupIds) + ")", out messge))
                _contex.Response.Write("true");
            else
                _contex.Response.Write("false," + messge);
        }

        // The comment list's 批量删除 (option comment): the ticked comments of the column's comment
        // table and their replies, as EditAjax.DelComment deletes one.
        public void comment()
        {
            // Data type 1 uses the product comment table, and any other type uses the news comment
            // table; only these two literals ever reach the SQL text.
            string table = Navigate.Create(this.NavigateId).DataTypeId == 1 ? "T_ProductComments" : "T_NewsComments";
            string[] ids = SplitIds(DeleteId);
            DBFactory factory = DBFactory.Create(false);
            try
            {
                // Ids are bound as parameters. For example, ids 5 and 7 give "delete from
                // T_NewsComments where Id in (@id0,@id1) or ParentId in (@id0,@id1)", so replies
                // go with their parent.
                using (DbCommand cmd = factory.Factory.Connection.CreateCommand())
                {
                    string[] names = new string[ids.Length];
                    for (int i = 0; i < ids.Length; i++)
                    {
                        names[i] = "@id" + i;
                        DbParameter para = cmd.CreateParameter();
                        para.ParameterName = names[i];
                        // long.Parse cannot meet text here, because SplitIds has already turned
                        // every piece into a number.
                        para.Value = long.Parse(ids[i]);
                        cmd.Parameters.Add(para);
                    }
                    string list = String.Join(",", names);
                    cmd.CommandText = "delete from " + table + " where Id in (" + list + ") or ParentId in (" + list + ")";
                    cmd.ExecuteNonQuery();
                }
                // CloseFactory(false) follows a successful delete; the catch uses
                // CloseFactory(true), records the error and answers "false".
                factory.CloseFactory(false);
            }
            catch (Exception e)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                _contex.Response.Write("false");
                return;
            }
            _contex.Response.Write("true");
        }

        /// <summary>
        /// Removes shipping methods in one call; a reply is written only when Remove succeeds, as
        /// "true," followed by its message.
        /// </summary>
        public void carriageWay()
        {
            var carriages = CarriageCollection.Create();
            string messge = string.Empty;
            string[] strIds = SplitIds(DeleteId);

            if (carriages.Remove("Id in (" + String.Join(",", strIds) + ")", out messge))
                _contex.Response.Write("true," + messge);
        }

        /// <summary>
        /// Same pattern as carriageWay, applied to carriage companies.
        /// </summary>
        public void carriageCompany()
        {
            var carriages = CarriageCompanyCollection.Create();
            string messge = string.Empty;
            string[] strIds = SplitIds(DeleteId);

            if (carriages.Remove("Id in (" + String.Join(",", strIds) + ")", out messge))
                _contex.Response.Write("true," + messge);
        }

        /// <summary>
        /// Parses the ids to longs (-1 for non-numbers), loads the property keys, and removes them
        /// through the static Remove.
        /// </summary>
        public void auxiliary()
        {
            string messge = string.Empty;
            string[] strIds = DeleteId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            long[] ids = new long[strIds.Length];
            var i = 0;
            foreach (string item in strIds)
                ids[i++] = _Convert.StrToLong(item, -1);

            var productPropertyKeys = ProductPropertyKey.Create(ids);
            if (ProductPropertyKey.Remove(productPropertyKeys, out messge))
                _contex.Response.Write("true");
            else
                _contex.Response.Write("false," + messge);
        }


        /// <summary>
        /// NavigateId picks the WeChat collection: -6 user groups, -9 to -11 materials, -12
        /// materials together with rows whose ParentId is in the list, and -13 the two-dimension
        /// records. Any other value answers "false".
        /// </summary>
        public void weixin()
        {
            string[] strIds = SplitIds(DeleteId);

            string messge = string.Empty;
            if (this.NavigateId == -6)
            {
                if (!SolteVex.Site.Business.WeiXin.WXUserGroupCollection.Create().Remove("Id in (" + String.Join(",", strIds) + ")", out messge))
                {
                    _contex.Response.Write("false," + messge);
                    return;
                }
            }
            else if (this.NavigateId == -9 || this.NavigateId == -10 || this.NavigateId == -11)
            {
                if (!SolteVex.Site.Business.WeiXin.WXMaterialCollection.Create().Remove("Id in (" + String.Join(",", strIds) + ")", out messge))
                {
                    _contex.Response.Write("false," + messge);
                    return;
                }
            }else if(this.NavigateId == -12)
            {
                if (!SolteVex.Site.Business.WeiXin.WXMaterialCollection.Create().Remove("Id in (" + String.Join(",", strIds) + ") || ParentId in (" + String.Join(",", strIds) + ")", out messge))
                {
                    _contex.Response.Write("false," + messge);
                    return;
                }
            }
            else if (this.NavigateId == -13)
            {
                if (!SolteVex.Site.Business.WeiXin.WXTwoDimension.Create().Remove("Id in (" + String.Join(",", strIds) + ")", out messge))
                {
                    _contex.Response.Write("false," + messge);
                    return;
                }
            }
            else
            {
                _contex.Response.Write("false");
                return;
            }

            _contex.Response.Write("true");
        }
    }
}
