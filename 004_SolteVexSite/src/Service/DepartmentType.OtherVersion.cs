/*
 * Defines the department category service over F8_DepartmentsTypes. Each object holds Id, Name,
 * ParentId and Order, is loaded by id or from a row, and fetches its child categories lazily
 * through DepartmentTypeCollection by ParentId. Verification requires a non-empty name and a
 * ParentId of at least -1. Update writes the three columns plus any extension fields, then drops
 * the category's cache entry.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

/************************************************************
部门类别服务定义
 
************************************************************/

namespace SolteVex.Site.Service
{
    public class DepartmentType : Base.Service, IDisposable
    {
        public static string TableName = "F8_DepartmentsTypes";
        public static string[] QueryFields = new string[] { "Id", "Name", "ParentId", "Order" };

        /// <summary>
        /// 上级部门类别id
        /// </summary>
        public long ParentId
        {
            get;
            set;
        }

        /// <summary>
        /// 部门类别名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        {
            get;
            set;
        }

        /// <summary>
        /// Public backing field for Childrens. Null means not loaded yet, so setting it to null
        /// forces the next read to query again.
        /// </summary>
        public List<DepartmentType> _Childrens = null;

        public List<DepartmentType> Childrens
        {
            get
            {
                // The first read queries children whose ParentId equals this ID, with no order and
                // zero range arguments, and keeps the result. The error message is discarded, and
                // a null result is queried again on the next read.
                if (_Childrens != null)
                    return _Childrens;
                string erMsg = string.Empty;
                _Childrens = DepartmentTypeCollection
                    .Create()
                    .ChildrensByObject("ParentId=" + this.ID,
                         string.Empty,
                         0,
                         0,
                        out erMsg);
                return _Childrens;
            }
        }

        private bool isDispose = false;

        #region 构造

        protected DepartmentType()
            : this(-1)
        {
        }

        /// <summary>
        /// A non-positive id, a failed open, an exception or a missing row all return without
        /// setting ID. Only a null row passed to Init sets it to -1.
        /// </summary>
        protected DepartmentType(long id)
        {
            base.TableName = DepartmentType.TableName;

            if (id <= 0)
                return;
            if (!base.OpenFactory(false))
                return;
            DataTable dt = null;
            try
            {
                dt = Factory.Open(DepartmentType.TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                base.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            base.CloseFactory(false);
            if ((dt == null) || (dt.Rows.Count <= 0))
            {
                if (dt != null)
                    dt.Dispose();
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected DepartmentType(DataRow rowInfo)
        {
            base.TableName = DepartmentType.TableName;
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            // An Id or Order value that fails to parse becomes 0, not -1.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 0);
        }

        #endregion

        #region 函数
        public static DepartmentType Create()
        {
            return new DepartmentType();
        }

        public static DepartmentType Create(long id)
        {
            // Passes SitePublicEnum.无效用户 as the second argument.
            DepartmentType ret = ServiceFactoryCreator.Create<DepartmentType>(id, SitePublicEnum.无效用户);
            return ret;
        }

        public static DepartmentType Create(DataRow rowInfo)
        {
            DepartmentType ret = ServiceFactoryCreator.Create<DepartmentType>(rowInfo, SitePublicEnum.无效用户);
            return ret;
        }

        public static List<DepartmentType> Create(long[] ids)
        {
            // This list builder is keyed by table name, not table id, and returns DepartmentType
            // elements directly.
            return ServiceFactoryCreator.Create<DepartmentType, DepartmentType>(DepartmentType.TableName, ids, DepartmentType.QueryFields);
        }

        ~DepartmentType()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose) return;
            this.isDispose = true;
        }
        #endregion

        /// <summary>
        /// 添加时数据合法性检查
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // ParentId values of -1 and 0 both pass; only values below -1, such as -2, fail. On
            // success erMsg holds a success message rather than an empty string, so callers must
            // test the return value.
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
        /// 更新时数据合法性检查
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            // Same rules as VerifyAdd. On success erMsg is "更新验证成功".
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

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;
            // The three base columns come first. AddExtendFieldCollect receives both collections
            // by ref, so it can extend or replace them before the write.
            FieldCollect fc = new FieldCollect(new string[] { "Name", "ParentId", "Order" });
            FieldValueCollect vc = new FieldValueCollect(new object[] { Name, ParentId, Order });
            AddExtendFieldCollect(ref fc, ref vc);
            // This path opens the factory with false, and closes with true only on an exception.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                return false;
            }
            try
            {
                Factory.Update(DepartmentType.TableName, fc, vc, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The cache entry for this category is removed whether or not the update
                // succeeds.
                CacheData.Remove(string.Concat("DepartmentType.", this.ID));
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            CacheData.Remove(string.Concat("DepartmentType.", this.ID));
            return true;
        }
    }
}
