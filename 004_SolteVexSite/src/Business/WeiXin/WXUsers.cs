/*
 * Maps one row of T_WXUsers to an object: the constructors look a row up by id or by OpenId, and
 * Init copies its columns into the properties. The GroupId setter records a group change on a
 * loaded user in isChangedGroup. Update reads that flag to call the WeChat group-move gateway
 * before it writes every column back. CancelSubscribe and Subscribe build on Update and on the
 * attention records in WXTDimAttention.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.WeiXin
{
    public class WXUsers : SolteVex.Site.Service.Base.Service
    {
        /// <summary>
        /// Static table number; each constructor and Init copy it into base.TableID, and
        /// Create(long[]) passes it to the batch factory.
        /// </summary>
        public static long TableID = 93;

        /// <summary>
        /// Hides the base TableName through `new`; every query in this class uses this field, and
        /// only the DataRow constructor copies it into base.TableName.
        /// </summary>
        public new string TableName = "T_WXUsers";
        public string Name { get; set; }

        /// <summary>
        /// 用户身份标识
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// Set by the GroupId setter. It is cleared by Init, by a successful Update and by
        /// CancelSubscribe. Until then, each Update calls the WeChat group API.
        /// </summary>
        private bool isChangedGroup;

        /// <summary>
        /// Stays -1 until Init or a caller assigns a group.
        /// </summary>
        private long _GroupId = -1;
        /// <summary>
        /// With ID = 5 and group 2, setting 3 marks a change, and setting 2 again afterwards keeps
        /// the mark, since the setter only ever sets the flag and never clears it.
        /// </summary>
        public long GroupId
        {
            get { return _GroupId; }
            set
            {
                // Loading a row through Init never leaves a group change marked; Init clears the
                // flag after setting the stored group.
                if (ID > 0 && this._GroupId != value)
                {
                    isChangedGroup = true;
                }
                this._GroupId = value;
            }
        }

        public DateTime DateTime { get; set; }
        public int Sex { get; set; }

        /// <summary>
        /// Maps Sex 1 to 男 and 2 to 女; any other value, including the 0 that Init uses for
        /// unparseable input, gives an empty string.
        /// </summary>
        public string SexName
        {
            get
            {
                if (Sex == 1)
                {
                    return "男";
                }
                else if (Sex == 2)
                {
                    return "女";
                }
                else
                {
                    return "";
                }
            }
        }

        public long CountryId { get; set; }

        public long ProvinceId { get; set; }

        public long CityId { get; set; }

        /// <summary>
        /// Rebuilt from CountryId by Country.Create on every read; Province and City below work the
        /// same way.
        /// </summary>
        public Country Country
        {
            get { return Country.Create(CountryId); }
        }

        public Province Province
        {
            get { return Province.Create(ProvinceId); }
        }

        public City City
        {
            get { return City.Create(CityId); }
        }

        public string Image { get; set; }

        /// <summary>
        /// Init casts the stored integer directly, so 0 or any other undefined number ends up here
        /// without an error.
        /// </summary>
        public SitePublicEnum.WXUserStatus Status { get; set; }

        public int NoReadMessage { get; set; }

        public int ReadMessage { get; set; }

        /// <summary>
        /// 用户语言
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// 用户来源
        /// </summary>
        public int UserFrom { get; set; }

        /// <summary>
        /// 用户所在地
        /// </summary>
        public string LastLocation { get; set; }

        /// <summary>
        /// 最后发消息时间
        /// </summary>
        public DateTime LastMessageTime
        {
            // Asks the message collection for this user's messages ordered by DateTime descending,
            // starting at 0 with a count of 1, and returns the newest one's time. With no
            // messages, or a null result, it returns DateTime.Now, so a silent user appears to
            // have just sent a message; the error text is discarded.
            get
            {
                string erMsg = string.Empty;
                List<WXMessage> l =
                    WXMessageCollection.Create().ChildrensByObject("WXUserId=" + ID, "[DateTime] DESC", 0, 1, out erMsg);

                if (l == null || l.Count == 0)
                {
                    return DateTime.Now;
                }

                return l[0].DateTime;
            }
        }

        /// <summary>
        /// Looked up by GroupId on each read; Update uses its WeiXinGroupId as the target of the
        /// group move.
        /// </summary>
        public WXUserGroup Group
        {
            get { return WXUserGroup.Create(GroupId); }
        }

        /// <summary>
        /// The columns loaded by the constructors and by Create(long[]). Init reads each of these
        /// names from the row, so removing one here makes the DataRow indexer throw inside Init.
        /// </summary>
        public static string[] QueryFields =
        {
            "Id",
            "Name",
            "OpenId",
            "GroupId",
            "DateTime",
            "Sex",
            "CountryId",
            "ProvinceId",
            "CityId",
            "Image",
            "Status",
            "NoReadMessage",
            "ReadMessage",
            "Language",
            "UserFrom",
            "LastLocation"
        };

        /// <summary>
        /// Leaves every property at its default; used by Create() to produce an unsaved user.
        /// </summary>
        protected WXUsers()
        {
            base.TableID = TableID;
        }

        /// <param name="id">Id</param>
        protected WXUsers(long id)
        {
            base.TableID = TableID;

            // A non-positive id or a failed factory open marks the object invalid with ID = -1. An
            // empty result or an exception below returns without setting ID.
            if (id <= 0 || !OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dataTable = null;

            try
            {
                // Filters on the numeric id, so at most one row is expected.
                dataTable = Factory.Open(this.TableName, new Factory.FieldCollect(QueryFields),
                                         string.Format("Id={0}", id),
                                         string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                // On failure the factory is closed with true and the exception is logged, and the
                // object keeps its defaults.
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }

            CloseFactory(false);

            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return;
            }
            // Only the first row is read; the DataTable is disposed only on this path.
            this.Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        

        /// <summary>
        /// Same flow as the id constructor, but matches on OpenId; a null or empty openId gives ID
        /// = -1.
        /// </summary>
        protected WXUsers(string openId)
        {
            base.TableID = TableID;

            if (string.IsNullOrEmpty(openId) || !OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dataTable = null;

            try
            {
                // Doubles single quotes before placing the value in the filter, so a'b becomes
                // OpenId='a''b'. If several rows share the OpenId, only the first is used.
                dataTable = Factory.Open(this.TableName, new Factory.FieldCollect(QueryFields),
                                         "OpenId='" + openId.Replace("'", "''") + "'",
                                         string.Empty, 0, 0);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }

            CloseFactory(false);

            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return;
            }
            this.Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        /// <param name="rowInfo">DataRow</param>
        protected WXUsers(DataRow rowInfo)
        {
            // Neither opens the factory nor checks the row; Init sets TableID and handles a null
            // row.
            base.TableName = TableName;
            Init(rowInfo);
        }

        /// <returns>WXUsers</returns>
        public static WXUsers Create()
        {
            return new WXUsers();
        }

        public static WXUsers Create(long id)
        {
            // Goes through the cached factory with the 微信会员 period, whereas Create(string openId)
            // calls the constructor directly without that factory.
            return ServiceFactoryCreator.Create<WXUsers>(id, (int) SitePublicEnum.DataCacheTime.微信会员);
        }

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="openId">用户唯一身份标志</param>
        /// <returns>WXUsers</returns>
        public static WXUsers Create(string openId)
        {
            return new WXUsers(openId);
        }

        /// <summary>
        /// 获取会员列表
        /// </summary>
        /// <param name="ids">会员Ids</param>
        /// <returns>会员列表</returns>
        public static List<WXUsers> Create(long[] ids)
        {
            // Batch load through the shared factory, using this table's number and QueryFields.
            return ServiceFactoryCreator.Create<WXUsers, WXUsers>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 获取客户信息数据，仅供业务层使用。
        /// </summary>
        /// <param name="rowInfo">客户信息行</param>
        public static WXUsers Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<WXUsers>(rowInfo, (int) SitePublicEnum.DataCacheTime.微信会员);
        }

        /// <summary>
        /// The finalizer and Dispose only set isDispose; no resource is released.
        /// </summary>
        ~WXUsers()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose;

        private void _Dispose()
        {
            if (isDispose) return;
            isDispose = true;
        }

        /// <param name="rowInfo">DataRow</param>
        public void Init(DataRow rowInfo)
        {
            // Each numeric column falls back to 0 and the date falls back to the current time when
            // parsing fails. GroupId is parsed as an int and widened to long.
            base.TableID = TableID;

            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            OpenId = rowInfo["OpenId"].ToString();
            // Goes through the GroupId setter; the stored group is not a change, so the flag is
            // cleared afterwards.
            GroupId = _Convert.StrToInt(rowInfo["GroupId"].ToString(), 0);
            isChangedGroup = false;
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Sex = _Convert.StrToInt(rowInfo["Sex"].ToString(), 0);
            CountryId = _Convert.StrToInt(rowInfo["CountryId"].ToString(), 0);
            ProvinceId = _Convert.StrToInt(rowInfo["ProvinceId"].ToString(), 0);
            CityId = _Convert.StrToInt(rowInfo["CityId"].ToString(), 0);
            Image = rowInfo["Image"].ToString();
            Status = (SitePublicEnum.WXUserStatus)_Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            NoReadMessage = _Convert.StrToInt(rowInfo["NoReadMessage"].ToString(), 0);
            ReadMessage = _Convert.StrToInt(rowInfo["ReadMessage"].ToString(), 0);
            Language = rowInfo["Language"].ToString();
            UserFrom = _Convert.StrToInt(rowInfo["UserFrom"].ToString(), 0);
            LastLocation = rowInfo["LastLocation"].ToString();
        }

        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否更新成功</returns>
        public bool Update(out string erMsg)
        {
            // Steps, in order: check ID, build the column and value lists, move the WeChat group
            // if flagged, then write the row. The flag is cleared only after the row is written,
            // so after a failed database write a retry calls the group API again.
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // These names and the values below are matched by position; both lists must keep the
            // same order.
            Factory.FieldCollect fields = new Factory.FieldCollect(new[]
                                                                   {
                                                                       "Name",
                                                                       "OpenId",
                                                                       "GroupId",
                                                                       "DateTime",
                                                                       "Sex",
                                                                       "CountryId",
                                                                       "ProvinceId",
                                                                       "CityId",
                                                                       "Image",
                                                                       "Status",
                                                                       "NoReadMessage",
                                                                       "ReadMessage",
                                                                       "Language",
                                                                       "UserFrom",
                                                                       "LastLocation"
                                                                   });
            // The date is passed in text form through FormatDateTimeToString, and Status as its
            // integer value.
            Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[]
                                                                             {
                                                                                 Name,
                                                                                 OpenId,
                                                                                 GroupId,
                                                                                 SitePublicFunction.
                                                                                     FormatDateTimeToString(
                                                                                         this.DateTime),
                                                                                 Sex,
                                                                                 CountryId,
                                                                                 ProvinceId,
                                                                                 CityId,
                                                                                 Image,
                                                                                 (int) Status,
                                                                                 NoReadMessage,
                                                                                 ReadMessage,
                                                                                 Language,
                                                                                 UserFrom,
                                                                                 LastLocation
                                                                             });

            //调用微信接口:更新会员组
            try
            {
                if (isChangedGroup)
                {
                    // erMsg receives the gateway's reason by ref and is then given a prefix. The
                    // target is the WeiXinGroupId of the new GroupId's group.
                    if (!Shove.Gateways.Weixin.Gongzhong.Information.ShiftUserGroups(OpenId, Group.WeiXinGroupId.ToString(),
                                                                                     ref erMsg))
                    {
                        erMsg = "调用更新会员组接口失败，原因：" + erMsg;
                        return false;
                    }
                }
            }
            catch (Exception er)
            {
                // The exception text is replaced with a fixed message and the exception goes to
                // the runtime log.
                erMsg = "调用更新会员组接口失败";
                Log.RuntimeLog.Write.Error(erMsg, er);
                return false;
            }

            //更新会员信息
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // A result below 1 means no row matched Id, which is reported the same way as a
                // failed open.
                if (Factory.Update(this.TableName, fields, values, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }

            CloseFactory(false);
            isChangedGroup = false;
            return true;
        }

        /// <summary>
        /// 删除会员
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否删除成功</returns>
        public bool Delete(out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Success means no exception was thrown; the count of deleted rows is not
                // examined, and ID is not checked first.
                Factory.Delete(this.TableName, "Id=" + ID);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // Rejects both 0 and -1, so only a user loaded from a row can be updated.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }


        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Unlike VerifyUpdate, ID = 0 passes here; only -1 is rejected.
            if (ID < 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 取消关注
        /// </summary>
        /// <param name="erMsg"></param>
        public bool CancelSubscribe(out string erMsg)
        {
            erMsg = string.Empty;

            // Status is changed in memory before anything is saved, and it stays changed even when
            // the save fails. Clearing the flag means Update skips the WeChat group call, so any
            // pending group change is dropped.
            Status = SitePublicEnum.WXUserStatus.取消关注;
            isChangedGroup = false;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Short-circuits: if Update fails, the attention rows are not removed. Either
                // failure closes the factory with true.
                if (!Update(out erMsg) || !WXTDimAttention.Remove("WXUserId=" + ID, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception er)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                erMsg = er.Message;
                return false;
            }

            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 关注
        /// </summary>
        /// <param name="twoDimensionId">二维码ID</param>
        /// <param name="erMsg"></param>
        public bool Subscribe(long twoDimensionId, out string erMsg)
        {
            erMsg = string.Empty;

            // The user must be loaded; Status is neither changed nor saved here, and only an
            // attention record is added.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }

            WXTwoDimension wxTwoDimension = WXTwoDimension.Create(twoDimensionId);

            // An unknown twoDimensionId fails before any record is built.
            if (wxTwoDimension.ID < 1)
            {
                erMsg = "未知的二维码";
                return false;
            }

            WXTDimAttention wxTDimAttention = WXTDimAttention.Create();
            wxTDimAttention.DateTime = DateTime.Now;
            wxTDimAttention.WXUserId = ID;
            wxTDimAttention.TDimId = wxTwoDimension.ID;

            if (!wxTDimAttention.Add(out erMsg))
            {
                // The reason returned by Add is replaced with a fixed message.
                erMsg = "添加关注明细失败";
                return false;
            }
            return true;
        }
    }
}
