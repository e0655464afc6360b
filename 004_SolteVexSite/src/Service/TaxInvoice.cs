using System;
using System.Data;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 增值税发票 (a member's row of F8_TaxInvoice)
    /// </summary>
    public class TaxInvoice : Base.Service
    {
        protected TaxInvoice(User user, long id)
        {
            base.TableName = "F8_TaxInvoice";
            ID = -1;
            if (user == null || user.ID < 1 || id < 1 || !OpenFactory(false))
            {
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect("Id"), "Id=" + id + " and UserId=" + user.ID, "", 0, 1);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt != null && dt.Rows.Count > 0)
            {
                ID = Shove._Convert.StrToLong(dt.Rows[0]["Id"].ToString(), -1);
            }
        }

        /// <summary>
        /// 取会员的发票; ID stays -1 when the member has no invoice of that id.
        /// </summary>
        public static TaxInvoice Create(User user, long id)
        {
            return new TaxInvoice(user, id);
        }
    }
}
