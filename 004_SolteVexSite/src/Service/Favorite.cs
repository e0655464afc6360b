/*
 * Holds one F8_Favorites row: when it was saved, its text, the product and the user. The object is
 * filled by id through a single-row query or from a supplied DataRow, and both paths use Init. The
 * static Create overloads call the constructors directly, so they always return a new object.
 * Product loads the linked product on demand and keeps it. Update requires a positive ID, writes
 * all four data columns plus any extension fields, and does not touch any cache.
 */
using System;
using System.Linq;
using Shove;
using Shove.DatabaseFactory;
using System.Data;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 收藏夹
    /// </summary>
    public class Favorite : Base.Service, IDisposable
    {
        /// <summary>
        /// Defaults to the moment the object is constructed, until Init or the setter replaces it.
        /// </summary>
        private System.DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// 获取当前对象的收藏时间
        /// </summary>
        public System.DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }
        /// <summary>
        /// Backs the Content column: Init reads Content into Description, and Update writes it back
        /// there.
        /// </summary>
        private string _Description;
        /// <summary>
        /// 获取当前对象的收藏简述
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        private long _ProductId;
        /// <summary>
        /// 获取当前对象的商品ID
        /// </summary>
        public long ProductId
        {
            get { return _ProductId; }
            set { _ProductId = value; }
        }
        private long _UserId;
        /// <summary>
        /// 获取当前对象的收藏用户
        /// </summary>
        public long UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        /// <summary>
        /// Caches the product fetched by the Product getter.
        /// </summary>
        private Product m_Product;
        /// <summary>
        /// 收藏对应的商品
        /// </summary>
        public Product Product
        {
            get
            {
                // A ProductId below 1 returns null without a query. Otherwise Product.Create runs
                // once and its result is kept; if that result is null, the lookup is retried on
                // the next access.
                if (this._ProductId < 1)
                    return null;
                if (this.m_Product == null)
                    this.m_Product = Product.Create(this.ProductId);
                return this.m_Product;
            }
        }
        /// <summary>
        /// 默认构造方法,实例化一个新的Favorite对象
        /// </summary>
        protected Favorite()
            : this(-1)
        {
        }

        /// <summary>
        /// 显示分组类别集合条件
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "[DateTime]", "[Content]", "[ProductId]", "[UserId]" };

        /// <summary>
        /// 用指定Id初始化一个新的Favorite类的实例
        /// </summary>
        /// <param name="id">Favorite的Id</param>
        protected Favorite(long id)
            : base()
        {
            // The table name is set before the id check, so even a blank object knows its table
            // for Update.
            this.TableName = "F8_Favorites";
            // An id of 0 or less returns before any database access.
            if (id <= 0)
                return;
            if (!this.OpenFactory(false))
                return;
            DataTable dtUserObject = null;
            try
            {
                // Queries only the row whose Id matches, selecting the QueryFields columns.
                dtUserObject = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Favorite.QueryFields), "Id=" + id.ToString(), "", 0, 0);
            }
            catch (Exception ex)
            {
                // On an exception the factory is closed with true, the error is recorded, and the
                // object keeps its defaults.
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            // When no row matches, the object keeps its defaults, and DateTime stays at
            // construction time.
            if (dtUserObject == null || dtUserObject.Rows.Count <= 0)
            {
                if (dtUserObject != null)
                    dtUserObject.Dispose();
                return;
            }

            // Fills the object from the first returned row.
            Init(dtUserObject.Rows[0]);
        }

        protected Favorite(DataRow rowInfo)
            : base()
        {
            this.TableName = "F8_Favorites";
            // A null row leaves every property at its default, because Init returns without
            // setting anything.
            Init(rowInfo);
        }

        /// <summary>
        /// Unlike DepartmentType, a null row does not set ID here; whatever the base assigned
        /// stays.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Description = rowInfo["Content"].ToString();
            // An unparsable or null DateTime value falls back to the current time, formatted as
            // "yyyy-MM-dd HH:mm:ss".
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // ProductId and UserId fall back to 0 when their columns are not numeric.
            this.ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
        }

        /// <summary>
        /// 默认构造方法,实例化一个新的Favorite对象
        /// </summary>
        public static Favorite Create()
        {
            return new Favorite();
        }

        /// <summary>
        /// 用指定Id初始化一个新的Favorite类的实例
        /// </summary>
        /// <param name="id">Favorite的Id</param>
        public static Favorite Create(long id)
        {
            // Calls the constructor directly, so the result is never null even when no row
            // matches. Callers can tell a loaded object from an empty one by its filled
            // properties.
            return new Favorite(id);
        }

        /// <summary>
        /// 用指定数据初始化一个新的Favorite类的实例
        /// </summary>
        /// <param name="rowInfo">Favorite的数据</param>
        public static Favorite Create(DataRow rowInfo)
        {
            return new Favorite(rowInfo);
        }

        #region IDisposable 成员
        /// <summary>
        /// The finalizer does nothing; only Dispose runs _Dispose, which just sets a flag.
        /// </summary>
        ~Favorite()
        {
        }
        public void Dispose()
        {
            this._Dispose();
            System.GC.SuppressFinalize(this);
        }
        private bool isDispose;
        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }

        /// <summary>
        /// 修改对象数据
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功修改返回true,否则返回false</returns>
        public bool Update(out string erMsg)
        {
            // VerifyUpdate runs first, so an object without a positive ID never reaches the
            // database.
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;

            Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect("DateTime", "Content", "ProductId", "UserId");
            // DateTime is converted to text with FormatDateTimeToString before it is written; the
            // other values are passed as they are.
            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(Business.SitePublicFunction.FormatDateTimeToString(this._DateTime), this._Description, this._ProductId, this._UserId);

            // Lets the base append extension fields to both collections before the write.
            this.AddExtendFieldCollect(ref field, ref value);

            if (!this.OpenFactory(false))
            {
                // When the factory cannot open, erMsg is filled from BuildReturnMsg(1).
                erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The write targets the row "Id=" + ID, for example "Id=40". Only an exception is
                // treated as failure.
                this.Factory.Update(this.TableName, field, value, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                // Unlike DepartmentType.Update, no cache entry is removed on either path.
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 验证对象修改
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回true 失败返回false</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Any ID of 0 or less fails with the message from BuildReturnMsg(10001).
            if (this.ID <= 0)
            {
                erMsg = Business.SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            return true;
        }
        #endregion
    }
}
