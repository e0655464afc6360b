/*
 * Represents one favorite record in the F8_Favorites table. It can be built empty, loaded by id
 * through the inherited Factory, or filled from a DataRow, and every path runs through Init to map
 * columns onto fields. Update writes the fields back to the row whose Id matches, and only after
 * VerifyUpdate accepts a positive ID. Each database call opens the factory first and closes it
 * afterwards, passing true when an exception was caught and false otherwise. The Product is loaded
 * lazily from ProductId.
 */
using System;
using System.Data;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 类名：Favorite
    /// </summary>
    public class Favorite : Base.Service, IDisposable
    {
        private string _Description;
        private long _ProductId;
        private long _UserId;

        /// <summary>
        /// Cached product, filled on the first read of Product; the ProductId setter does not clear
        /// it.
        /// </summary>
        private Product m_Product;

        private bool isDispose;

        public DateTime DateTime
        {
            set { _DateTime = value; }
            get { return _DateTime; }
        }

        public string Description
        {
            set { _Description = value; }
            get { return _Description; }
        }

        public long ProductId
        {
            set { _ProductId = value; }
            get { return _ProductId; }
        }

        public long UserId
        {
            set { _UserId = value; }
            get { return _UserId; }
        }

        public SolteVex.Site.Service.Product Product
        {
            get
            {
                // A ProductId below 1, such as the 0 that Init stores when parsing fails, returns
                // null without any lookup.
                if (this._ProductId < 1)
                    return null;

                if (this.m_Product == null)
                {
                    this.m_Product = SolteVex.Site.Service.Product.Create(this.ProductId);
                }

                return this.m_Product;
            }
        }

        #region Public Structions

        /// <summary>
        /// Chains with id -1, so only TableName is set and no query runs.
        /// </summary>
        protected Favorite()
            : this(-1)
        {
        }

        /// <summary>
        /// Set to the construction time; Init overwrites it when a row is read.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;

        protected Favorite(long id)
        {
            this.TableName = "F8_Favorites";

            // Zero or negative ids skip the database entirely and leave default values.
            if (id <= 0)
                return;

            if (!OpenFactory(false))
                return;

            DataTable dtbl = null;
            try
            {
                // The id is a long, so the filter becomes text such as "Id=42"; QueryFields limits
                // which columns are selected.
                dtbl = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Favorite.QueryFields), "Id=" + id, String.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On failure the error is recorded and the object keeps its default values, so ID
                // is not set from a row.
                this.CloseFactory(true);

                SolteVex.Site.Business.SitePublicFunction.RecordError(e);
                return;
            }
            this.CloseFactory(false);

            // When no row matches, the object is returned unloaded rather than throwing.
            if (dtbl == null || dtbl.Rows.Count < 1)
            {
                if (dtbl != null)
                    dtbl.Dispose();

                return;
            }

            // Only the first row is used.
            this.Init(dtbl.Rows[0]);
        }

        protected Favorite(DataRow rowInfo)
        {
            this.TableName = "F8_Favorites";
            this.Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            // A missing or unparseable Id becomes 0, which VerifyUpdate later rejects.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // The Content column backs Description.
            this.Description = rowInfo["Content"].ToString();
            // An unparseable value falls back to the current time, passed as a "yyyy-MM-dd
            // HH:mm:ss" string.
            this.DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.ProductId = Shove._Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            this.UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
        }

        public static Favorite Create()
        {
            return new Favorite();
        }

        public static Favorite Create(long id)
        {
            return new Favorite(id);
        }

        public static Favorite Create(DataRow rowInfo)
        {
            return new Favorite(rowInfo);
        }

        /// <summary>
        /// Empty finalizer; Dispose suppresses it.
        /// </summary>
        ~Favorite()
        {
        }

        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (this.isDispose)
                return;

            this.isDispose = true;
        }
        #endregion

        #region Public Methods

        public bool Update(out string erMsg)
        {
            erMsg = String.Empty;

            if (!this.VerifyUpdate(out erMsg))
                return false;

            // Keys and values pair up by position, so both arrays must keep the same order.
            Shove.DatabaseFactory.Factory.FieldCollect keys = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "Content", "ProductId", "UserId" });
            Shove.DatabaseFactory.Factory.FieldValueCollect vals = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SolteVex.Site.Business.SitePublicFunction.FormatDateTimeToString(this._DateTime), this._Description, this._ProductId, this._UserId });

            // The base class may append further key/value pairs through the ref parameters.
            this.AddExtendFieldCollect(ref keys, ref vals);

            if (!OpenFactory(false))
            {
                erMsg = Site.Business.SitePublicFunction.BuildReturnMsg((int)Site.Entity.ERROR.CONNECTDATABASE_OR_EXECUTESQL_ERROR);
                return false;
            }

            try
            {
                // Success here only means no exception was thrown.
                this.Factory.Update(this.TableName, keys, vals, "Id=" + this.ID);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);

                erMsg = e.Message;

                SolteVex.Site.Business.SitePublicFunction.RecordError(e);
                return false;
            }

            this.CloseFactory(false);

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = String.Empty;

            // Objects from Create() or from rows with no usable Id fail here.
            if (this.ID <= 0)
            {
                erMsg = Site.Business.SitePublicFunction.BuildReturnMsg((int)Site.Entity.ERROR.NEED_PK);
                return false;
            }

            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            // Adding is not supported for this type, so any call throws.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Brackets quote the column names in the query, while Init reads the same columns by their
        /// plain names.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "[DateTime]", "[Content]", "[ProductId]", "[UserId]" };
    }
}
