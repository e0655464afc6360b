/*
 * Represents one row of the F8_UserIntegral table: a signed Integral amount for a user, with time,
 * description, operator IP, operation type and related order. Instances come from the Create
 * factories, which either load a row by ID through the base class factory, build from an existing
 * DataRow, or leave the object empty. Update writes the fields back to the row with the same ID.
 * InIntegral and OutIntegral split the signed amount into its positive and negative sides.
 */
namespace SolteVex.Site.Service
{
    using static Shove.DatabaseFactory.Factory;
    using SolteVex.Site.Business;
    using SolteVex.Site.Service.Base;
    using System;
    using System.Data;
    using System.Data.Common;

    public class UserIntegralDetail : Base.Service
    {
        private string _Description;
        /// <summary>
        /// Defaults to construction time, so a new record carries the current time unless it is
        /// set.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        private int _Integral;
        private string _OperIp;
        private SitePublicEnum.OperType _OperType;
        private long _OrderId;
        private SitePublicEnum.OrderType _OrderType;
        private long _UserId;
        /// <summary>
        /// Column list read by the ID constructor; Init reads each of these columns, so the two
        /// must stay in step.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "UserId", "Integral", "Description", "OperIp", "OperType", "OrderId", "OrderType" };
        private bool isDispose;

        protected UserIntegralDetail() : this(-1L)
        {
        }

        /// <summary>
        /// IDs below 1 load nothing and leave the object empty; a failed query records the error
        /// and also leaves it empty.
        /// </summary>
        protected UserIntegralDetail(long detailId)
        {
            this.TableName = "F8_UserIntegral";
            if (detailId >= 1L)
            {
                DataTable oDT = null;
                if (this.OpenFactory(false))
                {
                    try
                    {
                        oDT = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + detailId, string.Empty, 0, 0);
                    }
                    catch (Exception exception)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(exception);
                        return;
                    }
                    this.CloseFactory(false);
                    // With no matching row, the fields keep their defaults and the table is still
                    // disposed.
                    if ((oDT != null) && (oDT.Rows.Count != 0))
                    {
                        this.Init(oDT.Rows[0]);
                        oDT.Dispose();
                    }
                    else if (oDT != null)
                    {
                        oDT.Dispose();
                    }
                }
            }
        }

        protected UserIntegralDetail(DataRow rowInfo)
        {
            this.TableName = "F8_UserIntegral";
            this.Init(rowInfo);
        }

        /// <summary>
        /// Only sets a flag; there is nothing else to release.
        /// </summary>
        private void _Dispose()
        {
            if (!this.isDispose)
            {
                this.isDispose = true;
            }
        }

        public static UserIntegralDetail Create()
        {
            return new UserIntegralDetail();
        }

        public static UserIntegralDetail Create(long id)
        {
            return new UserIntegralDetail(id);
        }

        public static UserIntegralDetail Create(DataRow rowInfo)
        {
            return new UserIntegralDetail(rowInfo);
        }

        ~UserIntegralDetail()
        {
            this._Dispose();
        }

        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guard tests this record's ID, not the loaded user's, so a loaded record returns
        /// whatever User.Create produces for UserId.
        /// </summary>
        public User GetUser(out string erMsg)
        {
            erMsg = string.Empty;
            User user = User.Create(this.UserId);
            if (this.ID <= 0L)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(0x2711, new string[0]);
                return null;
            }
            return user;
        }

        /// <summary>
        /// Unparsable numbers become 0 and an unparsable DateTime becomes the current time. Enum
        /// columns are cast from int without a range check. A null row changes nothing.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo != null)
            {
                this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0L);
                this.DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                this.UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), 0L);
                this.Integral = Shove._Convert.StrToInt(rowInfo["Integral"].ToString(), 0);
                this.Description = rowInfo["Description"].ToString();
                this.OperIp = rowInfo["OperIp"].ToString();
                this.OperType = (SitePublicEnum.OperType) Shove._Convert.StrToInt(rowInfo["OperType"].ToString(), 0);
                this.OrderId = Shove._Convert.StrToLong(rowInfo["OrderId"].ToString(), 0L);
                this.OrderType = (SitePublicEnum.OrderType) Shove._Convert.StrToInt(rowInfo["OrderType"].ToString(), 0);
            }
        }

        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names and values are matched by position, so both arrays must list the fields in the
            // same order.
            FieldCollect updateFields = new FieldCollect(new string[] { "DateTime", "Description", "Integral", "OperIp", "OperType", "OrderId", "OrderType", "UserId" });
            FieldValueCollect fieldValues = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(this._DateTime), this._Description, this._Integral, this._OperIp, this._OperType, this._OrderId, this._OrderType, this._UserId });
            this.AddExtendFieldCollect(ref updateFields, ref fieldValues);
            // If the factory cannot be opened, the method returns false with erMsg left empty.
            if (!this.OpenFactory(false))
            {
                return false;
            }
            try
            {
                // The row is chosen by Id, which VerifyUpdate has already required to be positive.
                this.Factory.Update(this.TableName, updateFields, fieldValues, "Id=" + this.ID);
            }
            catch (Exception exception)
            {
                this.CloseFactory(true);
                erMsg = exception.Message;
                SitePublicFunction.RecordError(exception);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Always accepts; the fields are not checked before an insert.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID <= 0L)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(0x2711, new string[0]);
                return false;
            }
            return true;
        }

        public DateTime DateTime
        {
            get
            {
                return this._DateTime;
            }
            set
            {
                this._DateTime = value;
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        public int Integral
        {
            get
            {
                return this._Integral;
            }
            set
            {
                this._Integral = value;
            }
        }

        /// <summary>
        /// Positive side only: Integral 30 gives 30, and -20 gives 0.
        /// </summary>
        public int InIntegral
        {
            get
            {
                if (this.Integral < 0)
                {
                    return 0;
                }
                return this.Integral;
            }
        }

        /// <summary>
        /// Negative side, kept negative: -20 gives -20, and 30 gives 0.
        /// </summary>
        public int OutIntegral
        {
            get
            {
                if (this.Integral < 0)
                {
                    return this.Integral;
                }
                return 0;
            }
        }

        public string OperIp
        {
            get
            {
                return this._OperIp;
            }
            set
            {
                this._OperIp = value;
            }
        }

        public SitePublicEnum.OperType OperType
        {
            get
            {
                return this._OperType;
            }
            set
            {
                this._OperType = value;
            }
        }

        public long OrderId
        {
            get
            {
                return this._OrderId;
            }
            set
            {
                this._OrderId = value;
            }
        }

        public SitePublicEnum.OrderType OrderType
        {
            get
            {
                return this._OrderType;
            }
            set
            {
                this._OrderType = value;
            }
        }

        public long UserId
        {
            get
            {
                return this._UserId;
            }
            set
            {
                this._UserId = value;
            }
        }
    }
}
