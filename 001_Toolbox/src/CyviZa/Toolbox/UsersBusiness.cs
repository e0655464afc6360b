using System;
using System.Data.Common;
using Shove.DatabaseFactory;

namespace CyviZa.Toolbox
{
    /// <summary>
    /// 用户业务: finds a cloud account of this site by its mobile number, in the site's copy of the
    /// cloud's list of users given rights on the site (T_TempImpowerUser, filled from the cloud by
    /// the back office).
    /// </summary>
    public class UsersBusiness
    {
        /// <summary>
        /// 根据手机号获取帐号ID; -1 when no user of the site has that mobile number.
        /// </summary>
        public long Get_UsersId(string mobile)
        {
            if (string.IsNullOrEmpty(mobile))
            {
                return -1;
            }

            Factory factory = new FactoryManager().factory;
            try
            {
                using (DbCommand cmd = factory.Connection.CreateCommand())
                {
                    cmd.CommandText = "select id from T_TempImpowerUser where mobile = @mobile";
                    DbParameter para = cmd.CreateParameter();
                    para.ParameterName = "@mobile";
                    para.Value = mobile;
                    cmd.Parameters.Add(para);
                    object id = cmd.ExecuteScalar();

                    return (id == null || id == DBNull.Value) ? -1 : Shove._Convert.StrToLong(id.ToString(), -1);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("UsersBusiness", "Get_UsersId", ex.ToString());
                return -1;
            }
            finally
            {
                factory.Close();
            }
        }
    }
}
