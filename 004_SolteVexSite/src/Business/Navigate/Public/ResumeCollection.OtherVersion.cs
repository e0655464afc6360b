/*
 * Adds a résumé entry. It validates the object, builds its device flag string, inserts one row of
 * applicant fields, then saves the per-device data through the same opened factory and refreshes
 * the query cache. Any failure returns null with erMsg set and the factory closed with true.
 * Unlike the questionnaire column add, there is no parent to update, so the success path closes
 * with false right after the device data is saved.
 */
using System;
using Shove;
using Shove._Web;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 对象Resume的管理类,是对应表的集合
    /// </summary>
    public class ResumeCollection : SolteVex.Site.Business.Navigate.Base.ContentCollection, SolteVex.Site.Business.Navigate.Base.IContentCollection
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ResumeCollection() : base()
        {
            // Binds the collection to Resume's table id.
            this.TableID = Resume.TableID;
        }
        /// <summary>
        /// 创建Resume的实例
        /// </summary>
        /// <returns>ResumeCollection</returns>
        public static ResumeCollection Create()
        {
            return new ResumeCollection();
        }
        /// <summary>
        /// 把对象增加到集合,并指定唯一标识
        /// </summary>
        /// <param name="obj">子栏目对象</param>
        /// <param name="erMsg">出错信息</param>
        /// <returns>创建成功返回新添加对象,失败则返回Null</returns>
        public SolteVex.Site.Business.Navigate.Base.IDataContent Add(SolteVex.Site.Business.Navigate.Base.IDataContent obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj must be a Resume. When verification fails, erMsg keeps VerifyAdd's message.
            Resume objVal = obj as Resume;
            if (!objVal.VerifyAdd(out erMsg))
                return null;
            //变量定义
            if (objVal.IsPc) objVal.LastDevStatus = "1"; else objVal.LastDevStatus = "0";
            if (objVal.IsMobile) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            if (objVal.IsWeixin) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            if (objVal.IsApp) objVal.LastDevStatus = objVal.LastDevStatus + "1"; else objVal.LastDevStatus = objVal.LastDevStatus + "0";
            // The 34 names and 34 values pair by position. DeviceP to DeviceApp receive the IsPc
            // to IsApp flags, and DateTime is passed as the raw value, not formatted as in the
            // virtual content add.
            Sytaza.DatabaseFactory.Factory.FieldCollect fieldCollect = new Sytaza.DatabaseFactory.Factory.FieldCollect(new string[]{"DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus","DeviceP","DeviceM","DeviceW","DeviceApp","JobId","Name","Sex","isMarry","Age","Height","School","Education","Professional","Gradution","Household","Telephone","Mobile","Email","Address","PostCode","PictureUrl","PresentSalary","ExpectedSalary","FileUrl","NativePlace","Area","ClientIp"});
            Sytaza.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Sytaza.DatabaseFactory.Factory.FieldValueCollect(new object[]{objVal.DateTime,objVal.IsAudited,objVal.ReleVirtualType,objVal.HtmlFileName,objVal.UpdateHTML,objVal.HtmlSaveDirectory,objVal.LastDevStatus,objVal.IsPc,objVal.IsMobile,objVal.IsWeixin,objVal.IsApp,objVal.JobId,objVal.Name,objVal.Sex,objVal.IsMarry,objVal.Age,objVal.Height,objVal.School,objVal.Education,objVal.Professional,objVal.Gradution,objVal.Household,objVal.Telephone,objVal.Mobile,objVal.Email,objVal.Address,objVal.PostCode,objVal.PictureUrl,objVal.PresentSalary,objVal.ExpectedSalary,objVal.FileUrl,objVal.NativePlace,objVal.Area,objVal.ClientIp});
            if (!this.OpenFactory(false))
            {
                // The same message code is used for a failed open and for a failed insert.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                objVal.ID = Factory.Insert(this.TableName, fieldCollect, fieldValueCollect);
                // An id below 1 is treated as a failed insert.
                if (objVal.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            if (!objVal.SaveDeviceData(out erMsg))
            {
                // Clears the id so the caller does not see the id of the row inserted above.
                objVal.ID = 0;
                this.CloseFactory(true);
                return null;
            }
            // Closes with false only after both the row and the device data were written; the
            // cache update follows only on this path.
            this.CloseFactory(false);
            //写入缓存
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(objVal);
            return objVal;
        }
    }
}
