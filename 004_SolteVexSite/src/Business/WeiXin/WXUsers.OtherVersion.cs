/*
 * Represents one row of T_WXUsers, the WeChat users of a site account, and keeps their group,
 * status and subscription records in step with the database and the WeChat gateway. Objects are
 * built by Id, by OpenId or from a DataRow, and all of these paths fill fields through Init.
 * Changing GroupId on a stored user sets a private flag. Update reads that flag, first moves the
 * user to the new group through the "weixin" gateway and only then writes the row. CancelSubscribe
 * and Subscribe add follow and unfollow bookkeeping on top of Update and the WXTDimAttention
 * records.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Shove._Web;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using Shove.Database;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using Shove.Gateways.Weixin;
using Shove.Gateways;
using SolteVex.Site.Business.Navigate.Others;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信会员服务
    /// </summary>
    public class WXUsers : SolteVex.Site.Service.Base.Service
    {

        #region Public Properties

        /// <summary>
        /// Set by the GroupId setter and by nothing else; it tells Update to call the gateway, and
        /// Init, CancelSubscribe and a successful Update clear it.
        /// </summary>
        bool isChangedGroup;
        /// <summary>
        /// 微信会员名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// OpenId
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// 微信用户组ID
        /// </summary>
        public long GroupId
        {
            set {
                // Only a stored user (ID > 0) whose group really changes sets the flag. For
                // example, a user loaded with group 3 and set to 5 sets it, and setting it back to
                // 3 does not clear it, so Update still calls the gateway.
                if (ID > 0 && _GroupId != value)
                {
                    isChangedGroup = true;
                }
                this._GroupId = value;
            }
            get
            {
                return this._GroupId;
            }
        }
        private long _GroupId = -1;
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// 性别,1：男 2：女
        /// </summary>
        public int Sex { get; set; }
        /// <summary>
        /// 性别名称
        /// </summary>
        public string SexName
        {
            get {
                // Sex 1 maps to 男 and 2 maps to 女; any other value gives an empty string.
                if (this.Sex == 1)
                {
                    return "男";
                }
                else if (this.Sex == 2)
                {
                    return "女";
                }
                return "";
            }
        }
        /// <summary>
        /// 国家ID
        /// </summary>
        public long CountryId { get; set; }

        public Country Country { 
            get {
                // Builds a new Country from CountryId on every read; the Province, City and Group
                // properties follow the same pattern.
                return Country.Create(CountryId);
            }
        }
        /// <summary>
        /// 省份Id
        /// </summary>
        public long ProvinceId { get; set; }

        public Province Province
        {
            get
            {
                return Province.Create(ProvinceId);
            }
        }
        /// <summary>
        /// 城市ID
        /// </summary>
        public long CityId { get; set; }

        public City City
        {
            get
            {
                return City.Create(CityId);
            }
        }
        /// <summary>
        /// 头像URL
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// 微信会员状态
        /// </summary>
        public SitePublicEnum.WXUserStatus Status { get; set; }
        /// <summary>
        /// 未读消息数
        /// </summary>
        public int NoReadMessage { get; set; }
        /// <summary>
        /// 已读消息数
        /// </summary>
        public int ReadMessage { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 微信会员来源
        /// </summary>
        public int UserFrom { get; set; }
        /// <summary>
        /// 最后一次获取到的地理位置
        /// </summary>
        public string LastLocation { get; set; }
        /// <summary>
        /// 最后一次获取到消息的时间
        /// </summary>
        public DateTime LastMessageTime
        {
            get {
                string recordCount = string.Empty;
                // Each read runs a query for this user's messages, sorted newest first, and takes
                // the first result's time.
                List<WXMessage> mgss = WXMessageCollection.Create().ChildrensByObject("WXUserId=" + this.ID, "[DateTime] DESC", 0, 1, out recordCount);
                if (mgss == null || mgss.Count == 0)
                {
                    // A user with no messages reports the current time, not a stored value.
                    return DateTime.Now;
                }
                return mgss[0].DateTime;
            }
        }

        public WXUserGroup Group
        {
            get
            {
                return WXUserGroup.Create(this.GroupId);
            }
        }
        #endregion

        #region Construct

        public static long TableID = 93;
        public string TableName = "T_WXUsers";
        /// <summary>
        /// Init reads each of these columns by name, so a column removed here makes Init throw.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Name", "OpenId", "GroupId", "DateTime", "Sex", "CountryId", "ProvinceId", "CityId", "Image", "Status", "NoReadMessage", "ReadMessage", "Language", "UserFrom", "LastLocation" };
        protected WXUsers()
        {
            base.TableID = TableID;
        }
        protected WXUsers(long id)
        {
            base.TableID = TableID;
            // A non-positive id or a factory that will not open sets ID to -1; a query exception
            // or a missing row returns without setting ID.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(WXUsers.QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected WXUsers(string openId)
        {
            base.TableID = TableID;
            // A null or empty OpenId marks the object invalid with ID -1 before any query runs.
            if (string.IsNullOrEmpty(openId) || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // Single quotes are doubled so the value stays inside the SQL string literal; for
                // example, O'Ne becomes 'O''Ne'.
                dt = Factory.Open(TableName, new FieldCollect(WXUsers.QueryFields), "OpenId='" + openId.Replace("'", "''") + "'", string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected WXUsers(DataRow rowInfo)
        {
            base.TableName = TableName;
            Init(rowInfo);
        }

        public static WXUsers Create()
        {
            return new WXUsers();
        }
        public static WXUsers Create(long id)
        {
            // Lookup by id goes through ServiceFactoryCreator with the DataCacheTime.微信会员 value,
            // unlike lookup by OpenId, which calls the constructor directly.
            return (WXUsers)ServiceFactoryCreator.Create<WXUsers>(id, (int)SitePublicEnum.DataCacheTime.微信会员);
        }
        public static WXUsers Create(string openId)
        {
            return new WXUsers(openId);
        }
        public static List<WXUsers> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<WXUsers, WXUsers>(WXUsers.TableID, ids, WXUsers.QueryFields);
        }
        /// <summary>
        /// 由数据行创建会员信息.
        /// </summary>
        /// <param name="rowInfo">数据行.</param>
        /// <returns>会员</returns>
        public static WXUsers Create(DataRow rowInfo)
        {
            // Building from a row also goes through ServiceFactoryCreator with the same
            // DataCacheTime value, and the result is cast with as.
            return ServiceFactoryCreator.Create<WXUsers>(rowInfo, (int)SitePublicEnum.DataCacheTime.微信会员) as SolteVex.Site.Business.WeiXin.WXUsers;
        }
        ~WXUsers()
        {
            _Dispose();
        }
        /// <summary>
        /// 清理所占用资源 - 由系统管理
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        bool isDispose;
        /// <summary>
        /// 检测是否存在和清理资源
        /// </summary>
        private void _Dispose()
        {
            //下面这句话比较加了也不影响程序而且能防止程序Dispose了两次之后的异常
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }

        public void Init(DataRow rowInfo)
        {
            base.TableID = TableID;
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            OpenId = rowInfo["OpenId"].ToString();
            // Writes the backing field directly and resets the flag, so loading a row never counts
            // as a group change.
            _GroupId = Shove._Convert.StrToInt(rowInfo["GroupId"].ToString(), 0);
            isChangedGroup = false;
            // A DateTime that cannot be parsed falls back to the current time, formatted as
            // yyyy-MM-dd HH:mm:ss.
            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Sex = Shove._Convert.StrToInt(rowInfo["Sex"].ToString(), 0);
            CountryId = Shove._Convert.StrToInt(rowInfo["CountryId"].ToString(), 0);
            ProvinceId = Shove._Convert.StrToInt(rowInfo["ProvinceId"].ToString(), 0);
            CityId = Shove._Convert.StrToInt(rowInfo["CityId"].ToString(), 0);
            Image = rowInfo["Image"].ToString();
            // Status is cast from an integer, so a value that cannot be parsed becomes
            // WXUserStatus 0.
            Status = (SitePublicEnum.WXUserStatus)Shove._Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            NoReadMessage = Shove._Convert.StrToInt(rowInfo["NoReadMessage"].ToString(), 0);
            ReadMessage = Shove._Convert.StrToInt(rowInfo["ReadMessage"].ToString(), 0);
            Language = rowInfo["Language"].ToString();
            UserFrom = Shove._Convert.StrToInt(rowInfo["UserFrom"].ToString(), 0);
            LastLocation = rowInfo["LastLocation"].ToString();

        }

        /// <summary>
        /// 更新会员账户信息.
        /// </summary>
        /// <returns>成功返回真,否则返回假</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names and values are paired by position, so this list and the value array below must
            // keep the same order.
            FieldCollect fields = new FieldCollect(new string[] { "Name", "OpenId", "GroupId", "DateTime", "Sex", "CountryId",
                "ProvinceId", "CityId", "Image", "Status", "NoReadMessage", "ReadMessage", "Language", "UserFrom", "LastLocation"});
            FieldValueCollect values = new FieldValueCollect(new object[] { this.Name, this.OpenId,this.GroupId, 
                SitePublicFunction.FormatDateTimeToString(this.DateTime), this.Sex, this.CountryId, this.ProvinceId, 
                this.CityId, this.Image, (int)this.Status, this.NoReadMessage, this.ReadMessage, this.Language, this.UserFrom, this.LastLocation });
            try
            {
                // When the group has changed, the WeChat side is updated before the database; a
                // gateway failure returns false before the row is written.
                if (isChangedGroup)
                {
                    IInformation weixin = GatewayExtend.GateAccount("weixin") as IInformation;
                    if (weixin == null)
                    {
                        erMsg = "实例化IInformation接口失败";
                        return false;
                    }
                    string returnMsg = string.Empty;
                    // The gateway receives the user's OpenId and the WeiXinGroupId of the new
                    // local group, which is loaded through the Group property.
                    if (!weixin.ShiftUserGroups(this.OpenId, this.Group.WeiXinGroupId.ToString(), out returnMsg))
                    {
                        erMsg = "调用更新会员组接口失败，原因：" + returnMsg;
                        return false;
                    }
                }
            }
            catch (Exception ex) {
                erMsg = "调用更新会员组接口失败";
                RuntimeLog.Write.Error(erMsg, ex);
                return false;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Fewer than one affected row counts as failure and closes the factory on the
                // failure path.
                if (Factory.Update(TableName, fields, values, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            // The flag is cleared only after the database write succeeds, so a failed Update calls
            // the gateway again on the next attempt.
            isChangedGroup = false;
            return true;
        }
        /// <summary>
        /// 删除会员账户信息.
        /// </summary>
        /// <returns>成功返回真,否则返回假</returns>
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
                // The row count returned by Delete is not checked, and Delete runs no verification
                // of ID beforehand.
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// 验证用户信息的输入合法性 - 更新
        /// </summary>
        /// <returns>成功返回 True,失败返回 False</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Updates require an ID of at least 1, which a user loaded from the database has.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验证会员账户信息的输入十分合法 - 添加
        /// </summary>
        /// <returns>成功返回 真,失败返回 假</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Adding rejects only negative IDs, so a user whose load failed with ID -1 cannot be
            // added.
            if (ID < 0)
            {
                erMsg = "无效的操作";
                return false;
            }

            return true;
        }
        #endregion
        /// <summary>
        /// 取消订阅
        /// </summary>
        /// <param name="erMsg">错误消息</param>
        /// <returns></returns>
        public bool CancelSubscribe(out string erMsg)
        {
            erMsg = string.Empty;
            // Sets the unfollowed status and clears the group flag, so the Update below writes the
            // row without calling the gateway.
            this.Status = SitePublicEnum.WXUserStatus.取消关注;
            isChangedGroup = false;
            // The Update and the attention removal run between this open and the matching close,
            // and any failure closes on the failure path.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                if (!Update(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                // Removes every attention record for this user after the status is saved; if this
                // fails, the status write has already been issued.
                if (!WXTDimAttention.Remove("WXUserId=" + this.ID, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);

            return true;
        }
        /// <summary>
        /// 关注
        /// </summary>
        /// <param name="twoDimensionId">二维码Id</param>
        /// <returns></returns>
        public bool Subscribe(long twoDimensionId, out string erMsg)
        {
            erMsg = string.Empty;
            // Only a stored user can subscribe; an ID below 1 returns an error before any lookup.
            if (this.ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            WXTwoDimension twoDimension = WXTwoDimension.Create(twoDimensionId);
            // The QR code id must resolve to an existing WXTwoDimension record, otherwise the call
            // fails with 未知的二维码.
            if (twoDimension.ID < 1)
            {
                erMsg = "未知的二维码";
                return false;
            }
            //添加关注明细
            WXTDimAttention attention = WXTDimAttention.Create();
            // The attention record gets the current time, this user's ID and the QR code's ID.
            attention.DateTime = System.DateTime.Now;
            attention.WXUserId = this.ID;
            attention.TDimId = twoDimension.ID;
            if (!attention.Add(out erMsg))
            {
                // The error message from attention.Add is replaced with a fixed message, so the
                // specific cause is not passed on to the caller.
                erMsg = "添加关注明细失败";
                return false;
            }
            return true;
        }
    }


}
