/*
 * Inserts a new record into the table identified by JobType.TableID and keeps its related data
 * consistent. Add first verifies the item and derives its LastDevStatus string from the four
 * device flags. It then inserts the row, saves the device data and syncs the parent inside one
 * transaction on the collection's factory. A failure at any step closes the factory with true and
 * returns null with erMsg set. Only after the final close with false is the query cache updated
 * and the item, now carrying its new ID, returned.
 */
using System;
using System.Web;

using Shove;

namespace SolteVex.Site.Business.Navigate.Public
{
    #region 职位栏目集合

    public class JobTypeCollection : SolteVex.Site.Business.Navigate.Base.TypeCollection, SolteVex.Site.Business.Navigate.Base.ITypeCollection
    {
        protected JobTypeCollection()
        {
            // Takes the table id from JobType so inserts here use the same table number that
            // JobType reads use.
            TableID = JobType.TableID;
        }

        public static JobTypeCollection Create()
        {
            return new JobTypeCollection();
        }

        public SolteVex.Site.Business.Navigate.Base.IDataType Add(SolteVex.Site.Business.Navigate.Base.IDataType obj, out string erMsg)
        {
            erMsg = string.Empty;

            // obj is expected to be a JobType; VerifyAdd runs before anything is built or opened,
            // so a rejected item costs no database work.
            JobType t_item = obj as JobType;
            if (!t_item.VerifyAdd(out erMsg))
            {
                return null;
            }

            // One character per flag in the order PC, mobile, Weixin, app: IsPc and IsWeixin true
            // with the others false give "1010".
            t_item.LastDevStatus = (t_item.IsPc ? "1" : "0") + (t_item.IsMobile ? "1" : "0") + (t_item.IsWeixin ? "1" : "0") + (t_item.IsApp ? "1" : "0");

            // Fields and values pair up by position, so both lists must keep the same order:
            // DeviceP through DeviceApp take IsPc, IsMobile, IsWeixin and IsApp. Id is left out
            // for the insert to assign.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                "NavigateId", 
                "DeviceP", 
                "DeviceM", 
                "DeviceW", 
                "DeviceApp", 
                "LastDevStatus", 
                "ParentId", 
                "HasChild", 
                "Hierarchy", 
                "ParentIDList", 
                "isOpenChecked",
                "AuditBrowsePage", 
                "IsMust", 
                "IsHide", 
                "HtmlSaveDirectory", 
                "HtmlFileName" 
            });

            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { 
                t_item.NavigateId,
                t_item.IsPc, 
                t_item.IsMobile, 
                t_item.IsWeixin, 
                t_item.IsApp, 
                t_item.LastDevStatus, 
                t_item.ParentId, 
                t_item.HasChild , 
                t_item.Hierarchy , 
                t_item.ParentIDList , 
                t_item.IsOpenChecked ,
                t_item.AuditBrowsePage ,
                t_item.IsMust , 
                t_item.IsHide ,
                t_item.HtmlSaveDirectory , 
                t_item.HtmlFileName 
            });

            // Opened in a transaction, so a failed device data save or parent sync also rolls
            // back the inserted row.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // Insert returns the new row's id; anything below 1 is treated as failure and
                // rolled back with the code 1 message.
                t_item.ID = Factory.Insert(TableName, fields, values);
                if (t_item.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return null;
                }
            }
            catch (Exception exc)
            {
                CloseFactory(true);

                // Unlike the other failure paths, an exception puts its own message in erMsg and
                // is recorded.
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }


            // Runs after the insert so the new ID is available, inside the same transaction; on
            // failure ID is reset to 0 because the row it named is rolled back.
            if (!t_item.SaveDeviceData(out erMsg))
            {
                t_item.ID = 0;
                CloseFactory(true);
                return null;
            }

            if (!t_item.SyncParent(out erMsg))
            {
                CloseFactory(true);
                return null;
            }

            CloseFactory(false);
            // The cache is touched only after the commit, so it never receives a row that was
            // rolled back.
            Site.Business.Query.QueryCacheProxy.Update(t_item);
            return t_item;
        }


    }

    #endregion
}
