/*
 * Records point awards for members and pages through their point history. Adding points is a
 * three-step write on one transactional connection. First the member's running Integral total in
 * T_Users is increased, then a detail row is inserted into F8_UserIntegral, and then the member's
 * level is recalculated through User.PromotionLevel. Any failing step closes the connection with
 * true as the third argument. The history query reads the VF8_UserIntegral view newest first, with
 * the caller's condition and paging.
 */
using System;
using System.Data;
using System.Web;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// Front-end point logic; each instance keeps the factory and transaction flag it was given
        /// at construction.
        /// </summary>
        public class Integral
        {
            Shove.DatabaseFactory.Factory _factory;
            bool _isOpenTransaction = false;

            /// <summary>
            /// 初始化
            /// </summary>
            public Integral()
            {
            }

            /// <summary>
            /// 初始化，非事务性类型
            /// </summary>
            /// <param name="factory"></param>
            public Integral(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
                // A null factory forces the non-transactional mode, whatever isOpenTransaction
                // says.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }
            /// <summary>
            /// 添加积分
            /// </summary>
            /// <param name="fields">字段</param>
            /// <param name="values">数据</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否执行成功</returns>
            public virtual bool AddIntegral(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                int integral = 0;
                //什么会员的积分记录
                long userId = -1;
                Shove.DatabaseFactory.Factory factory = null;
                // Scans the caller's fields case-insensitively, with or without square brackets,
                // to pull out the point amount and the member id. Fields {"UserId","Integral"}
                // with values {"42","10"} give userId 42 and integral 10. A missing or unparsable
                // Integral stays 0, and a repeated field keeps its last value.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "integral" || fields[i].ToString().ToLower() == "[integral]")
                    {
                        integral = Shove._Convert.StrToInt(values[i].ToString(), 0);
                    }
                    else if (fields[i].ToString().ToLower() == "userid" || fields[i].ToString().ToLower() == "[userid]")
                    {
                        userId = Shove._Convert.StrToLong(values[i].ToString(), -1);
                    }
                }
                // A missing or unparsable UserId leaves -1, which is rejected before any
                // connection is opened.
                if (userId == -1)
                {
                    erMsg = "会员ID为空";
                    return false;
                }
                // The connection is always opened with a transaction here, independent of
                // _isOpenTransaction, so the total, the detail row and the level change share one
                // transactional connection.
                factory = FactoryTranscation.OpenConnection(_factory, true);
                long ret = -1;
                try
                {
                    // The User logic is built over the same factory, so PromotionLevel runs on
                    // this connection after the two writes below.
                    SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User(factory, true);
                    // The null case in the SQL expression lets a member whose Integral is still
                    // null start from the award itself. With integral 10, the column becomes 10
                    // when null and Integral+10 otherwise. Zero affected rows means no user has
                    // that Id.
                    ret = factory.Update("T_Users", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Integral" }),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("Integral", "case when Integral is null then " + integral + " else Integral+" + integral + " end") }),
                        "Id=" + userId);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "刷新会员积分失败";
                        return false;
                    }
                    ret = factory.Insert("F8_UserIntegral", fields, values);
                    if (ret <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "添加积分数据失败";
                        return false;
                    }
                    //更新会员等级
                    if (!user.PromotionLevel(userId, out erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // Success closes with false as the third argument and true as the last, matching
                // the transaction opened above.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                return true;
            }
            /// <summary>
            /// 查询积分表体
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>结果数据表</returns>
            public virtual DataTable GetIntegralDetailByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    returnValue = factory.Open("VF8_UserIntegral", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return returnValue;
            }

        }
    }
}
