/*
 * Represents one row of the T_UserGroup table: a user group with its discount, points thresholds
 * and tree position. A group is loaded by id or taken from an existing DataRow, and either way
 * goes through Init. Instances come from the static Create overloads, which for ids and rows go
 * through ServiceFactoryCreator. Update writes the editable columns back, pushes a changed
 * BackUGroupId down to every child group, and drops the cache entries for the group. Parent, Next,
 * Childrens and Users are loaded on first read and kept in fields that Dispose clears, while
 * VerifyAdd and HasPageRule run their own queries for unique names and page access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户组
    /// </summary>
    public class UserGroup : Service.Base.Service, IDisposable
    {
        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        protected UserGroup()
            : this(-1)
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="id">用户组编号</param>
        protected UserGroup(long id)
        {
            // TableName is set before the id check so even an empty instance knows its table for
            // later Update or VerifyAdd calls.
            this.TableName = "T_UserGroup";
            // An id below 1 leaves every property at its default; this is how Create() builds a
            // new, unsaved group.
            if (id < 1)
            {
                return;
            }

            if (!this.OpenFactory(false))
            {
                return;
            }

            DataTable myInfo = null;
            try
            {
                // Reads only the QueryFields columns for the row with this Id; Init reads the same
                // column names.
                myInfo = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                // On a read error the factory is closed with true and the group stays unloaded
                // instead of throwing.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(error);
                return;
            }
            this.CloseFactory(false);
            // A missing row leaves the instance empty, so callers should check ID to tell a loaded
            // group from one that was not found.
            if (myInfo == null || myInfo.Rows.Count < 1)
            {
                if (myInfo != null) myInfo.Dispose();
                return;
            }
            Init(myInfo.Rows[0]);
            myInfo.Dispose();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="rowInfo">用户组信息</param>
        protected UserGroup(DataRow rowInfo)
        {
            this.TableName = "T_UserGroup";
            Init(rowInfo);
        }

        /// <summary>
        /// Each column is converted with a fallback, e.g. a non-numeric Order becomes 1 and a
        /// non-numeric Discount becomes 0.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            Integral = Shove._Convert.StrToInt(rowInfo["Integral"].ToString(), 0);
            Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), 1);
            Discount = Shove._Convert.StrToDouble(rowInfo["Discount"].ToString(), 0);
            // Assigns the backing field rather than the property so loading does not set
            // isChangedUGroup and trigger a cascade on the next Update.
            _BackUGroupId = Shove._Convert.StrToLong(rowInfo["BackUGroupId"].ToString(), 0);
            Default = Shove._Convert.StrToBool(rowInfo["Default"].ToString(), false);
            DetailPage = rowInfo["DetailPage"].ToString();
            ShoppingMoney = Shove._Convert.StrToInt(rowInfo["ShoppingMoney"].ToString(), 0);
            PriceField = rowInfo["PriceField"].ToString();
            ImageUrl = rowInfo["ImageUrl"].ToString();
            Description = rowInfo["Description"].ToString();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <returns></returns>
        public static UserGroup Create()
        {
            return new UserGroup();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        public static UserGroup Create(long id)
        {
            // Both the id and row overloads go through ServiceFactoryCreator with the same 106200
            // argument, which must stay in step between them.
            return ServiceFactoryCreator.Create<UserGroup>(id, 106200);
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="ids">IDs</param>
        /// <returns></returns>
        public static List<UserGroup> Create(long[] ids)
        {
            // Batch loading uses TableID and QueryFields, so a column added to Init must also be
            // added to QueryFields.
            return ServiceFactoryCreator.Create<UserGroup, UserGroup>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="rowInfo">数据</param>
        /// <returns></returns>
        public static UserGroup Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<UserGroup>(rowInfo, 106200);
        }
        #endregion 构造

        #region Dispose

        /// <summary>
        /// Guards against clearing twice when Dispose runs and the finalizer later fires.
        /// </summary>
        private bool isDispose;

        ~UserGroup()
        {
            this._Dispose();
        }

        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose)
            {
                return;
            }

            // Only the lazily loaded references are dropped; scalar properties stay readable after
            // disposal.
            this.m_UserCollection = null;
            this._Childrens = null;
            this.m_Parent = null;
            this.m_Next = null;

            this.isDispose = true;
        }

        #endregion Dispose

        #region 公共方法

        /// <summary>
        /// 更新用户组信息
        /// </summary>
        /// <param name="erMsg">返回的消息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // An unsaved group (ID 0 or less) is refused before any write.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            #region 默认字段

            // Column names and values are positional pairs: the n-th name is written with the n-th
            // value, so both lists must change together.
            Shove.DatabaseFactory.Factory.FieldCollect fields =
                new Shove.DatabaseFactory.Factory.FieldCollect(new string[]
                                             {
                                                 "BackUGroupId", "Default", "DetailPage", "Discount", "Integral", "Name",
                                                 "Order", "ParentId", "PriceField", "ShoppingMoney", "ImageUrl",
                                                 "Description"
                                             });

            Shove.DatabaseFactory.Factory.FieldValueCollect values =
                new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
                                                  {
                                                      this._BackUGroupId, this._Default, this._DetailPage,
                                                      this._Discount, this._Integral, this._Name, this._Order,
                                                      this._ParentId, this._PriceField, this._ShoppingMoney,
                                                      ImageUrl, Description
                                                  });

            // Extension columns are appended to both lists before the write.
            this.AddExtendFieldCollect(ref fields, ref values);

            #endregion
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                this.Factory.Update(this.TableName, fields, values, "Id=" + this.ID);
                // A changed BackUGroupId is copied to each child. The child's setter flags its own
                // change, so its Update cascades to its children in turn, down the whole tree.
                if (isChangedUGroup)
                {
                    foreach (UserGroup group in Childrens)
                    {
                        group.BackUGroupId = BackUGroupId;
                        if (!group.Update(out erMsg))
                        {
                            // If any child fails the rest are skipped and false is returned;
                            // earlier writes are not undone by this method.
                            this.CloseFactory(true);
                            return false;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                this.CloseFactory(true);
                erMsg = error.Message;
                SitePublicFunction.RecordError(error);
                return false;
            }
            finally
            {
                // Runs on success and failure alike, so a cached copy of this group is never left
                // behind after an attempted write.
                CacheData.Remove("UserGroup." + ID);
            }
            this.CloseFactory(false);
            // The default-group cache entry is removed only when this group is marked default.
            if (Default)
            {
                CacheData.Remove("UserGroupCollection.GetDefaultGroup");
            }

            return true;
        }

        /// <summary>
        /// 检查更新参数
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // Only an ID check; field contents are not validated on update.
            if (this.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查添加是否成功
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // A group name is required; an empty name fails with message 10028.
            if (string.IsNullOrEmpty(this._Name))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(10028);
                return false;
            }

            if (!this.OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DataTable myInfo = null;
            try
            {
                // Looks for any row with the same name, quotes doubled, e.g. O'Neil is matched as
                // [Name]='O''Neil'.
                myInfo = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "[Name]='" + this._Name.Replace("'", "''") + "'", string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                this.CloseFactory(true);
                erMsg = error.Message;
                SitePublicFunction.RecordError(error);
                return false;
            }
            this.CloseFactory(false);
            // A name already in use is rejected with message 10018.
            if (myInfo != null && myInfo.Rows.Count > 0)
            {
                myInfo.Dispose();
                erMsg = SitePublicFunction.BuildReturnMsg(10018);
                return false;
            }
            if (myInfo != null)
                myInfo.Dispose();

            return true;
        }

        /// <summary>
        /// 是否拥有当前页查看权限
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool HasCurrentPageRule(out string erMsg)
        {
            erMsg = string.Empty;
            string sPath = HttpContext.Current.Request.PhysicalPath;
            sPath = sPath.Substring(sPath.LastIndexOf('\\') + 1);
            return HasPageRule(sPath, out erMsg);
        }

        /// <summary>
        /// 是否拥有当前页查看权限
        /// </summary>
        /// <param name="page">当前页</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool HasPageRule(string page, out string erMsg)
        {
            erMsg = string.Empty;
            // A rule row for this group and page means access is denied; no row, or an ID below 1,
            // means the page is allowed.
            UserPageRule rule = UserPageRule.Create(ID, page);
            if (rule == null || rule.ID < 1)
            {
                return true;
            }
            erMsg = "您没权限访问此页面";
            return false;
        }

        #endregion 公共方法

        #region 属性

        /// <summary>
        /// 用户组编号
        /// </summary>
        private bool isChangedUGroup = false;
        private long _BackUGroupId;
        public long BackUGroupId
        {
            get
            {
                return _BackUGroupId;
            }
            set
            {
                // The flag is raised only on a real change and is never reset, so every later
                // Update on this instance cascades to the children.
                if (_BackUGroupId != value)
                {
                    isChangedUGroup = true;
                }
                _BackUGroupId = value;
            }
        }
        /// <summary>
        /// 当前用户组是否是默认用户组
        /// </summary>
        private bool _Default;
        public bool Default
        {
            get { return _Default; }
            set { _Default = value; }
        }
        /// <summary>
        /// 默认访问页面
        /// </summary>
        private string _DetailPage;
        public string DetailPage
        {
            get { return _DetailPage; }
            set { _DetailPage = value; }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        private double _Discount;
        public double Discount
        {
            get { return _Discount; }
            set { _Discount = value; }
        }
        /// <summary>
        /// 积分
        /// </summary>
        private int _Integral;
        public int Integral
        {
            get { return _Integral; }
            set { _Integral = value; }
        }

        /// <summary>
        /// 用户组名称
        /// </summary>
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        private int _Order;
        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }
        /// <summary>
        /// 父编号
        /// </summary>
        private long _ParentId;
        public long ParentId
        {
            get { return _ParentId; }
            set { _ParentId = value; }
        }
        /// <summary>
        /// 订单金额字段
        /// </summary>
        private string _PriceField;
        public string PriceField
        {
            get { return _PriceField; }
            set { _PriceField = value; }
        }
        /// <summary>
        /// 购物积分
        /// </summary>
        private int _ShoppingMoney;
        public int ShoppingMoney
        {
            get { return _ShoppingMoney; }
            set { _ShoppingMoney = value; }
        }
        /// <summary>
        /// 用户组图片
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// 用户组描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 父用户组
        /// </summary>
        private UserGroup m_Parent;
        /// <summary>
        /// Loaded once on first read; a ParentId below 1 means a top-level group and gives null
        /// without a query.
        /// </summary>
        public UserGroup Parent
        {
            get
            {
                if (this.m_Parent != null)
                {
                    return this.m_Parent;
                }

                if (this.ParentId < 1)
                {
                    return null;
                }

                this.m_Parent = UserGroup.Create(this.ParentId);
                return this.m_Parent;
            }
        }

        /// <summary>
        /// 下一个用户组
        /// </summary>
        private List<UserGroup> m_Next = null;
        /// <summary>
        /// The result list is cached even when empty, so a group with no successor is not queried
        /// again and keeps returning null.
        /// </summary>
        public UserGroup Next
        {
            get
            {
                if (this.m_Next != null)
                {
                    if (this.m_Next.Count == 0)
                        return null;
                    else
                        return this.m_Next[0];
                }
                string erMsg = string.Empty;
                // A successor needs both ShoppingMoney and Integral strictly higher. For example,
                // from 100/50 a group with 200/80 qualifies but 150/40 does not, and the lowest
                // qualifying pair comes first.
                this.m_Next = UserGroupCollection.Create().ChildrensByObject("ShoppingMoney > " + _ShoppingMoney + " and Integral > " + _Integral + " and Id != " + ID, "ShoppingMoney asc,Integral asc", 0, 1, out erMsg);
                if (this.m_Next.Count == 0)
                {
                    return null;
                }
                return this.m_Next[0];
            }
        }
        /// <summary>
        /// 子用户组
        /// </summary>
        internal List<UserGroup> _Childrens = null;
        /// <summary>
        /// The child list is cached after the first read and is not refreshed, so a group created
        /// later is missing until the instance is disposed or rebuilt.
        /// </summary>
        public List<UserGroup> Childrens
        {
            get
            {
                if (this._Childrens != null)
                {
                    return this._Childrens;
                }
                string erMsg = string.Empty;
                this._Childrens = UserGroupCollection.Create().ChildrensByObject("ParentId=" + ID, string.Empty, 0, 0, out erMsg);

                return this._Childrens;
            }
        }
        /// <summary>
        /// 用户组内的用户
        /// </summary>
        private UserCollection m_UserCollection = null;
        /// <summary>
        /// UserCollection.Create receives this group itself, and the collection is built once per
        /// instance.
        /// </summary>
        public UserCollection Users
        {
            get
            {
                if (this.m_UserCollection == null)
                {
                    this.m_UserCollection = UserCollection.Create(this);
                }

                return this.m_UserCollection;
            }
        }

        #endregion 属性

        #region 静态字段

        public static long TableID = 67;
        /// <summary>
        /// Columns read by the id constructor and by Create(long[]); Init expects each of them to
        /// be present in the row.
        /// </summary>
        public static string[] QueryFields = new string[]
                                                 {
                                                     "Id", "Name", "ParentId", "Integral", "Order", "Discount",
                                                     "BackUGroupId", "Default", "DetailPage", "ShoppingMoney",
                                                     "PriceField", "ImageUrl", "Description"
                                                 };

        #endregion 静态字段
    }
}
