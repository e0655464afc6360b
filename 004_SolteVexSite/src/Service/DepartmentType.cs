/*
 * Holds one row of F8_DepartmentsTypes (Id, Name, ParentId, Order), loaded either by id with a
 * single-row query or from a DataRow the caller supplies. Both paths fill the properties through
 * Init. The static Create overloads for an id, a row or an id array go through
 * Base.ServiceFactoryCreator, while the parameterless one builds an empty object. Childrens loads
 * the direct sub-types on first access and keeps them on the instance. Update checks VerifyUpdate,
 * writes Name, ParentId and Order plus any extension fields, and then removes this object's cache
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 部门类型
    /// </summary>
    public class DepartmentType : Base.Service, IDisposable
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "F8_DepartmentsTypes";

        /// <summary>
        /// 显示分组类别集合条件
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Name", "ParentId", "Order" };

        /// <summary>
        /// 上级部门类别编号
        /// </summary>
        public long ParentId { get; set; }
        
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Null means the children have not been loaded yet. Once a list is stored, it is returned
        /// from then on and never re-queried for this instance.
        /// </summary>
        private List<DepartmentType> _Childrens = null;
        /// <summary>
        /// 获得当前部门类别的下级部门类型集合
        /// </summary>
        public List<DepartmentType> Childrens
        {
            get
            {
                // When the collection query returns null, _Childrens stays null, so the next
                // access runs the query again.
                if (this._Childrens != null)
                    return this._Childrens;
                string erMsg = string.Empty;
                // The condition is built by concatenation; for example, ID 5 gives "ParentId=5".
                this._Childrens = DepartmentTypeCollection.Create().ChildrensByObject("ParentId=" + this.ID, string.Empty, 0, 0, out erMsg);
                return this._Childrens;
            }
        }

        /// <summary>
        /// 默认构造方法,实例化一个新的DepartmentType对象
        /// </summary>
        protected DepartmentType()
            : this(-1)
        {
        }

        /// <summary>
        /// 用指定Id初始化一个新的DepartmentType类的实例
        /// </summary>
        /// <param name="id">DepartmentType的Id</param>
        protected DepartmentType(long id)
            : base()
        {
            // The table name is set on the base before any early return, so every instance carries
            // it even when nothing is loaded.
            base.TableName = DepartmentType.TableName;
            // An id of 0 or less skips the database entirely, and the properties stay at their
            // defaults.
            if (id <= 0)
                return;
            // If the factory cannot be opened, the constructor returns silently and leaves the
            // object unfilled.
            if (!this.OpenFactory(false))
                return;

            DataTable dataTable = null;
            try
            {
                // Reads only the QueryFields columns for the single row whose Id matches.
                dataTable = this.Factory.Open(DepartmentType.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(DepartmentType.QueryFields), "Id=" + id.ToString(), "", 0, 0);
            }
            catch (Exception ex)
            {
                // On an exception the factory is closed with true (the success path below closes
                // with false), the error is recorded, and the object is left unfilled.
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            // When no row is found, the table is disposed and the properties keep their defaults.
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                if (dataTable != null)
                    dataTable.Dispose();
                return;
            }
            // Only the first row is used; the Id condition should match at most one.
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        /// <summary>
        /// A null row reaches Init, which marks the object with ID -1.
        /// </summary>
        protected DepartmentType(DataRow rowInfo)
            : base()
        {
            base.TableName = DepartmentType.TableName;
            Init(rowInfo);
        }

        /// <summary>
        /// Numbers are parsed from each column's string form with a fallback of 0. A DBNull or
        /// non-numeric ParentId therefore becomes 0, and a DBNull Name becomes an empty string.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            this.Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 0);
        }

        /// <summary>
        /// 默认构造方法,实例化一个新的DepartmentType对象
        /// </summary>
        public static DepartmentType Create()
        {
            // Chains to the constructor with id -1, so no query runs and the object starts blank.
            return new DepartmentType();
        }

        /// <summary>
        /// 根据指定的ID获取Service[DepartmentType]实力
        /// </summary>
        /// <param name="id">实例[DepartmentType]ID</param>
        /// <returns>返回指定ID的Service[DepartmentType]实例,没有找到返回null</returns>
        public static DepartmentType Create(long id)
        {
            return Base.ServiceFactoryCreator.Create<DepartmentType>(id, 3000);
        }

        /// <summary>
        /// 根据指定的数据对象初始化一个新的DepartmentType对象
        /// </summary>
        /// <param name="rowInfo">DepartmentType对象的数据源</param>
        public static DepartmentType Create(DataRow rowInfo)
        {
            // Builds the instance from an existing row through the shared factory creator instead
            // of querying by id.
            return Base.ServiceFactoryCreator.Create<DepartmentType>(rowInfo, 3000);
        }

        /// <summary>
        /// 根据指定的ID集合获取Service[DepartmentType]实例集合
        /// </summary>
        /// <param name="ids">实例[DepartmentType]ID数组</param>
        /// <returns>返回指定ID集合的Service[DepartmentType]实例集合</returns>
        public static List<DepartmentType> Create(long[] ids)
        {
            // Loads every listed id from this table in one call, using the same QueryFields
            // columns as the single-id path.
            return Base.ServiceFactoryCreator.Create<DepartmentType, DepartmentType>(DepartmentType.TableName, ids, DepartmentType.QueryFields);
        }

        #region IDisposable 成员
        /// <summary>
        /// The finalizer and Dispose both go through _Dispose, which only sets isDispose. A second
        /// call returns at once.
        /// </summary>
        ~DepartmentType()
        {
            this._Dispose();
        }
        public void Dispose()
        {
            this._Dispose();
            System.GC.SuppressFinalize(this);
        }
        private bool isDispose;
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }
        #endregion

        #region Service 成员
        /// <summary>
        /// 验证对象是否可以添加
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回true 失败返回false</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // Name must be non-empty, and ParentId must be -1 or greater; for example, -1 passes
            // and -2 fails. On success erMsg holds a success message rather than an empty string.
            if (string.IsNullOrEmpty(this.Name))
            {
                erMsg = "部门类别名称不能为空";
                return false;
            }
            if (this.ParentId < -1)
            {
                erMsg = "上级部门类别id错误";
                return false;
            }
            erMsg = "添加验证成功";
            return true;
        }

        /// <summary>
        /// 验证对象修改
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回true 失败返回false</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            // Applies the same Name and ParentId rules as VerifyAdd, with an update-specific
            // success message.
            if (string.IsNullOrEmpty(this.Name))
            {
                erMsg = "部门类别名称不能为空";
                return false;
            }
            
            if (this.ParentId < -1)
            {
                erMsg = "上级部门类别id错误";
                return false;
            }
            erMsg = "更新验证成功";
            return true;
        }
        #endregion

        /// <summary>
        /// 修改对象数据
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功修改返回true,否则返回false</returns>
        public bool Update(out string erMsg)
        {
            // Validation runs first, so an empty Name or a ParentId below -1 fails before any
            // database work.
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;

            Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect("Name", "ParentId", "Order");
            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(this.Name, this.ParentId, this.Order);

            // Both collections are passed by ref so the base can append extension columns and
            // values before the write.
            this.AddExtendFieldCollect(ref field, ref value);

            // When the factory cannot open, erMsg is filled from BuildReturnMsg(1).
            if (!this.OpenFactory(false))
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Only an exception counts as failure, because the value returned by
                // Factory.Update is not checked. For ID 12 the condition is "Id=12".
                this.Factory.Update(DepartmentType.TableName, field, value, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // The cache entry for this ID, for example "DepartmentType.12", is removed on the
                // error path as well as after success.
                Cache.CacheData.Remove("DepartmentType." + this.ID.ToString());
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            Cache.CacheData.Remove("DepartmentType." + this.ID.ToString());

            return true;
        }
    }
}
