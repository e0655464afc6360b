/*
 * Resume collection bound to the resume table, which inherits listing and deletion from
 * ContentCollection and adds an insert. Add validates the resume, computes its device-status
 * flags, inserts the listed columns, then saves device data inside the same open factory. The
 * query cache is updated with the new resume only after everything succeeds.
 */
using System;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 简历数据集合
    /// </summary>
    public class ResumeCollection : ContentCollection, IContentCollection
    {
        /// <summary>
        /// 简历数据集合
        /// </summary>
        protected ResumeCollection()
        {
            // Setting TableID also resolves TableName, which the inherited queries and the insert
            // below use.
            TableID = Resume.TableID;
        }
        /// <summary>
        /// 创造一个简历数据集合
        /// </summary>
        public static ResumeCollection Create()
        {
            return new ResumeCollection();
        }
        /// <summary>
        /// 向数据集合中增加一条记录（能重载协议不同，这点必须慎用）
        /// </summary>
        /// <param name="obj">要添加的对像</param>
        /// <param name="erMsg">返回的错误信息</param>
        public IDataContent Add(IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;

            // The object is expected to be a Resume.
            Resume r = obj as Resume;

            // When validation fails, null is returned with the validation message in erMsg.
            if (!r.VerifyAdd(out erMsg))
                return null;

            // Four flag characters in the order PC, mobile, WeChat, app; a resume for PC and app
            // only gets "1001".
            r.LastDevStatus = (r.IsPc ? "1" : "0") + (r.IsMobile ? "1" : "0") + (r.IsWeixin ? "1" : "0") + (r.IsApp ? "1" : "0");

            // Field names pair with the values below by position, so both lists must keep the same
            // order and count.
            FieldCollect fs = new FieldCollect("DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp",
                "JobId", "Name", "Sex", "isMarry", "Age", "Height", "School", "Education", "Professional", "Gradution", "Household", "Telephone", "Mobile", "Email", "Address", "PostCode",
                "PictureUrl", "PresentSalary", "ExpectedSalary", "FileUrl", "NativePlace", "Area","ClientIp");
            
            FieldValueCollect fvs = new FieldValueCollect(r.DateTime, r.IsAudited, r.ReleVirtualType, r.HtmlFileName, r.UpdateHTML, r.HtmlSaveDirectory, r.LastDevStatus,r.IsPc,r.IsMobile,r.IsWeixin,r.IsApp,
                r.JobId, r.Name, r.Sex, r.IsMarry, r.Age, r.Height, r.School, r.Education, r.Professional, r.Gradution, r.Household, r.Telephone, r.Mobile, r.Email, r.Address, r.PostCode,
                r.PictureUrl, r.PresentSalary, r.ExpectedSalary, r.FileUrl, r.NativePlace, r.Area,r.ClientIp);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                r.ID = Factory.Insert(TableName, fs, fvs);

                // An insert id below 1 counts as failure.
                if (r.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }

                if (!r.SaveDeviceData(out erMsg))
                {
                    // When saving device data fails, the id is reset to 0 so the object does not
                    // appear stored, and the factory closes with true.
                    r.ID = 0;
                    CloseFactory(true);
                    return null;
                }
            }
            catch (System.Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            CloseFactory(false);

            // The query cache is updated only once the insert and the device data have both
            // succeeded.
            QueryCacheProxy.Update(r);

            return r;
        }
    }
}
