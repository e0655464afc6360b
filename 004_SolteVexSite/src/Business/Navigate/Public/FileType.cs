/*
 * Entity for one file category in table 6, holding tree position, device flags and static page
 * settings. All column reading is left to base.Init. This class only sets the table ID, loads one
 * row by ID, and supplies factories that pass 3600 * 29 to ServiceFactoryCreator. Current resolves
 * an instance from a query string parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{
    public class FileType : DataType, IDisposable
    {
        #region 定义字段名
        public static string[] QueryFields = new string[]{
        "Id",//编号
	    "NavigateId",//关联类别编号
        "DeviceP",
        "DeviceM",
        "DeviceW",
        "DeviceApp",
        "LastDevStatus",
	    "ParentId",//父分类编号
	    "HasChild",//是否拥有子节点
	    "Hierarchy",//层级
	    "ParentIDList",//所有父节ID
	    "isOpenChecked",//是否展开关闭状态
	    "AuditBrowsePage",//审核后查看页
	    "IsMust",//前台发布必填
	    "IsHide",//后台隐藏
        "HtmlSaveDirectory",
        "HtmlFileName"//生成静态文件
        };
        public static long TableID = 6;
        #endregion

        #region 构造函数
        /// <summary>
        /// Chains to the ID constructor with -1, which skips the database entirely.
        /// </summary>
        protected FileType()
            : this(-1)
        {
        }
        protected FileType(long id)
        {
            base.TableID = FileType.TableID;
            // OpenFactory is only reached for a positive ID, so the early return here has nothing
            // to close.
            if (id <= 0 || base.OpenFactory(false) == false)
            {
                base.ID = -1L;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = base.Factory.Open(base.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(FileType.QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                // Read failures close the factory with true and record the error. Init is then
                // skipped.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }
            this.CloseFactory(false);
            // No matching row leaves the object without Init, keeping its defaults.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            // base.Init is called directly, so only the columns the base class reads are filled.
            base.Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected FileType(DataRow rowInfo)
        {
            base.TableID = FileType.TableID;
            // A row from a batch query is likewise handed straight to base.Init.
            base.Init(rowInfo);
        }

        #endregion

        #region 重载静态方法
        public static FileType Create()
        {
            return new FileType();
        }
        public static FileType Create(long id)
        {
            // 3600 * 29 is 104400, far larger than the 3600 File passes for the same argument.
            return ServiceFactoryCreator.Create<FileType>(id, 3600 * 29);
        }
        public static new List<IDataType> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<FileType, IDataType>(TableID, ids, QueryFields);
        }
        public static new List<IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<FileType, IService>(TableID, ids, QueryFields);
        }
        public static FileType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<FileType>(rowInfo, 3600 * 29);
        }
        #endregion


        #region 析构
        ~FileType()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        bool isDispose = false;
        private void _Dispose()
        {
            if (isDispose == true)
            {
                return;
            }
            // Nothing is held to release. The flag only makes repeated calls do nothing.
            isDispose = true;
        }
        #endregion

        #region 方法

        public static FileType Current()
        {
            return Current("Id");
        }
        public static FileType Current(string urlFileParam)
        {
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlFileParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的URL参数:" + urlFileParam));
                // Uses the ID factory with -1 rather than the parameterless Create.
                return FileType.Create(-1);
            }
            FileType fileTypeClass = FileType.Create(id);
            // An ID below 1 means no record was found. The error is reported, but the object is
            // still returned.
            if (fileTypeClass.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的文件栏目:" + urlFileParam));
            }
            return fileTypeClass;
        }

        #endregion
    }
}
