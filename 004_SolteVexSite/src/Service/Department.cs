/*
 * Holds one row of F8_Departments as typed properties. The id constructor opens the database
 * factory, reads the row with that Id, closes the factory and copies the first row into the
 * properties through Init. A supplied DataRow is copied directly. The static Create overloads are
 * the public entry points, because the constructors are protected. Create with no arguments builds
 * an empty instance. The id, row and id-array overloads go through ServiceFactoryCreator with the
 * Department cache dependency key or the table name and QueryFields. Dispose and the finalizer
 * only set a flag that stops a second run.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Shove;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Service.Base;

using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 组织机构Service
    /// </summary>
    public class Department : Base.Service, IDisposable
    {
        #region 表定义、查询字段定义
        /// <summary>
        ///表名
        /// </summary>
        public static string TableName = "F8_Departments";

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] {
									"Id",   
									"Name"   ,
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
        #endregion

        /// <summary>
        /// Set by the first _Dispose call, whether from Dispose or the finalizer, so later calls
        /// return at once.
        /// </summary>
        private bool isDispose;

        #region public Properties
        /// <summary>
        /// 门店类型
        /// </summary>
        public Int64 TypeId { set; get; }
        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime DataTime { set; get; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public String Name { set; get; }
        /// <summary>
        /// 门店地址
        /// </summary>
        public String Address { set; get; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public String Telephone { set; get; }
        /// <summary>
        /// 营业时间
        /// </summary>
        public String SaleTime { set; get; }
        /// <summary>
        /// 门店简介
        /// </summary>
        public String Description { set; get; }
        /// <summary>
        /// 联系人
        /// </summary>
        public String RelePerson { set; get; }
        /// <summary>
        /// 门店图片
        /// </summary>
        public String ImageUrl { set; get; }
        /// <summary>
        /// 客户端推送地址
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string DepartNO { get; set; }
        /// <summary>
        /// 服务星级
        /// </summary>
        public int StarLevel { get; set; }
        /// <summary>
        /// 展示页面
        /// </summary>
        public string DepartDetailsPage { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 交通路线
        /// </summary>
        public string TrafficRoute { get; set; }
        /// <summary>
        /// 快递费用
        /// </summary>
        public double DeliveryExpense { get; set; }
        #endregion

        #region 初始化、构造函数
        /// <summary>
        /// 初始化
        /// </summary>
        protected Department()
            : this(-1)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="id">门店ID</param>
        protected Department(Int64 id)
        {
            // Set before any early return, so even an instance built with an id of 0 or less
            // carries the table name.
            base.TableName = Department.TableName;
            // An id of 0 or less, which includes the -1 from the parameterless constructor, skips
            // the database. All properties keep their type defaults.
            if (id <= 0)
            {
                return;
            }

            // If the factory cannot be opened, the instance is returned unloaded and no error is
            // recorded.
            if (!OpenFactory(false))
            {
                return;
            }

            DataTable data = null;
            try
            {
                // The last two arguments are 0, 0, the same pair the other list reads in this code
                // use to request all matching rows.
                data = Factory.Open(TableName,
                                      new FieldCollect(QueryFields),
                                      "Id=" + id,
                                      string.Empty,
                                      0,
                                      0);
            }
            catch (Exception e)
            {
                // The failure path closes with true and the success path below with false; every
                // factory use in this code keeps that pairing.
                CloseFactory(true);

                SitePublicFunction.RecordError(e);
                return;
            }

            // The factory is closed before the rows are checked, so it is not held open while the
            // properties are filled.
            CloseFactory(false);

            // No matching row leaves the instance unloaded with default properties, just like a
            // failed open.
            if (data == null || data.Rows.Count <= 0)
            {
                if (data != null)
                {
                    data.Dispose();
                }
                return;
            }

            // Only the first matching row is copied.
            Init(data.Rows[0]);

            data.Dispose();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">门店数据行</param>
        protected Department(DataRow rowInfo)
        {
            base.TableName = Department.TableName;
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">门店数据行</param>
        private void Init(DataRow rowInfo)
        {
            // A null row marks the instance as not found by setting ID to -1.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            // Numeric columns go through ToString and then a parse with a fallback. A DBNull cell
            // becomes an empty string, so it ends up as 0 instead of throwing.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.TypeId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            // An empty or unparsable DataTime falls back to the current time, formatted and parsed
            // again, so a blank cell reads as "now".
            this.DataTime = _Convert.StrToDateTime(rowInfo["DataTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.Address = rowInfo["Address"].ToString();
            this.Telephone = rowInfo["Telephone"].ToString();
            this.SaleTime = rowInfo["SaleTime"].ToString();
            this.Description = rowInfo["Description"].ToString();
            this.RelePerson = rowInfo["RelePerson"].ToString();
            this.ImageUrl = rowInfo["ImageUrl"].ToString();
            this.Mobile = rowInfo["Mobile"].ToString();
            this.DepartNO = rowInfo["DepartNO"].ToString();
            this.DepartDetailsPage = rowInfo["DepartDetailsPage"].ToString();
            this.Email = rowInfo["Email"].ToString();
            this.TrafficRoute = rowInfo["TrafficRoute"].ToString();
            this.StarLevel = _Convert.StrToInt(rowInfo["StarLevel"].ToString(), 0);
            this.DeliveryExpense = _Convert.StrToDouble(rowInfo["DeliveryExpense"].ToString(), 0);
        }
        #endregion

        #region Create
        /// <summary>
        /// 获取门店实例
        /// </summary>
        /// <returns></returns>
        public static Department Create()
        {
            // Builds an unloaded instance through the id constructor with -1, so nothing is read
            // from the database.
            return new Department();
        }

        /// <summary>
        /// 获取门店实例
        /// </summary>
        /// <param name="id">门店ID</param>
        /// <returns></returns>
        public static Department Create(Int64 id)
        {
            // Goes through ServiceFactoryCreator with the Department cache dependency key instead
            // of calling the id constructor directly.
            return ServiceFactoryCreator.Create<Department>(id, SitePublicEnum.CacheDependencyKey.Department);
        }

        /// <summary>
        /// 获取门店实例
        /// </summary>
        /// <param name="rowInfo">门店数据行</param>
        /// <returns></returns>
        public static Department Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Department>(rowInfo, SitePublicEnum.CacheDependencyKey.Department);
        }

        /// <summary>
        /// 获取门店列表
        /// </summary>
        /// <param name="ids">ID数组</param>
        /// <returns></returns>
        public static List<Department> Create(Int64[] ids)
        {
            // Builds a list from the ids using this table name and QueryFields.
            return ServiceFactoryCreator.Create<Department, Department>(Department.TableName, ids, QueryFields);
        }
        #endregion

        #region 垃圾回收
        /// <summary>
        /// 垃圾回收
        /// </summary>
        ~Department()
        {
            // Only runs _Dispose, which only sets the flag.
            _Dispose();
        }
        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // The finalizer is no longer needed once Dispose has run, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }
        #endregion
    }
}
