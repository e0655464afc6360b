/*
 * Loads, edits and serializes rows of the F8_CarriageWay table as delivery-method objects that
 * form a tree through ParentId. The static Create overloads build instances: the parameterless one
 * returns an unloaded object, the id and DataRow ones go through ServiceFactoryCreator, and the
 * id-array one loads a list using QueryFields. The id constructor opens the factory, reads one
 * row, closes the factory and hands the row to Init, which the DataRow constructor also uses. The
 * child list and the carrier collection are built on first access and cached until Dispose clears
 * them. Update writes the seven editable columns back by Id after VerifyUpdate passes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 配送方式 实体
    /// </summary>
    public class Carriage : Base.Service, IDisposable
    {
        /// <summary>
        /// 物流公司代码
        /// </summary>
        public int CooperationNo { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 是否默认
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int Sort { get; set; }
        /// <summary>
        /// 父编号
        /// </summary>
        public long ParentId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            get
            {
                // Derived from IsUsed on every read and has no setter: true gives "启用", false
                // gives "暂停".
                return this.IsUsed ? "启用" : "暂停";
            }
        }
        /// <summary>
        /// 子集
        /// </summary>
        private List<Carriage> _Childrens;
        public List<Carriage> Childrens
        {
            get
            {
                // Any non-null list, even an empty one, is returned without a new query, so
                // children added later are not seen on this instance until Dispose clears the
                // cache.
                if (this._Childrens != null)
                {
                    return this._Childrens;
                }
                string erMsg = string.Empty;
                // Called with two empty strings and two zeros; the message in erMsg is discarded,
                // so a failure shows up only in whatever list the call returns.
                this._Childrens = CarriageCollection.Create(this).ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
                return this._Childrens;
            }
        }

        /// <summary>
        /// 转换公司
        /// </summary>
        private CarriageCompanyCollection m_CarriageCompanyCollection;
        public CarriageCompanyCollection CarriageCompany
        {
            get
            {
                if (this.m_CarriageCompanyCollection == null)
                {
                    // Built from this object once and reused on later reads until Dispose drops
                    // it.
                    this.m_CarriageCompanyCollection = CarriageCompanyCollection.Create(this);
                }
                return this.m_CarriageCompanyCollection;
            }
        }

        /// <summary>
        /// Makes _Dispose run its body once, so an explicit Dispose followed by the finalizer, or
        /// repeated Dispose calls, clear the caches a single time.
        /// </summary>
        private bool isDispose;

        /// <summary>
        /// 构造 Carriage 对象。
        /// </summary>
        protected Carriage()
            : this(-1)
        { }
        /// <summary>
        /// 构造 Carriage 对象。数字编号
        /// </summary>
        /// <param name="id">数字编号</param>
        protected Carriage(long id)
        {
            // Set before the early returns so that Update or ToJSONString on an unloaded object
            // still target this table.
            this.TableName = "F8_CarriageWay";
            // Ids of zero or below, including the -1 passed by the parameterless constructor, skip
            // the query and leave every property at its default.
            if (id <= 0)
            {
                return;
            }
            // If the factory cannot open, the object stays unloaded and no error is recorded;
            // callers can only tell by the ID.
            if (!this.OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                dt = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), 
                    "Id=" + id.ToString());
            }
            catch (Exception oe)
            {
                // In this file the factory is closed with true on every error path and with false
                // on every success path.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(oe);
                return;
            }
            this.CloseFactory(false);
            // A missing row leaves the object unloaded; the table is disposed on both branches.
            if (dt == null || dt.Rows.Count <= 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                return;
            }
            // Only the first row is used, since the Id filter selects a single record.
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 构造 Carriage 对象。
        /// </summary>
        /// <param name="rowInfo">数据行属性</param>
        protected Carriage(DataRow rowInfo)
        {
            this.TableName = "F8_CarriageWay";
            this.Init(rowInfo);
        }
        /// <summary>
        /// Numeric and boolean columns go through ToString and _Convert with a fallback, so DBNull
        /// or unparsable text gives 0 or false, except Sort, which falls back to 1; Name and
        /// Description come from ToString, so DBNull gives an empty string. The row must hold every
        /// column named here or the DataRow indexer throws.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves the object unloaded, the same as an id of zero or below.
            if (rowInfo == null)
            {
                return;
            }
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            this.CooperationNo =_Convert.StrToInt(rowInfo["CooperationNo"].ToString(), 0);
            this.Description = rowInfo["Description"].ToString();
            this.IsUsed = _Convert.StrToBool(rowInfo["IsUsed"].ToString(), false);
            this.IsDefault = _Convert.StrToBool(rowInfo["IsDefault"].ToString(), false);
            this.Sort =_Convert.StrToInt(rowInfo["Sort"].ToString(), 1);
        }
        public static Carriage Create()
        {
            // Bypasses ServiceFactoryCreator and loads no row; the result is meant to be filled in
            // by the caller.
            return new Carriage();
        }
        public static Carriage Create(long id)
        {
            // The id and 104400 go to ServiceFactoryCreator; the DataRow overload passes the same
            // number.
            return ServiceFactoryCreator.Create<Carriage>(id, 104400);
        }
        public static Carriage Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Carriage>(rowInfo, 104400);
        }
        public static List<Carriage> Create(long[] ids)
        {
            // Loads by the table name and QueryFields directly, so that list must name every
            // column Init reads.
            return ServiceFactoryCreator.Create<Carriage, Carriage>("F8_CarriageWay", ids, QueryFields);
        }

        #region 公共方法
        ~Carriage()
        {
            // Only drops cached references; the object holds nothing else to release.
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
            this.m_CarriageCompanyCollection = null;
            this._Childrens = null;
            this.isDispose = true;
        }
        #endregion

        /// <summary>
        /// 转换成JSON格式的字符串
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // Serializes every enabled row of the table, not just this object or its children; a
            // failed open, a query error or no rows each give "[]".
            if (!this.OpenFactory(false))
            {
                return "[]";
            }
            DataTable dt = null;
            try
            {
                dt = this.Factory.Open(this.TableName,
                    new FieldCollect(new string[] { "Id", "ParentId", "Name", "IsDefault" }),
                    "IsUsed=1");
            }
            catch (Exception oe)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(oe);
                return "[]";
            }
            this.CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                return "[]";
            }
            StringBuilder sb = new StringBuilder("[");
            // First-element flag: a comma goes before every object except the first, so two rows
            // give "[{...},{...}]".
            int i = 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (i == 0)
                {
                    i = 1;
                }
                else
                {
                    sb.Append(",");
                }
                sb.Append("{");
                // Keys are written without quotes. Names are escaped, so a quote inside a name
                // stays in the string.
                sb.Append("Id:").Append(dr["Id"]).Append(",");
                // An unparsable ParentId becomes -1 here, whereas Init falls back to 0.
                sb.Append("ParentId:").Append(_Convert.StrToInt(dr["ParentId"].ToString(), -1)).Append(",");
                sb.Append("Name:\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(dr["Name"].ToString())).Append("\",");
                sb.Append("IsDefault:").Append(_Convert.StrToInt(dr["IsDefault"].ToString(), 0));
                sb.Append("}");
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 得到父类
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public Carriage Parent(out string erMsg)
        {
            // The query serves only to check that the table returns rows; the parent itself is
            // loaded from this.ParentId further down.
            erMsg = string.Empty;
            DataTable dt = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                dt = this.Factory.Open(this.TableName,
                    new FieldCollect(new string[] { "ParentId" }),
                    string.Empty);
            }
            catch (Exception oe)
            {
                this.CloseFactory(true);
                erMsg = oe.Message;
                SitePublicFunction.RecordError(oe);
                return null;
            }
            if (dt == null || dt.Rows.Count <= 0)
            {
                this.CloseFactory(false);
                if (dt != null)
                {
                    dt.Dispose();
                }
                // An empty result yields the message for code 100001 and null.
                erMsg = SitePublicFunction.BuildReturnMsg(100001);
                return null;
            }
            // Built through the id constructor, which opens and closes its own factory; with
            // ParentId 0 it returns an unloaded object rather than null.
            Carriage _Carriage = new Carriage(this.ParentId);
            this.CloseFactory(false);
            return _Carriage;
        }

        /// <summary>
        /// 修改操作
        /// </summary>
        /// <param name="erMsg">异常消息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate only requires ID above zero and leaves erMsg empty when it fails, so an
            // unloaded object returns false with no message.
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Field names and values are paired by position, so this array and the value array
            // below must keep the same order.
            FieldCollect fc = new FieldCollect(new string[]{
                "Name",
                "ParentId",
                "CooperationNo",
                "Description",
                "IsUsed",
                "IsDefault",
                "Sort"
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[]{
				this.Name,
                this.ParentId,
                this.CooperationNo,
                this.Description,
                this.IsUsed,
                this.IsDefault,
                this.Sort
            });
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The returned count is not read, so true means only that no exception was thrown.
                this.Factory.Update(this.TableName, fc, fvc, "Id=" + this.ID);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts every object.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Shared by the id constructor and the list overload of Create; each entry must match a
        /// column name that Init reads.
        /// </summary>
        public static string[] QueryFields = 
        {
            "Id",
            "Name",
            "ParentId",
            "CooperationNo",
            "Description",
            "IsUsed",
            "IsDefault",
            "Sort"
        };
    }
}
