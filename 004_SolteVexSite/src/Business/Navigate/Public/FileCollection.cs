/*
 * Inserts file download records into the table given by File.TableID. Add validates the object and
 * fills its file size from disk and a four-flag device status string. It then writes the main row
 * through the shared Factory and saves the per-device data. The factory is closed with true on
 * every failure path and with false only when both writes succeed, after which the query cache is
 * updated with the new object.
 */
using System;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 文件集合
    /// </summary>
    public class FileCollection : ContentCollection, IContentCollection
    {
        protected FileCollection()
        {
            this.TableID = File.TableID;
        }

        /// <summary>
        /// 创建一个默认的内容集
        /// </summary>
        /// <returns></returns>
        public static FileCollection Create()
        {
            return new FileCollection();
        }

        #region 增删改查
        /// <summary>
        /// 添加一个下载内容数据，不开启事物
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            File _obj = obj as File;
            // VerifyAdd sets erMsg when it rejects the object, so the caller gets that message
            // together with null.
            if (!_obj.VerifyAdd(out erMsg)) return null;
            //注意，需要根据文件路径设置文件大小
            if (!string.IsNullOrEmpty(_obj.FileUrl))
            {
                // The path is the application base directory, then the upload folder from
                // NavigateType 3, then FileUrl. FileSize is only overwritten when that file
                // exists; otherwise it keeps its current value.
                string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NavigateType.Create(3).FileSaveFloter(SitePublicEnum.Model.content, "FileUrl", "文件") + "\\" + _obj.FileUrl);
                System.IO.FileInfo _fileInfo = new System.IO.FileInfo(filePath);
                if (_fileInfo.Exists) _obj.FileSize = _fileInfo.Length;
            }
            // One character per channel in the order PC, mobile, Weixin, App. For example, IsPc
            // and IsWeixin true with the others false gives 1010.
            _obj.LastDevStatus = (_obj.IsPc ? "1" : "0") + (_obj.IsMobile ? "1" : "0") + (_obj.IsWeixin ? "1" : "0") + (_obj.IsApp ? "1" : "0");
            // Names and values are matched by position, so both lists must keep the same 17
            // entries in the same order.
            Factory.FieldCollect _fClc = new Factory.FieldCollect("DateTime", "IsAudited",
                "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory",
                "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp",
                "Name", "FileType", "FileUrl", "DownloadCount", "FileSize", "SourceFileUrl");
            Factory.FieldValueCollect _fVclc = new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(_obj.DateTime),
                _obj.IsAudited, _obj.ReleVirtualType, _obj.HtmlFileName, _obj.UpdateHTML, _obj.HtmlSaveDirectory,
                _obj.LastDevStatus, _obj.IsPc, _obj.IsMobile, _obj.IsWeixin, _obj.IsApp, _obj.Name, _obj.FileType,
                _obj.FileUrl, _obj.DownloadCount, _obj.FileSize, _obj.SourceFileUrl);
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg(1); return null; }
            try
            {
                _obj.ID = Factory.Insert(TableName, _fClc, _fVclc);
                // An id below 1 counts as a failed insert.
                if (_obj.ID < 1) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg(1); return null; }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // If the device data cannot be saved, the id is reset to 0 so the object no longer
            // carries the inserted row id.
            if (!_obj.SaveDeviceData(out erMsg)) { _obj.ID = 0; CloseFactory(true); return null; }
            CloseFactory(false);
            //更新查询缓存
            QueryCacheProxy.Update(_obj);
            return _obj;
        }
        #endregion
    }
}
