/*
 * Manages the rows of the WeChat material table together with the matching permanent materials on
 * WeChat, the local media files and the cache entries. Connection handling comes from DBFactory:
 * each database operation opens the factory, runs one insert, query, update or delete, and closes
 * it with true after an exception or false otherwise. Adding uploads the local file to WeChat
 * first and stores the returned identifier in the row. Removing first reads the matching
 * materials, then deletes the rows, then deletes each material's remote copy, thumbnail, local
 * files and cache entry. The path and size helpers map a message type to its folder under the
 * application base directory and its byte limit.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove.Gateways.Weixin.Gongzhong;
using System;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信素材类WXMaterial的集合类
    /// 命名空间： SolteVex.Site.Business.WeiXin
    /// 功能描述： 微信素材类WXMaterial的集合类
    /// </summary>
    public class WXMaterialCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<WXMaterial>
    {

        /// <summary>
        /// 默认构造函数
        /// </summary>
        protected WXMaterialCollection()
        {

        }
        /// <summary>
        /// 返回当前类的实例对象
        /// </summary>
        /// <returns>返回当前WXMaterialCollection类的实例对象</returns>
        public static WXMaterialCollection Create()
        {
            // The constructor is protected, so outside subclasses an instance is obtained only
            // through this method.
            return new WXMaterialCollection();
        }


        /// <summary>
        /// 添加素材
        /// <param name="t">素材<see cref="WXMaterial"/></param>
        /// <returns>添加失败返回null</returns>
        /// </summary>
        public WXMaterial Add(WXMaterial t, out string erMsg)
        {
            erMsg = string.Empty;

            // If VerifyAdd fails, null is returned and erMsg keeps the message VerifyAdd set.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Only video, voice and image files are uploaded; other types, image-text included, go
            // straight to the insert with whatever WXIdentify they already carry.
            if (t.Type == SitePublicEnum.WXMessageType.视频 ||
                t.Type == SitePublicEnum.WXMessageType.语音 ||
                t.Type == SitePublicEnum.WXMessageType.图片)
            {
                string uploadIdentify = string.Empty;
                // The file must already sit at BaseDirectory + type folder + FileName, for example
                // BaseDirectory + "Private/WeiXin/Video/" + "a.mp4".
                string uploadFilePath = AppDomain.CurrentDomain.BaseDirectory + GetWXMaterialSavePath(t.Type) + t.FileName;
                try
                {
                    // A false result returns null, with erMsg taken from the upload call.
                    if (!WeiXinFactory.Create().UploadPermanenceFileMaterial(uploadFilePath, t.Type, out  uploadIdentify, out erMsg))
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only logged as a warning, and erMsg is not set in this
                    // catch.
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("添加素材,上传媒体文件"+ t.Type +"失败" ,ex);
                    return null;
                }
                // The remote identifier is saved with the row; Remove later passes it to
                // DeletePermanenceMaterial.
                t.WXIdentify = uploadIdentify;
            }
            // The ten column names and the ten values below are matched by position, so a new
            // column needs its value at the same index.
            FieldCollect fields = new FieldCollect(
                  new string[]{
                       "DateTime",
                       "Title",
                       "WXIdentify",
                       "Type",
                       "ThumbnailId",
                       "FileName",
                       "FileSize",
                       "DetailUrl",
                       "Description",
                       "ParentId"
                          });

            // DateTime is stored as the string from FormatDateTimeToString, and Type is stored as
            // its int value.
            FieldValueCollect values = new FieldValueCollect(
                        new object[]{
                           SitePublicFunction.FormatDateTimeToString(t.DateTime),
                           t.Title,
                           t.WXIdentify,
                           (int)t.Type,
                           t.ThumbnailId,
                           t.FileName,
                           t.FileSize,
                           t.DetailUrl,
                           t.Description,
                           t.ParentId
                           });

            // If the factory cannot be opened, erMsg gets the generic system-error message and
            // null is returned.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return null;
            }
            try
            {

                // Insert returns the new row id, which is set on t; the same object is then
                // returned.
                t.ID = Factory.Insert(WXMaterial.TableName, fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 添加视频素材
        /// <param name="t">素材<see cref="WXMaterial"/></param>
        /// <param name="vdTitle">视频素材标题</param>
        /// <param name="vdDesc">视频素材描述</param>
        /// <returns>添加失败返回null</returns>
        /// </summary>
        public WXMaterial Add(WXMaterial t, string vdTitle, string vdDesc, out string erMsg)
        {
            erMsg = string.Empty;

            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // Only video is uploaded here, through the video call that also takes a title and
            // description. Image or voice material passed to this overload is inserted without any
            // upload.
            if (t.Type == SitePublicEnum.WXMessageType.视频)
            {
                string uploadIdentify = string.Empty;
                string uploadFilePath = AppDomain.CurrentDomain.BaseDirectory + GetWXMaterialSavePath(t.Type) + t.FileName;
                try
                {
                    if (!WeiXinFactory.Create().UploadPermanenceVideoMaterial(uploadFilePath, t.Type, vdTitle, vdDesc, out  uploadIdentify, out erMsg))
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("添加素材,上传媒体文件" + t.Type + "失败", ex);
                    return null;
                }
                t.WXIdentify = uploadIdentify;
            }
            // This uses the same column and value layout as the other Add overload.
            FieldCollect fields = new FieldCollect(
                  new string[]{
                       "DateTime",
                       "Title",
                       "WXIdentify",
                       "Type",
                       "ThumbnailId",
                       "FileName",
                       "FileSize",
                       "DetailUrl",
                       "Description",
                       "ParentId"
                          });

            FieldValueCollect values = new FieldValueCollect(
                        new object[]{
                           SitePublicFunction.FormatDateTimeToString(t.DateTime),
                           t.Title,
                           t.WXIdentify,
                           (int)t.Type,
                           t.ThumbnailId,
                           t.FileName,
                           t.FileSize,
                           t.DetailUrl,
                           t.Description,
                           t.ParentId
                           });

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return null;
            }
            try
            {

                t.ID = Factory.Insert(WXMaterial.TableName, fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 查询“结果为对象集合”的子项
        /// </summary>
        /// <param name="condition">用于检索数据的条件</param>
        /// <param name="order">用于排序数据的条件</param>
        /// <param name="beginIndex">指定范围的起始索引（0为基数）,0表示第一行</param>
        /// <param name="pageSize">要检索的行数</param>
        /// <returns>成功返回一个集合，失败返回null</returns>
        public List<WXMaterial> ChildrensByObject(string condition, string order, int beginIndex, int pageSize,out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            // Results differ by failure: an open failure gives null, while a query exception or an
            // empty result gives an empty list, so callers must handle both.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return null;
            }
            try
            {
                // Only the Id column is read; full objects are built from the ids afterwards by
                // WXMaterial.Create.
                dt = Factory.Open(WXMaterial.TableName,
                new FieldCollect(new string[]{"Id"}),
                condition,
                order,
                beginIndex,
                pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return new List<WXMaterial>();
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                return new List<WXMaterial>();
            }
            else
            {
                int i = 0;
                long[] ids = new long[dt.Rows.Count];
                foreach (DataRow row in dt.Rows)
                {
                    // An Id that fails to parse becomes 0 in the id array.
                    ids[i++] = Shove._Convert.StrToLong(row["Id"].ToString(), 0);
                }
                //释放内存
                dt.Dispose();
                return WXMaterial.Create(ids);
            }
        }


        /// <summary>
        /// 查询“结果为DataTable”的子项
        /// </summary>
        /// <param name="condition">用于检索数据的条件</param>
        /// <param name="order">用于排序数据的条件</param>
        /// <param name="beginIndex">指定范围的起始索引（0为基数）,0表示第一行</param>
        /// <param name="pageSize">要检索的行数</param>
        /// <returns>成功返回一个DataTable，失败返回null</returns> 
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize,out string erMsg)
        {
            erMsg = string.Empty;
            System.Data.DataTable dt = null;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return null;
            }
            try
            {
                // The columns come from WXMaterial.QueryFields. The result is null on an open
                // failure or a query exception, and otherwise the table, which may be empty.
                dt = Factory.Open(WXMaterial.TableName,
                new FieldCollect(WXMaterial.QueryFields),
                condition,
                order,
                beginIndex,
                pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 清空素材
        /// <remarks>
        /// 不建议使用.如果用的话.建议重新初始化微信API相关配置
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition is passed to Remove, so Clear goes through the same lookup, row
            // delete and remote cleanup as any other removal.
            return Remove(string.Empty, out erMsg);
        }
        /// <summary>
        /// 删除素材
        /// <param name="obj">素材<see cref="WXMaterial"/></param>
        /// </summary>
        public bool Remove(WXMaterial obj, out string erMsg)
        {
            erMsg = string.Empty;
            // For material 5 the condition is "Id=5 or ParentId=5", so the material is removed
            // together with its child rows.
            return Remove("Id=" + obj.ID + " or ParentId=" + obj.ID,out erMsg);
        }

        /// <summary>
        /// 删除素材
        /// <param name="obj">素材<see cref="WXMaterial"/></param>
        /// </summary>
        public bool RemoveWXImgText(WXMaterial obj, out string erMsg)
        {
            erMsg = string.Empty;
            // This builds the same parent-and-children condition but sends it down the image-text
            // removal path.
            return RemoveWXImgText("Id=" + obj.ID + " or ParentId=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 删除素材
        /// <param name="condition">删除库数据的条件</param>
        /// </summary>
        public bool Remove(string condition,out string erMsg)
        {
            erMsg = string.Empty;
            // This opens with true, while the readers and writers above open with false.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return false;
            }

            //取出素材
            List<WXMaterial> WXMaterialLst = this.ChildrensByObject(condition,string.Empty,0,0,out erMsg);

            try
            {
                // The delete uses the same condition as the lookup, so the list matches the rows
                // removed.
                Factory.Delete(WXMaterial.TableName, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            //删除关联的文件
            foreach (WXMaterial mat in WXMaterialLst)
            {
                // A material whose local file is missing is skipped entirely: no remote delete, no
                // thumbnail cleanup and no cache removal.
                string filePath = AppDomain.CurrentDomain.BaseDirectory + GetWXMaterialSavePath(mat.Type) + mat.FileName;
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    // A new WeiXinFactory is created for each call, and erMsg now holds this
                    // call's message.
                    bool isDelSourceFile = WeiXinFactory.Create().DeletePermanenceMaterial(mat.WXIdentify,out erMsg);
                    WXThumbnail wxThumbModel = WXThumbnail.Create(mat.ThumbnailId);
                    bool isDelThumbFile = true;
                    string tmpMsg = string.Empty;
                    // The remote thumbnail is deleted only when it has an identifier; otherwise
                    // isDelThumbFile stays true.
                    if (wxThumbModel.ThumbnailIdentify != null)
                    {
                        isDelThumbFile = WeiXinFactory.Create().DeletePermanenceMaterial(wxThumbModel.ThumbnailIdentify, out tmpMsg);                   
                    }
                    // Stops only when both remote deletes failed and neither message contains
                    // "40007". Returning here leaves the rows deleted, while this material's local
                    // files and all later materials are left as they are.
                    if (!isDelSourceFile && !isDelThumbFile && !erMsg.ToString().Contains("40007") && !tmpMsg.ToString().Contains("40007"))
                    {
                        return false;
                    }
                    // For video, the thumbnail file comes from the Thumb folder, and a failed
                    // delete of the local thumbnail record is only logged.
                    if (mat.Type == SitePublicEnum.WXMessageType.视频)
                    {
                        string thumbPath = AppDomain.CurrentDomain.BaseDirectory + GetWXMaterialSavePath(SitePublicEnum.WXMessageType.缩略图) + WXThumbnail.Create(mat.ThumbnailId).FileName;
                        if (!string.IsNullOrEmpty(thumbPath) && File.Exists(thumbPath))
                        {
                            try
                            {
                                File.Delete(thumbPath);
                            }
                            catch (Exception ex)
                            {
                                SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缓存文件失败,文件:" + thumbPath, ex);
                            }
                        }
                        if (!WXThumbnail.Create(mat.ThumbnailId).Delete(out erMsg))
                        {
                            SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缩略数据失败,无远程执行已成功,缩略图ID:" + mat.ThumbnailId);
                        }
                    }
                    // For image-text, the thumbnail file comes from the Image folder, and a failed
                    // delete of the local thumbnail record returns false.
                    if (mat.Type == SitePublicEnum.WXMessageType.图文)
                    {
                        string thumbPath = AppDomain.CurrentDomain.BaseDirectory + GetWXMaterialSavePath(SitePublicEnum.WXMessageType.图文) + WXThumbnail.Create(mat.ThumbnailId).FileName;
                        if (!string.IsNullOrEmpty(thumbPath) && File.Exists(thumbPath))
                        {
                            try
                            {
                                File.Delete(thumbPath);
                            }
                            catch (Exception ex)
                            {
                                SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缓存文件失败,文件:" + thumbPath, ex);
                            }
                        }

                        if (!WXThumbnail.Create(mat.ThumbnailId).Delete(out erMsg))
                        {
                            SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缩略数据失败,无远程执行已成功,缩略图ID:" + mat.ThumbnailId);
                            return false;
                        }
                    }

                    try
                    {
                        // A failed delete of the main file is logged, and the loop goes on.
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缓存文件失败,文件:" + filePath, ex);
                    }
                    // The cache key is "WXMaterial." plus the id, for example "WXMaterial.5".
                    SolteVex.Site.Cache.CacheData.Remove("WXMaterial." + mat.ID);
                }
            }
            
            // Returns true even when file deletes failed and were only logged.
            return true;
        }
        /// <summary>
        /// 删除素材-微信图文
        /// <param name="condition">删除库数据的条件</param>
        /// </summary>
        public bool RemoveWXImgText(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return false;
            }

            //取出素材
            List<WXMaterial> WXMaterialLst = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            try
            {
                Factory.Delete(WXMaterial.TableName, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            //删除关联的文件
            foreach (WXMaterial mat in WXMaterialLst)
            {
                    // There is no local-file check here, so every matched material gets its remote
                    // delete, and no local media file is deleted.
                    bool isDelSourceFile = WeiXinFactory.Create().DeletePermanenceMaterial(mat.WXIdentify, out erMsg);
                    WXThumbnail wxThumbModel = WXThumbnail.Create(mat.ThumbnailId);
                    bool isDelThumbFile = true;
                    string tmpMsg = string.Empty;

                    // The local thumbnail record is deleted before the remote thumbnail, and a
                    // failure is only logged; tmpMsg takes this call's message.
                    if (!WXThumbnail.Create(mat.ThumbnailId).Delete(out tmpMsg))
                    {
                        SolteVex.Site.Log.RuntimeLog.Write.Error("删除本地缩略数据失败,缩略图ID:" + mat.ThumbnailId);
                    }
                    // When ThumbnailIdentify is null, isDelThumbFile stays true, so the test below
                    // cannot return false even if the material delete failed.
                    if (wxThumbModel.ThumbnailIdentify != null)
                    {
                        isDelThumbFile = WeiXinFactory.Create().DeletePermanenceMaterial(wxThumbModel.ThumbnailIdentify, out tmpMsg);
                    }
                    if (!isDelSourceFile && !isDelThumbFile && !erMsg.ToString().Contains("40007") && !tmpMsg.ToString().Contains("40007"))
                    {
                        return false;
                    }

                    // Only the cache entry is cleared here; local files are left in place.
                    SolteVex.Site.Cache.CacheData.Remove("WXMaterial." + mat.ID);
                
            }

            return true;

        }
        /// <summary>
        /// 更新素材
        /// <returns>更新失败返回false</returns>
        /// </summary>
        public bool Update(FieldCollect  fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return false;
            }
            try
            {
                // The caller supplies the fields, values and condition, and no cache entry is
                // removed here.
                Factory.Update("T_WXMaterial", fields, values, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 根据条件返回记录数
        /// </summary>
        public int Count(string condition)
        {
            DataTable dt = null;

            // An open failure returns 0, the same value as a real empty count.
            if (!OpenFactory(false))
            {
                //返回数据库打开失败
                return 0;
            }

            try
            {
                // The only column is count(1); a condition such as "Type=2" gives one row with one
                // cell.
                dt = Factory.Open(WXMaterial.TableName, new FieldCollect( new string[] { "count(1)"}), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                return 0;
            }
            else
            {
                // The first cell is parsed, and 0 is returned when it is not an integer.
                return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
            }
        }
        /// <summary>
        /// 根据条件返回记录数.(兼容那种没有主键ID的表)
        /// </summary>
        public int BCount(string condition)
        {
            // Does exactly what Count does with the same condition.
            return Count(condition);
        }


        /// <summary>
        /// 微信素材存储路径配置(结尾有带/)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetWXMaterialSavePath(SitePublicEnum.WXMessageType type)
        {
            // Paths are relative and end in '/', ready to append to BaseDirectory plus a file
            // name. Image-text shares the image folder, and any other type gives an empty string,
            // so the path becomes BaseDirectory + FileName.
            switch (type)
            {
                case SitePublicEnum.WXMessageType.视频:
                    return "Private/WeiXin/Video/";
                case SitePublicEnum.WXMessageType.语音:
                    return "Private/WeiXin/Voice/";
                case SitePublicEnum.WXMessageType.图片:
                    return "Private/WeiXin/Image/";
                case SitePublicEnum.WXMessageType.图文:
                    return "Private/WeiXin/Image/";
                case SitePublicEnum.WXMessageType.缩略图:
                    return "Private/WeiXin/Thumb/";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 微信素材最大文件大小(字节)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public long GetWXMaterialMaxSize(SitePublicEnum.WXMessageType type)
        {
            string msg = string.Empty;
            switch (type)
            {
                case SitePublicEnum.WXMessageType.视频:
                    // 10485760 is 10 × 1024 × 1024 bytes (10 MiB) and 2097152 is 2 MiB. 524288 is
                    // 512 KiB, shared by image, image-text and thumbnail, and any other type gets
                    // 0.
                    return 10485760;
                case SitePublicEnum.WXMessageType.语音:
                    return 2097152;
                case SitePublicEnum.WXMessageType.图片:
                    return 524288;
                case SitePublicEnum.WXMessageType.图文:
                    return 524288;
                case SitePublicEnum.WXMessageType.缩略图:
                    return 524288;
                default:
                    return 0;
            }
        }
    }
}
