/*
 * Maps one row of T_WXMaterial to an editable WeChat material object, loaded by id, from a
 * DataRow, or in bulk through ServiceFactoryCreator. Every load path ends in Init, which copies
 * the QueryFields columns into properties. Update writes the same columns, except Id, back by Id
 * and then drops the "WXMaterial.<id>" cache entry. The file's location on disk is the application
 * base directory plus WXMaterialCollection's save path for the material Type plus FileName; the
 * lazy FileSize getter and VerifyAdd both use it. Parent and Childrens follow the self-referencing
 * ParentId column.
 */
using System;
using System.IO;
using System.Data;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using static SolteVex.Site.Log.RuntimeLog;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using System.Collections.Generic;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.WeiXin
{
	/// <summary>
	/// 微信素材
    /// 说明:微信素材类
	/// </summary>
	public class WXMaterial : SolteVex.Site.Service.Base.Service
	{
        #region 成员变量
        /// <summary>
        /// 材料标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 微信标题
        /// </summary>
        public string WXIdentify { get; set; }
        /// <summary>
        /// 素材分类
        /// </summary>
        public SitePublicEnum.WXMessageType Type { get; set; }

        /// <summary>
        /// 默认图片ID
        /// </summary>
        public long ThumbnailId { get; set; }
        /// <summary>
        /// 用于显示的缩略图
        /// </summary>
        public WXThumbnail ThumbnailName
        {
            // Builds a new WXThumbnail from ThumbnailId on each read; nothing is kept on the
            // instance.
            get { return WXThumbnail.Create(ThumbnailId); }
        }
        /// <summary>
        /// 文件名,
        /// 注意:设置该属性同时FileSize一并清空,再次调用FileSize的时候重新生成
        /// 如不手动清空FileSize,需要首先设置FileSize然后再设置该属性
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set
            {
                // The cached size is cleared unless it equals the new value, so the next FileSize
                // read recomputes it from disk; Init relies on this by setting FileName before
                // assigning _FileSize.
                if (_FileSize != value) _FileSize = string.Empty;
                _FileName = value;
            }
        }
        /// <summary>
        /// 素材大小,自动换算
        /// </summary>
        public string FileSize
        {
            get
            {
                // Computed only when no size is cached and a file name exists. The size is whole
                // kilobytes, truncated: 2,600 bytes gives 2600/1024 = 2, stored as "2K".
                // FileInfo.Length throws if the file is absent, so this read expects the file to
                // exist.
                if (string.IsNullOrEmpty(_FileSize) && !string.IsNullOrEmpty(FileName))
                {
                    string filePath = AppDomain.CurrentDomain.BaseDirectory + WXMaterialCollection.Create().GetWXMaterialSavePath(Type) + FileName;
                    FileInfo fileInfo = new FileInfo(filePath);
                    _FileSize = (fileInfo.Length / 1024) + "K";
                }
                return _FileSize;
            }
        }
        /// <summary>
        /// 外链URL
        /// </summary>
        public string DetailUrl { get; set; }
        /// <summary>
        /// 图文简介
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 编辑时间
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { this._DateTime = value; }
        }

        /// <summary>
        /// New objects default to the time they were constructed; Init replaces this with the
        /// stored value.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        private string _FileName = string.Empty;
        private string _FileSize = string.Empty;

        /// <summary>
        /// Stays -1 until loaded; Init sets 0 for an unparsable column, and both count as no parent
        /// because Parent treats any value below 1 that way.
        /// </summary>
        private long _ParentId = -1;
        /// <summary>
        /// 父素材ID(自关联模式)
        /// </summary>
        public long ParentId 
        {
            get
            {
                return this._ParentId;
            }
            set
            {
                this._ParentId = value;
            }
        }

        /// <summary>
        /// 获取父素材
        /// 若没有父素材则返回null
        /// </summary>
        public WXMaterial Parent 
        {
            get
            {
                if (this.ParentId < 1)
                {
                    return null;
                }
                // Runs a fresh database load through Create(long) on every read; the result is not
                // kept.
                return WXMaterial.Create(ParentId);
            }
        }

        private List<WXMaterial> _Childrens = null;
        /// <summary>
        /// 获取对象的子类(自关联模式)
        /// </summary>
        public List<WXMaterial> Childrens 
        {
            get
            {
                // Loaded once per instance by querying rows whose ParentId equals this ID; the
                // error message is discarded, and later changes to the children are not seen by
                // this instance.
                if (this._Childrens == null)
                {
                    string erMsg = string.Empty;
                    this._Childrens = WXMaterialCollection.Create().ChildrensByObject("ParentId=" + this.ID, string.Empty, 0, 0, out erMsg);
                }
                return this._Childrens;
            }
        }

        #endregion

        protected WXMaterial()
            : base()
        {
            base.TableName = TableName;
        }

        protected WXMaterial(long id)
            : base()
		{
            base.TableName = TableName;

            // An invalid id or a failed factory open sets ID to -1; a query error or a missing row
            // returns without calling Init, so no properties are filled.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

			DataTable dt = null;
			try
			{
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
			}
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
			}
			CloseFactory(false);

			if (dt == null || dt.Rows.Count == 0) return;
			Init(dt.Rows[0]);

            dt.Dispose();
		}

        protected WXMaterial(DataRow rowInfo)
        {
            base.TableName = TableName;
            Init(rowInfo);
        }

        /// <summary>
        /// 创建一个新记录,操作完毕请调用Update
        /// </summary>
        public static WXMaterial Create()
        {
            return new WXMaterial();
        }

        public static WXMaterial Create(long id)
        {
            return new WXMaterial(id);
        }

        public static List<WXMaterial> Create(long[] ids)
        {
            // Bulk load for the given ids, delegated to ServiceFactoryCreator with this class's
            // TableID and QueryFields.
            return ServiceFactoryCreator.Create<WXMaterial, WXMaterial>(TableID, ids, QueryFields);
        }

        public static WXMaterial Create(DataRow rowInfo)
        {
            return new WXMaterial(rowInfo);
        }

        #region 释放非托管资源
        ~WXMaterial()
        {
            _Dispose();
        }
        #endregion

        #region IDisposable 成员
        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;

        /// <summary>
        /// Only sets a flag, so repeated calls return early; it releases nothing, and Dispose also
        /// stops the finalizer from running.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// 初始化对象
        /// </summary>
        public void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            // Unparsable values fall back to defaults: Id 0, DateTime the current time, Type News,
            // ThumbnailId and ParentId 0.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Title = rowInfo["Title"].ToString();
            WXIdentify = rowInfo["WXIdentify"].ToString();
            Type = (SitePublicEnum.WXMessageType)_Convert.StrToInt(rowInfo["Type"].ToString(), (int)SitePublicEnum.WXMessageType.News);
            ThumbnailId = _Convert.StrToInt(rowInfo["ThumbnailId"].ToString(), 0);
            FileName = rowInfo["FileName"].ToString();
            // Set after FileName on purpose: the FileName setter may clear _FileSize, so the
            // stored size is written last and no disk read is needed later.
            _FileSize = rowInfo["FileSize"].ToString();
            DetailUrl = rowInfo["DetailUrl"].ToString();
            Description = rowInfo["Description"].ToString();
            ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
        }
        
        /// <summary>
        /// 更新素材
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // Fails with erMsg set when ID is below 1.
            if (!VerifyUpdate(out erMsg)) return false;

            FieldCollect fc = new FieldCollect(new string[]
            {
                "DateTime","Title","WXIdentify","Type","ThumbnailId","FileName","FileSize"
                ,"DetailUrl","Description", "ParentId"
            });
            // Reading FileSize here computes it from disk when it is empty, so the stored size
            // then comes from the file itself.
            FieldValueCollect fvc = new FieldValueCollect(new object[]
            {
                SitePublicFunction.FormatDateTimeToString(DateTime),Title, WXIdentify,(int)Type,ThumbnailId,FileName,FileSize,
                DetailUrl,Description,ParentId
            });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // A write that matches no row counts as failure and returns the message from
                // BuildReturnMsg(1).
                if (Factory.Update(TableName, fc, fvc, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            finally
            {
                // Runs on every exit from the try block, success or failure, so the cached copy
                // under "WXMaterial.<ID>" is dropped in each case.
                CacheData.Remove("WXMaterial." + ID);
            }

            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 验证更新
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证添加
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            
            // Only a negative ID is rejected, such as an object whose load set ID to -1; ID 0
            // passes.
            if (ID < 0)
            {
                erMsg = "无效的操作";
                return false;
            }

            // File checks run only when FileName is set: the file must exist under the type's save
            // path, and its length in bytes must not exceed GetWXMaterialMaxSize for the type.
            if (!string.IsNullOrEmpty(FileName))
            { 
                WXMaterialCollection collection = WXMaterialCollection.Create();

                string filePath = AppDomain.CurrentDomain.BaseDirectory + collection.GetWXMaterialSavePath(this.Type) + FileName;
                FileInfo file = new FileInfo(filePath);
                if (!file.Exists)
                {
                    erMsg = "文件不存在";
                    SolteVex.Site.Log.RuntimeLog.Write.Error("添加素材失败,原因 -->文件:" + filePath + "不存在");
                    return false;
                }
                if (file.Length > collection.GetWXMaterialMaxSize(this.Type))
                {
                    erMsg = "上传的素材超过规定大小";
                    SolteVex.Site.Log.RuntimeLog.Write.Error("添加素材失败,原因:" + erMsg);
                    return false;
                }
            }
            return true;
        }

		#region 通用对象构架
		/// <summary>
		/// 对象主键ID
		/// </summary>
		public static long TableID = 96;

		/// <summary>
		/// 对象映射的数据表名
		/// </summary>
		public static string TableName = "T_WXMaterial";

		/// <summary>
		/// 对象映射的数据表索引字段
		/// </summary>
		public static string[] QueryFields = new string[]
			{
				"Id","DateTime","Title","WXIdentify","Type","ThumbnailId","FileName","FileSize"
                ,"DetailUrl","Description","ParentId"
			};
		#endregion
	}
}
