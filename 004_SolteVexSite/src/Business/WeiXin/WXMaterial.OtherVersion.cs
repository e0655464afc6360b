/*
 * Loads one row of the T_WXMaterial table into an object, exposes its columns as properties and
 * writes them back. A row arrives through a Create factory, by id, by an id array or from a
 * DataRow, and every path ends in Init, which copies the columns into the properties. FileSize and
 * Childrens are filled lazily and kept in fields, while Parent and ThumbnailName load a fresh
 * object on every read. Update checks VerifyUpdate, writes every column except Id and then drops
 * the cached entry for this id. VerifyAdd checks the id and, when a file name is set, the file on
 * disk under the save path for the current Type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.WeiXin
{
    public class WXMaterial : SolteVex.Site.Service.Base.Service
    {
        #region IDataBaseInfo 成员

        /// <summary>
        /// Passed with the id array to ServiceFactoryCreator when several rows are built at once.
        /// </summary>
        public static long TableID = 96;
        public static string TableName = "T_WXMaterial";
        /// <summary>
        /// Column list for every read, and Init expects each of these names to be present in the
        /// row it is given.
        /// </summary>
        public static string[] QueryFields = new string[]
		{
			"Id","DateTime","Title","WXIdentify","Type","ThumbnailId","FileName","FileSize","DetailUrl","Description","ParentId"
		};

        #endregion

        private DateTime _DateTime = DateTime.Now;
        private string _FileName = string.Empty;
        private string _FileSize = string.Empty;
        /// <summary>
        /// Stays -1 until Init runs. Init falls back to 0, and Parent treats both as having no
        /// parent.
        /// </summary>
        private long _ParentId = -1;

        #region 构造函数及资源释放

        protected WXMaterial()
        {
            base.TableName = WXMaterial.TableName;
        }

        protected WXMaterial(long id)
        {
            base.TableName = WXMaterial.TableName;
            // Ids of zero or below, or a failed connection, leave the object marked with ID -1 and
            // skip the query.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On a query failure the factory is closed with true, the error is logged and the
                // object keeps its defaults.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);
            // An id with no matching row is not marked -1 and simply keeps the default property
            // values.
            if (dt == null || dt.Rows.Count == 0)
                return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected WXMaterial(DataRow rowInfo)
        {
            base.TableName = WXMaterial.TableName;
            Init(rowInfo);
        }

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
            // Builds one object per id in a single batch through the shared factory helper rather
            // than one query per id.
            return ServiceFactoryCreator.Create<WXMaterial, WXMaterial>(TableID, ids, QueryFields);
        }

        public static WXMaterial Create(DataRow rowInfo)
        {
            return new WXMaterial(rowInfo);
        }

        ~WXMaterial()
        {
            // The finalizer and Dispose share _Dispose, whose flag turns every call after the
            // first into a no-op.
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;

        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;

        }

        #endregion

        #region IDataBaseInfo 成员

        public void Init(DataRow rowInfo)
        {
            // A null row marks the object as invalid with ID -1 instead of throwing.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // An unparsable date falls back to the current time, formatted and then parsed back.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Title = rowInfo["Title"].ToString();
            WXIdentify = rowInfo["WXIdentify"].ToString();
            // A missing or non-numeric Type column becomes WXMessageType.Text.
            Type =(SitePublicEnum.WXMessageType)_Convert.StrToInt(rowInfo["Type"].ToString(),(int) SitePublicEnum.WXMessageType.Text);
            ThumbnailId = _Convert.StrToInt(rowInfo["ThumbnailId"].ToString(), 0);
            // FileName is set through its property before _FileSize, because that setter may clear
            // _FileSize and would otherwise wipe the stored size.
            FileName = rowInfo["FileName"].ToString();
            _FileSize = rowInfo["FileSize"].ToString();
            DetailUrl = rowInfo["DetailUrl"].ToString();
            Description = rowInfo["Description"].ToString();
            ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
        }

        #endregion

        #region 属性

        /// <summary>
        ///处理时间
        /// </summary>
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }

        /// <summary>
        ///文章标题
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        ///微信号
        /// </summary>
        public string WXIdentify
        {
            get;
            set;
        }
        /// <summary>
        ///回复类型
        /// </summary>
        public SitePublicEnum.WXMessageType Type
        {
            get;
            set;
        }

        /// <summary>
        ///缩略图ID
        /// </summary>
        public long ThumbnailId
        {
            get;
            set;
        }

        /// <summary>
        ///缩略图名
        /// </summary>
        public WXThumbnail ThumbnailName
        {
            get
            {
               // A new object is loaded from ThumbnailId on each read with no caching, so repeated
               // reads query repeatedly.
               return WXThumbnail.Create(ThumbnailId);
            }
        }

        /// <summary>
        ///素材路径
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                // When _FileSize is cleared here, the next FileSize read measures the file on disk
                // again.
                if (_FileSize != value)
                {
                    _FileSize = string.Empty;
                }
                _FileName = value;
            }
        }

        /// <summary>
        ///文件大小
        /// </summary>
        public string FileSize
        {
            get
            {
                // Only measures when no size is held and a file name exists, so an empty FileName
                // yields an empty string.
                if (string.IsNullOrEmpty(_FileSize) && (!string.IsNullOrEmpty(FileName)))
                {
                    // The path is the application base directory, then the save folder for this
                    // Type from the collection, then FileName.
                    string fileName = AppDomain.CurrentDomain.BaseDirectory + WXMaterialCollection.Create().GetWXMaterialSavePath(Type) + FileName;
                    FileInfo fi = new FileInfo(fileName);
                    // Integer division truncates, so 1500 bytes gives "1K" and 500 bytes gives
                    // "0K".
                    _FileSize = (fi.Length / 1024).ToString() + "K";
                }
                return _FileSize;
            }
        }

        /// <summary>
        ///回复路径(有该项优先进入，无该项看是否有文件，无文件路径进入图文项)
        /// </summary>
        public string DetailUrl
        {
            get;
            set;
        }

        /// <summary>
        ///简要说明
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        ///父ID(父ID大于0时为子记录,不展示)
        /// </summary>
        public long ParentId
        {
            get 
            {
                return _ParentId;
            }
            set
            {
                _ParentId = value;
            }
        }

        /// <summary>
        /// 通过子获取父对象
        /// </summary>
        public WXMaterial Parent
        {
            get 
            {
                // Any ParentId below 1, including the defaults -1 and 0, means this is a top-level
                // record.
                if (ParentId < 1)
                {
                    return null;
                }
                else
                {
                    // Loads the parent afresh on each access through the id constructor.
                    return Create(ParentId);
                }
            }
        }

        private List<WXMaterial> _Childrens;
        /// <summary>
        /// 通过父获取子
        /// </summary>
        public List<WXMaterial> Childrens
        {
            get 
            {
                // Queried once per instance on first access, so children added or changed later
                // are not seen by this object.
                if (_Childrens == null)
                {
                    string qu = string.Empty;
                    _Childrens = WXMaterialCollection.Create().ChildrensByObject("ParentId=" + ID, string.Empty, 0, 0, out qu);
                }
                return _Childrens;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Stops before any database work when ID is below 1.
            if (!VerifyUpdate(out erMsg))
                return false;
            Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
			"DateTime","Title","WXIdentify","Type","ThumbnailId","FileName","FileSize","DetailUrl","Description","ParentId"
			});
            // Values must stay in the same order as the field names above. Reading FileSize here
            // can measure the file on disk.
            Shove.DatabaseFactory.Factory.FieldValueCollect fvc = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
				SitePublicFunction.FormatDateTimeToString(this.DateTime),this.Title,this.WXIdentify, (int)this.Type,this.ThumbnailId,this.FileName,this.FileSize,this.DetailUrl,this.Description,this.ParentId
			});
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SystemEnum.ReturnType.CanNotConnectToDataBase_1);
                return false;
            }
            try
            {
                // Zero affected rows, such as an id with no row, is reported with the same message
                // as a failed connection.
                if (Factory.Update(TableName, fc, fvc, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg((int)SystemEnum.ReturnType.CanNotConnectToDataBase_1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            finally
            {
                // Runs on success, failure and exception alike, so the cache entry for this id is
                // always dropped after an attempted write.
                CacheData.Remove("WXMaterial." + ID);
            }
            // Reached only on success, where the factory is closed with false.
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 验证更新页面的字段合法性
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Unsaved objects and those marked -1 both have ID below 1 and are rejected.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证添加页面的字段合法性
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Only negative ids are rejected, so an id of 0 passes this check.
            if (ID<0)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (!string.IsNullOrEmpty(FileName))
            {
                WXMaterialCollection collect = WXMaterialCollection.Create();
                // Built the same way as the path in FileSize, so validation and size measurement
                // look at the same file.
                string fileName = AppDomain.CurrentDomain.BaseDirectory + collect.GetWXMaterialSavePath(Type) + FileName;
                FileInfo fi = new FileInfo(fileName);
                if (!fi.Exists)
                {
                    erMsg = "文件不存在";
                    SolteVex.Site.Log.RuntimeLog.Write.Error("添加素材失败,原因 -->文件:" + fileName + "不存在");
                    return false;
                }
                // The byte length is compared with the limit the collection gives for this Type.
                if (fi.Length > collect.GetWXMaterialMaxSize(Type))
                {
                    erMsg = "上传的素材超过规定大小";
                    SolteVex.Site.Log.RuntimeLog.Write.Error("添加素材失败,原因:" + erMsg);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
