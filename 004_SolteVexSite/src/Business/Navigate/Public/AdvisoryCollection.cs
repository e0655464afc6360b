/*
 * Adds a visitor message through the collection layer. The message's own columns are inserted into
 * the Advisory table, its per-device data is saved next, and the query cache is refreshed once
 * both steps succeed. The factory stays open across the insert and SaveDeviceData, and a failure
 * in either closes it with true and returns null.
 */
using System;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 留言集合
    /// </summary>
    public class AdvisoryCollection : Base.ContentCollection, Base.IContentCollection
    {
        protected AdvisoryCollection()
        {
            // The collection works on the same table as Advisory entities.
            TableID = Advisory.TableID;
        }

        /// <summary>
        /// 创建留言集合对象
        /// </summary>
        /// <returns></returns>
        public static AdvisoryCollection Create()
        {
            return new AdvisoryCollection();
        }

        /// <summary>
        /// 添加留言
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public Base.IDataContent Add(Base.IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;

            // obj must be an Advisory; for any other type advisory is null and the next call
            // throws NullReferenceException.
            Advisory advisory = obj as Advisory;

            if (!advisory.VerifyAdd(out erMsg))
            {
                return null;
            }
            
            // Builds four 0/1 characters in the order Pc, Mobile, Weixin, App. For example, IsPc
            // and IsWeixin set with the others clear gives "1010".
            advisory.LastDevStatus = (advisory.IsPc ? "1" : "0") + (advisory.IsMobile ? "1" : "0") + (advisory.IsWeixin ? "1" : "0") + (advisory.IsApp ? "1" : "0");

            FieldCollect fc = new FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
                "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "UserId", "ProductId", "ProductName", "AuthorName",
                "Sex", "Telephone", "Mobile", "Fax", "Email", "PostCode",
                "MSN", "QQ", "Company", "CompanyUrl", "Address", "Title", "IsReply", "ReplyTime",
                "IsShowIp", "ClientIp");

            // Both date values are turned into strings by FormatDateTimeToString. The 31 names and
            // 31 values pair by position, and the device flags fill DeviceP, DeviceM, DeviceW and
            // DeviceApp.
            FieldValueCollect fvc = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(advisory.DateTime), advisory.IsAudited, advisory.ReleVirtualType, advisory.HtmlFileName, advisory.UpdateHTML, advisory.HtmlSaveDirectory, advisory.LastDevStatus,
                advisory.IsPc, advisory.IsMobile, advisory.IsWeixin, advisory.IsApp, advisory.UserId, advisory.ProductId, advisory.ProductName, advisory.AuthorName,
                advisory.Sex, advisory.Telephone, advisory.Mobile, advisory.Fax, advisory.Email, advisory.PostCode,
                advisory.MSN, advisory.QQ, advisory.Company, advisory.CompanyUrl, advisory.Address, advisory.Title, advisory.IsReply, SitePublicFunction.FormatDateTimeToString(advisory.ReplyTime),
                advisory.IsShowIp, advisory.ClientIp);

            // The factory is opened with false here, whereas the entity writes pass true.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // The new ID is set on the advisory before SaveDeviceData runs, and a value below
                // 1 ends the add with null.
                advisory.ID = Factory.Insert(TableName, fc, fvc);

                if (advisory.ID < 1)
                {
                    CloseFactory(true);

                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return null;
            }

            // If the device data step fails, ID is reset to 0 and the factory is closed with true,
            // with erMsg holding SaveDeviceData's message.
            if (!advisory.SaveDeviceData(out erMsg))
            {
                advisory.ID = 0;

                CloseFactory(true);

                return null;
            }

            CloseFactory(false);

            // The cache is updated only after both writes have succeeded and the factory has been
            // closed with false.
            Query.QueryCacheProxy.Update(advisory);

            return advisory;
        }
    }
}
