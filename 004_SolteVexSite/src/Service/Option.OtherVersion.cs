/*
 * Loads, inserts and updates rows of the F8_Options table, where each row is a named setting with
 * a group, remark, key, string value and two flags. An instance is filled either by querying one
 * row by id in the constructor or from a DataRow through Init. All constructors are protected, so
 * the static Create overloads are the public way in. The static Get* helpers load one option by id
 * and convert its Value string to the wanted type with a fixed fallback. Both Update paths remove
 * the cache entry named "Option." plus the id after writing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 系统参数操作
    /// </summary>
    public class Option : Base.Service, IDisposable
    {
        /// <summary>
        /// 查询字段列表
        /// </summary>
        public static string[] QueryFields =
        {
            "Id",
            "Name",
            "Group",
            "Remark",
            "Key",
            "Value",
            "IsCanEdit",
            "IsPassword"
        };

        /// <summary>
        /// Backing fields for the properties below. The id constructor fills them directly, while
        /// Init goes through the properties, which here only assign these same fields.
        /// </summary>
        private string _Group;
        private bool _IsCanEdit;
        private bool _IsPassword;
        private string _Key;
        private string _Name;
        private string _Remark;
        private string _Value;
        public string Group
        {
            get { return _Group; }
            set { _Group = value; }
        }

        /// <summary>
        /// 可更改
        /// </summary>
        public bool IsCanEdit
        {
            get { return _IsCanEdit; }
            set { _IsCanEdit = value; }
        }

        public bool IsPassword
        {
            get { return _IsPassword; }
            set { _IsPassword = value; }
        }

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }


        /// <summary>
        /// Empty instance: chaining to the id constructor with -1 leaves ID at -1 and skips all
        /// database access.
        /// </summary>
        protected Option()
            : this(-1)
        {
        }

        protected Option(long id)
        {
            TableName = "F8_Options";

            // ID starts at -1 and is set to id only once a matching row has been read, so every
            // early return below leaves the instance marked as not loaded.
            ID = -1;

            if (id < 1)
            {
                return;
            }

            if (!OpenFactory(false))
            {
                return;
            }

            var table = new DataTable();
            try
            {
                // The filter is built by concatenating the long id, e.g. id 15 gives Id=15; only
                // the first row of the result is used below.
                table = Factory.Open(
                    TableName,
                    new Factory.FieldCollect(QueryFields),
                    "Id=" + id,
                    string.Empty,
                    0,
                    0
                    );
            }
            catch (Exception ex)
            {
                // On a query error the factory is closed with true, the error is recorded and the
                // instance keeps ID -1.
                CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                return;
            }

            CloseFactory(false);

            if (table == null || table.Rows.Count == 0)
            {
                if (table != null)
                {
                    table.Dispose();
                }

                return;
            }

            ID = id;

            _Name = table.Rows[0]["Name"].ToString();
            _Group = table.Rows[0]["Group"].ToString();
            _Remark = table.Rows[0]["Remark"].ToString();
            _Key = table.Rows[0]["Key"].ToString();
            _Value = table.Rows[0]["Value"].ToString();

            // Flags are stored as text and parsed with false passed as the fallback value.
            _IsCanEdit = _Convert.StrToBool(table.Rows[0]["IsCanEdit"].ToString(), false);
            _IsPassword = _Convert.StrToBool(table.Rows[0]["IsPassword"].ToString(), false);

            table.Dispose();
        }

        /// <summary>
        /// Builds from a row that was already fetched, without a query of its own.
        /// </summary>
        protected Option(DataRow rowInfo)
            : base()
        {
            TableName = "F8_Options";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // A null row returns before anything is assigned.
            if (rowInfo == null)
            {
                return;
            }

            // Unlike the id constructor, ID comes from the row's Id column, with 0 as the fallback
            // when it is not a number.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            Group = rowInfo["Group"].ToString();
            Remark = rowInfo["Remark"].ToString();
            Key = rowInfo["Key"].ToString();
            Value = rowInfo["Value"].ToString();

            IsCanEdit = _Convert.StrToBool(rowInfo["IsCanEdit"].ToString(), false);
            IsPassword = _Convert.StrToBool(rowInfo["IsPassword"].ToString(), false);
        }

        public static Option Create()
        {
            // Calls the parameterless constructor directly, so no database read takes place and ID
            // is -1.
            return new Option();
        }

        public static Option Create(long id)
        {
            // Unlike Create(), construction goes through ServiceFactoryCreator with the id and the
            // constant 104400 rather than calling the constructor directly.
            return ServiceFactoryCreator.Create<Option>(id, 104400);
        }
        /// <summary>
        /// 根据编号初始化列表.建议参数控制在30个之内.
        /// </summary>
        /// <param name="ids">参数编号集</param>
        /// <returns></returns>
        public static List<Option> Create(long[] ids)
        {
            // Hands the table name, the ids and QueryFields to ServiceFactoryCreator, which builds
            // the list.
            return ServiceFactoryCreator.Create<Option, Option>("F8_Options", ids
                , QueryFields);
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="rowInfo">参数记录行</param>
        /// <returns>参数</returns>
        public static Option Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Option>(rowInfo, 104400);
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~Option()
        {
            _Dispose();
        }
        private bool isDispose;
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // After an explicit Dispose the finalizer is not needed, so the runtime is told to
            // skip it.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only flips isDispose, since there is nothing to release; the flag makes a second call
        /// from Dispose or the finalizer return at once.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="erMsg">错误日志</param>
        /// <returns>是否添加成功</returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // Column names and the values below are matched by position, so both arrays must list
            // the seven fields in the same order.
            var fc = new Factory.FieldCollect(
                new[] { "Name", "Group", "Remark", "Key", "Value", "IsCanEdit", "IsPassword" }
                );

            var fvc = new Factory.FieldValueCollect(
                new object[] { _Name, _Group, _Remark, _Key, _Value, _IsCanEdit, _IsPassword }
                );

            long id = -1;


            if (!OpenFactory(false))
            {
                return false;
            }


            try
            {
                // Insert returns the new row id. It is only checked for being positive and is not
                // copied into ID.
                id = Factory.Insert(
                    "F8_Options",
                    fc,
                    fvc
                    );
            }
            catch (Exception ex)
            {
                CloseFactory(true);

                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                return false;
            }
            // A non-positive id counts as failure: the factory is closed with true and erMsg stays
            // empty.
            if (id <= 0)
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 获取参数的字符型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的值</returns>
        public static string GetString(long id)
        {
            // Each Get* helper loads the option through Create(id) and works only on its stored
            // Value string.
            Option option = Create(id);
            return option._Value;
        }

        /// <summary>
        /// 获取参数的布尔型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的布尔型值</returns>
        public static bool GetBoolean(long id)
        {
            Option option = Create(id);
            // Value is parsed with false as the fallback.
            return _Convert.StrToBool(option._Value, false);
        }

        /// <summary>
        /// 获取参数的双精度型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的双精度型值</returns>
        public static double GetDouble(long id)
        {
            Option option = Create(id);
            return _Convert.StrToDouble(option._Value, 0.0);
        }

        /// <summary>
        /// 获取参数的整型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的整型值</returns>
        public static int GetInt(long id)
        {
            Option option = Create(id);
            // The fallback is -1 for GetInt and GetLong and 0.0 for GetDouble, so a Value of "abc"
            // makes GetInt return -1.
            return _Convert.StrToInt(option._Value, -1);
        }

        /// <summary>
        /// 获取参数的长整型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的长整型值</returns>
        public static long GetLong(long id)
        {
            Option option = Create(id);
            return _Convert.StrToLong(option._Value, -1);
        }

        /// <summary>
        /// 获取参数的日期时间型值
        /// </summary>
        /// <param name="id">参数编号</param>
        /// <returns>参数的日期时间型值</returns>
        public static DateTime GetDateTime(long id)
        {
            Option option = Create(id);
            // The fallback is the current time as a string, so an unparsable Value yields roughly
            // the moment of the call rather than a fixed date.
            return _Convert.StrToDateTime(option._Value, DateTime.Now.ToString());
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg">错误日志</param>
        /// <returns>是否成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // Only instances with an ID of 1 or more may be written. Otherwise erMsg carries
            // VerifyUpdate's message.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // These are the same seven columns as Add in a different order. Again, each name is
            // paired with the value at the same position in fvc.
            var fc = new Factory.FieldCollect(
                new[] { "Name", "Remark", "Group", "Key", "Value", "IsCanEdit", "IsPassword" }
                );

            var fvc = new Factory.FieldValueCollect(
                new object[] { Name, Remark, Group, Key, Value, IsCanEdit, IsPassword }
                );

            // Unlike Add, the factory is opened with true here.
            if (!OpenFactory(true))
            {
                return false;
            }

            try
            {
                // The row is matched by ID, e.g. ID 7 updates where Id=7, and the cache key
                // removed is Option.7.
                Factory.Update(
                    TableName,
                    fc,
                    fvc,
                    "Id=" + ID
                    );
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // 修改配置信息过后需要清空参数缓存信息。
                Cache.CacheData.Remove("Option." + ID);
                // On failure erMsg carries only the exception message, while the full exception
                // goes to RecordError.
                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                return false;
            }

            CloseFactory(false);
            // The same key is removed on success, so it is cleared whether or not the write
            // succeeded.
            Cache.CacheData.Remove("Option." + ID);
            return true;
        }
        /// <summary>
        /// 值内容改变
        /// </summary>
        /// <param name="value">值</param>
        /// <returns></returns>
        public bool ChangeValue(string value)
        {
            // Value is changed in memory before Update runs and is not restored if the update
            // fails.
            this.Value = value;
            string returnmsg = string.Empty;
            if (!this.Update(out returnmsg))
            {
                // The failure is logged with the option id and Update's message; callers only see
                // false.
                Log.RuntimeLog.Write.Error("更新操作失败,操作项ID:" + this.ID + ",原因:" + returnmsg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 校验数据
        /// </summary>
        /// <param name="erMsg">错误日志</param>
        /// <returns>是否合格</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID below 1 means no row was loaded: the id constructor leaves -1, and Init falls
            // back to 0.
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }


            return true;
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <param name="erMsg">错误日志</param>
        /// <returns>是否合格</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            if (ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }

            // 数据已经在数据库中有了。

            return false;
        }

        /// <summary>
        /// 修改参数设置
        /// </summary>
        /// <param name="options">参数编号-参数新值</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns></returns>
        public static bool Update(Dictionary<int, string> options, out string erMsg)
        {
            erMsg = string.Empty;

            // One DBFactory, opened with true, covers every update in the loop. It is closed once:
            // with true on any error and with false on success.
            DBFactory db = DBFactory.Create(true);

            long noneffect = -1;
            try
            {

                // Each entry writes only the Value column of the row whose Id equals the key, e.g.
                // {3: "on"} sets Value to on where [Id]=3.
                foreach (int optionid in options.Keys)
                {
                    // noneffect keeps only the return of the last update, so the check below reads
                    // that one call.
                    noneffect = db.Factory.Update(
                        "F8_Options",
                        new Factory.FieldCollect(new[] { "Value" }),
                        new Factory.FieldValueCollect(new object[] { options[optionid] }),
                        "[Id]=" + optionid
                        );
                }
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);

                // Here erMsg gets the full exception text, not only its message as in the instance
                // methods.
                erMsg = ex.ToString();

                SitePublicFunction.RecordError(ex);

                return false;
            }

            // With an empty dictionary the loop never runs, noneffect stays -1, and the method
            // returns false with 更改失败.
            if (noneffect < 0)
            {
                db.CloseFactory(true);
                erMsg = "更改失败";
                return false;
            }

            db.CloseFactory(false);
            // Cache entries are cleared for every key only after a successful close, e.g. keys 3
            // and 8 remove Option.3 and Option.8.
            foreach (int optionid in options.Keys)
            {
                Cache.CacheData.Remove("Option." + optionid);
            }
            return true;
        }
    }
}
