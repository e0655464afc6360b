/*
 * Adds link content: Add validates a Link and derives its four-character device status. It then
 * inserts the link into the table named by TableName, saves per-device data, and refreshes the
 * query cache. The constructor binds the collection to Link.TableID. Every failure path closes the
 * factory with true and returns null with erMsg set; the success path closes it with false.
 */
using System;
using System.Web.Caching;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 连接集合的类
    /// </summary>
    public class LinkCollection : ContentCollection, IContentCollection
    {
        #region 构造器
        /// <summary>
        /// 构造一个连接集合
        /// </summary>
        protected LinkCollection()
        { this.TableID = Link.TableID; }
        #endregion

        #region 创建
        /// <summary>
        /// 创建一个连接集合
        /// </summary>
        /// <returns>连接集合实例</returns>
        public static LinkCollection Create()
        { return new LinkCollection(); }
        #endregion

        #region 接口动作
        /// <summary>
        /// 添加一个连接
        /// </summary>
        /// <param name="obj">数据内容实例</param>
        /// <param name="erMsg">操作失败时输出的错误信息</param>
        /// <returns>操作后的连接实例</returns>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            // erMsg is cleared first so that the success path returns an empty message.
            erMsg = string.Empty;

            #region 验证
            Link inst = obj as Link;
            // VerifyAdd's message is passed out unchanged when validation fails.
            if (!inst.VerifyAdd(out erMsg))
            { return null; }
            #endregion

            // One character per device, in the order PC, mobile, Weixin, App, with '1' where the
            // device is enabled: PC and App only give "1001".
            inst.LastDevStatus = (inst.IsPc ? "1" : "0") + (inst.IsMobile ? "1" : "0") + (inst.IsWeixin ? "1" : "0") + (inst.IsApp ? "1" : "0");

            #region 初始化连接数据
            // Names and values are matched by position, so a new column needs an entry at the same
            // index in both lists.
            Factory.FieldCollect fieldNames = new Factory.FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Name", "Url", "UserId");
            Factory.FieldValueCollect fieldValues = new Factory.FieldValueCollect(
                SitePublicFunction.FormatDateTimeToString(inst.DateTime), inst.IsAudited, inst.ReleVirtualType, inst.HtmlFileName, inst.UpdateHTML, inst.HtmlSaveDirectory, inst.LastDevStatus, inst.IsPc, inst.IsMobile, inst.IsWeixin, inst.IsApp, inst.Name, inst.Url, inst.UserId);

			
            if (!this.OpenFactory(false))
            {
                // BuildReturnMsg(1) supplies the failure text both here and when the insert
                // returns no id.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Insert returns the new id, which is stored on the instance; an id below 1 counts
                // as failure.
                inst.ID = Factory.Insert(this.TableName, fieldNames, fieldValues);
                if (inst.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }

                // Device data is saved only after the insert has given the instance an id; if
                // saving fails, ID is reset to 0.
                if (!inst.SaveDeviceData(out erMsg))
                {
                    inst.ID = 0;
                    this.CloseFactory(true);
                    return null;
                }
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // This close with false is reached only after the insert and the device save both
            // succeeded.
            this.CloseFactory(false);
            #endregion

            // The query cache is updated only after a successful close, so failed adds never reach
            // it.
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(inst);
            return inst;
        }
        #endregion
    }
}
