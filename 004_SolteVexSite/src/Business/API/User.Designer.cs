namespace SolteVex.Site.Business.API {
    using System.Web.Services;
    using System.ComponentModel;


    [System.Web.Services.WebServiceBindingAttribute(ConformsTo=System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.Web.Services.WebServiceAttribute(Namespace="http://webservice.example/")]
    public class User : System.Web.Services.WebService {
        [System.Web.Services.WebMethodAttribute()]
        public System.Data.DataSet UserRegister(string userName, string password, string email, string fromIp, string sign) {
            System.Data.DataTable result = new System.Data.DataTable("Result");
            System.Data.DataTable cookie = new System.Data.DataTable("Cookie");
            if (!SitePublicValue.ApiConfig.APIUserEnabled) {
                APIMethod.dtResult(ref result, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(result, cookie);
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, new string[] { userName, password, email, fromIp })) {
                APIMethod.dtResult(ref result, "-1", "签名错误");
                return APIMethod.dsReturn(result, cookie);
            }
            userName = Shove._Web.Utility.FilteSqlInfusion(userName);
            SolteVex.Site.Service.Base.DBFactory dbFactory = SolteVex.Site.Service.Base.DBFactory.Create(true);
            SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
            string erMsg = string.Empty;
            if (users.ChildrensByObject("Name='" + userName + "'", string.Empty, 0, 0, out erMsg).Count > 0) {
                dbFactory.CloseFactory(false);
                APIMethod.dtResult(ref result, "-2", string.IsNullOrEmpty(erMsg) ? "会员已存在" : "注册失败");
                return APIMethod.dsReturn(result, cookie);
            }
            long userId = -1;
            if (!string.IsNullOrEmpty(email)) {
                System.Data.DataTable table = users.ChildrensByTable("Email='" + email.Replace("'", "''") + "'", string.Empty, 0, 0, out erMsg);
                if (table != null && table.Rows.Count > 0) {
                    dbFactory.CloseFactory(false);
                    APIMethod.dtResult(ref result, "-3", string.IsNullOrEmpty(erMsg) ? "邮件已注册" : erMsg);
                    return APIMethod.dsReturn(result, cookie);
                }
            }
            try {
                SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create();
                user.DateTime = System.DateTime.Now;
                user.Name = userName;
                user.Email = email;
                user.Password = Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey).ToLower();
                user.Integral = 0;
                user = users.Add(user, out erMsg);
                if (user != null) {
                    userId = user.ID;
                }
                else {
                    dbFactory.CloseFactory(true);
                    APIMethod.dtResult(ref result, "-5", string.IsNullOrEmpty(erMsg) ? "注册失败" : erMsg);
                    return APIMethod.dsReturn(result, cookie);
                }
            }
            catch (System.Exception ex) {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                APIMethod.dtResult(ref result, "-4", string.IsNullOrEmpty(erMsg) ? "注册失败" : ex.Message);
                return APIMethod.dsReturn(result, cookie);
            }
            dbFactory.CloseFactory(false);
            string checkedId = userId.ToString().PadLeft(new System.Random(System.DateTime.Now.Millisecond).Next(10), '0');
            APIMethod.dtCookie(ref cookie, "CheckedId", string.Empty, System.Web.HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(checkedId, SitePublicFunction.PublicKey, "utf-8")));
            APIMethod.dtResult(ref result, "1", "注册成功");
            return APIMethod.dsReturn(result, cookie);
        }
        
        [System.Web.Services.WebMethodAttribute()]
        public System.Data.DataSet UserLogout(string userName, string fromIp, string sign) {
            System.Data.DataTable result = new System.Data.DataTable("Result");
            System.Data.DataTable cookie = new System.Data.DataTable("Cookie");
            if (!SitePublicValue.ApiConfig.APIUserEnabled) {
                APIMethod.dtResult(ref result, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(result, cookie);
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, new string[] { userName, fromIp })) {
                APIMethod.dtResult(ref result, "-1", "签名错误");
                return APIMethod.dsReturn(result, cookie);
            }
            userName = Shove._Web.Utility.FilteSqlInfusion(userName);
            SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
            string erMsg = string.Empty;
            System.Collections.Generic.List<SolteVex.Site.Service.User> found = users.ChildrensByObject("Name='" + userName + "'", string.Empty, 0, 0, out erMsg);
            if (found.Count <= 0) {
                APIMethod.dtResult(ref result, "-2", "无效的会员");
                return APIMethod.dsReturn(result, cookie);
            }
            SolteVex.Site.Service.User user = found[0];
            long userId = Shove._Convert.StrToLong(user.ID.ToString(), -1);
            if (userId != -1) {
                user.LastLoginIp = fromIp;
                user.Update(out erMsg);
            }
            APIMethod.dtCookie(ref cookie, "CheckedId");
            APIMethod.dtCookie(ref cookie, "ExpiresMinutes");
            APIMethod.dtCookie(ref cookie, "RepeatLogin");
            APIMethod.dtResult(ref result, "1", "退出成功");
            return APIMethod.dsReturn(result, cookie);
        }
        
        [System.Web.Services.WebMethodAttribute()]
        public System.Data.DataSet UserLogin(string userName, string fromIp, string sign) {
            System.Data.DataTable result = new System.Data.DataTable("Result");
            System.Data.DataTable cookie = new System.Data.DataTable("Cookie");
            if (!SitePublicValue.ApiConfig.APIUserEnabled) {
                APIMethod.dtResult(ref result, "-1000", "对不起,不提供此服务");
                return APIMethod.dsReturn(result, cookie);
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicValue.ApiConfig.APIUserPubKey, new string[] { userName, fromIp })) {
                APIMethod.dtResult(ref result, "-1", "签名错误");
                return APIMethod.dsReturn(result, cookie);
            }
            userName = Shove._Web.Utility.FilteSqlInfusion(userName);
            SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
            string erMsg = string.Empty;
            System.Collections.Generic.List<SolteVex.Site.Service.User> found = users.ChildrensByObject("Name='" + userName + "'", string.Empty, 0, 0, out erMsg);
            if (found.Count <= 0) {
                APIMethod.dtResult(ref result, "-2", "无效的会员");
                return APIMethod.dsReturn(result, cookie);
            }
            long userId = Shove._Convert.StrToLong(found[0].ID.ToString(), -1);
            SolteVex.Site.Service.Base.DBFactory dbFactory = SolteVex.Site.Service.Base.DBFactory.Create(true);
            try {
                Shove.DatabaseFactory.Factory factory = dbFactory.Factory;
                string tableName = "T_Users";
                Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "LastLoginTime", "LastLoginIp", "LoginCount" });
                factory.Update(tableName, fields, new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), fromIp, new Shove.DatabaseFactory.Factory.FieldValueCalculate("LoginCount", "case when LoginCount is null then 1 else LoginCount + 1 end") }), "[Id] = " + userId);
            }
            catch (System.Exception ex) {
                dbFactory.CloseFactory(true);
                APIMethod.dtResult(ref result, "-4", "登陆失败");
                SitePublicFunction.SysError(ex);
                return APIMethod.dsReturn(result, cookie);
            }
            dbFactory.CloseFactory(false);
            APIMethod.dtResult(ref result, "1", "登陆成功");
            string checkedId = userId.ToString().PadLeft(new System.Random(System.DateTime.Now.Millisecond).Next(10), '0');
            APIMethod.dtCookie(ref cookie, "CheckedId", string.Empty, System.Web.HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(checkedId, SitePublicFunction.PublicKey, "utf-8")));
            return APIMethod.dsReturn(result, cookie);
        }
        
        [System.Web.Services.WebMethodAttribute()]
        public System.Data.DataTable Users(int eimsId, string password, string condition, string timestamp, string sign) {
            System.Data.DataTable result = new System.Data.DataTable("Result");
            try {
                System.DateTime time = System.DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < System.DateTime.Now) {
                    APIMethod.dtResult(ref result, "-1001", "签名错误");
                    return result;
                }
            }
            catch {
                APIMethod.dtResult(ref result, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return result;
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { eimsId.ToString(), password, condition, timestamp })) {
                APIMethod.dtResult(ref result, "-1001", "签名错误");
                return result;
            }
            if (!APIMethod.NormallCheck(eimsId, password, ref result)) {
                return result;
            }
            if (string.IsNullOrEmpty(condition)) {
                APIMethod.dtResult(ref result, "-1000", "条件为空");
                return result;
            }
            condition = Shove._Web.Utility.FilteSqlInfusion(condition);
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try {
                result = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("\r\n                    select Id,[Name],[Sex],[Email],[QQ],[Telephone],[Mobile],[TypeId] as GroupId from T_Users where " + condition));
            }
            catch (System.Exception ex) {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                APIMethod.dtResult(ref result, "-1100", "异常错误");
                return result;
            }
            return APIMethod.ReturnTable(result, string.Empty);
        }
        
        [System.Web.Services.WebMethodAttribute()]
        public System.Data.DataTable UserGroups(int eimsId, string password, string timestamp, string sign) {
            System.Data.DataTable result = new System.Data.DataTable("Result");
            try {
                System.DateTime time = System.DateTime.Parse(timestamp);
                if (time.AddMinutes(15) < System.DateTime.Now) {
                    APIMethod.dtResult(ref result, "-1001", "签名错误");
                    return result;
                }
            }
            catch {
                APIMethod.dtResult(ref result, "-1005", "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
                return result;
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, new string[] { eimsId.ToString(), password, timestamp })) {
                APIMethod.dtResult(ref result, "-1001", "签名错误");
                return result;
            }
            if (!APIMethod.NormallCheck(eimsId, password, ref result)) {
                return result;
            }
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try {
                result = factory.Open("T_UserGroup", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id", "Name", "Description", "Default" }), "", "", 0, 0);
            }
            catch (System.Exception ex) {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                APIMethod.dtResult(ref result, "-1100", "异常错误");
                return result;
            }
            return APIMethod.ReturnTable(result, string.Empty);
        }
    }
}
