/*
 * Loads one row of the F8_Departments table into an object whose properties mirror the columns
 * listed in QueryFields. The parameterless Create builds an empty object directly, while the id,
 * DataRow and id-array overloads delegate to ServiceFactoryCreator. Both loading constructors end
 * in Init, which converts each column's text to the property type and substitutes a default when
 * conversion fails. Dispose and the finalizer only set a flag through _Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Service
{
    public class Department : Service.Base.Service, IDisposable
    {
        #region Identity Code

        /// <summary>
        /// 表名称
        /// </summary>
        public static string TableName = "F8_Departments";

        /// <summary>
        /// 查询所用的相关表字段集合
        /// </summary>
        public static string[] QueryFields = new string[]
        {
            "Id",
            "Name",
            "TypeId",
            "DataTime",
            "Address",
            "Telephone",
            "SaleTime",
            "Description",
            "RelePerson",
            "ImageUrl",
            "Mobile",
            "DepartNO",
            "StarLevel",
            "DepartDetailsPage",
            "Email",
            "TrafficRoute",
            "DeliveryExpense"
        };

        /// <summary>
        /// Set by _Dispose so that a second Dispose call or a later finalizer run does nothing
        /// more.
        /// </summary>
        private bool isDispose;//是否已经回收资源

        #endregion

        #region 实例成员


        public long TypeId
        {
            get;
            set;
        }

        public DateTime DataTime
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }
        public string Address
        {
            get;
            set;
        }
        public string Telephone
        {
            get;
            set;
        }
        public string SaleTime
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public string RelePerson
        {
            get;
            set;
        }
        public string ImageUrl
        {
            get;
            set;
        }
        public string Mobile
        {
            get;
            set;
        }
        /// <summary>
        /// 经销点编号
        /// </summary>
        public string DepartNO
        {
            get;
            set;
        }
        /// <summary>
        /// 评星等级
        /// </summary>
        public int StarLevel
        {
            get;
            set;
        }
        /// <summary>
        /// 经销点详情页面
        /// </summary>
        public string DepartDetailsPage
        {
            get;
            set;
        }
        public string Email
        {
            get;
            set;
        }

        /// <summary>
        /// 交通路线
        /// </summary>
        public string TrafficRoute
        {
            get;
            set;
        }

        /// <summary>
        /// 配送费
        /// </summary>
        public double DeliveryExpense
        {
            get;
            set;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        protected Department()
            : this(-1)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">ID</param>
        protected Department(long id)
        {
            // Set before any early return, so even an empty object created with id -1 carries the
            // table name.
            base.TableName = Department.TableName;
            // Non-positive ids, including the -1 from the parameterless constructor, skip the
            // query and Init entirely.
            if (id <= 0) { return; }
            // If the factory cannot be opened, the object is left unloaded.
            if (!OpenFactory(false)) { return; }
            DataTable _dt = null;
            try
            {
                // Init reads every column in QueryFields by name. Dropping a column from the list
                // makes the DataRow indexer in Init throw.
                _dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0);
            }
            catch (Exception _err)
            {
                // On a query error the factory is closed with true and the error recorded; the
                // object stays unloaded.
                CloseFactory(true);
                SitePublicFunction.RecordError(_err);
                return;
            }
            // On the success path the factory is closed with false before the result is examined.
            CloseFactory(false);
            // Only the first row is used; an id with no matching row leaves the object unloaded.
            if (_dt != null && _dt.Rows.Count > 0)
            {
                Init(_dt.Rows[0]);
                _dt.Dispose();
            }
            else if (_dt != null)
            {
                _dt.Dispose();
            }
        }

        protected Department(DataRow rowInfo)
        {
            base.TableName = Department.TableName;
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1.
            if (rowInfo == null)
            {
                ID = -1; //无效的ID
                return;
            }
            // DBNull turns into an empty string through ToString, so a null or non-numeric column
            // gives 0 here.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            TypeId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            // An empty or unparseable date falls back to the current time, formatted to the
            // second.
            DataTime = Shove._Convert.StrToDateTime(rowInfo["DataTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Address = rowInfo["Address"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            SaleTime = rowInfo["SaleTime"].ToString();
            Description = rowInfo["Description"].ToString();
            RelePerson = rowInfo["RelePerson"].ToString();
            ImageUrl = rowInfo["ImageUrl"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            DepartNO = rowInfo["DepartNO"].ToString();
            DepartDetailsPage = rowInfo["DepartDetailsPage"].ToString();
            Email = rowInfo["Email"].ToString();
            TrafficRoute = rowInfo["TrafficRoute"].ToString();
            // StarLevel and DeliveryExpense fall back to 0 when the text is not a number.
            StarLevel = Shove._Convert.StrToInt(rowInfo["StarLevel"].ToString(), 0);
            DeliveryExpense = Shove._Convert.StrToDouble(rowInfo["DeliveryExpense"].ToString(), 0);

        }
        #endregion

        #region 对象操作
        /// <summary>
        /// 创建新实例
        /// </summary>
        /// <returns></returns>
        public static Department Create()
        {
            // Bypasses ServiceFactoryCreator and returns a fresh, unloaded object.
            return new Department();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">标识</param>
        /// <returns></returns>
        public static new Department Create(long id)
        {
            // Hides the base Create(long) and goes through ServiceFactoryCreator instead of
            // calling the constructor directly.
            return ServiceFactoryCreator.Create<Department>(id, 3000);
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="rowInfo">配置参数</param>
        /// <returns></returns>
        public static new Department Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Department>(rowInfo, 3000);
        }
        /// <summary>
        /// 创建实例集合
        /// </summary>
        /// <param name="ids">标识集合</param>
        /// <returns></returns>
        public static new List<Department> Create(long[] ids)
        {
            // Batch load by table name, id list and the same QueryFields that Init depends on.
            return ServiceFactoryCreator.Create<Department, Department>(Department.TableName, ids, Department.QueryFields);
        }

        /// <summary>
        /// 析构函数,安全的回收资源
        /// </summary>
        ~Department()
        {
            _Dispose();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // The finalizer has nothing left to do once Dispose ran.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            // Only flips the flag; the class holds no other resources here.
            if (isDispose) { return; }
            isDispose = true;
        }

        #endregion

    }
}
