/*
 * Holds one F8_Options setting row: name, group, remark, key, string value, and flags for
 * editability and password type. Instances are filled by id with a single-row query or from a
 * supplied DataRow. The static Get* helpers load the option through Create(id) and convert its
 * Value text, returning a fixed fallback when the option is missing or the text cannot be
 * converted. ChangeValue sets Value and calls Update, which removes the "Option.{ID}" cache entry.
 * The static dictionary Update writes only the Value column for many ids through one factory and
 * clears their cache entries only when every write succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 系统运行环境变量
    /// </summary>
    public class Option : Base.Service, IDisposable
    {
        /// <summary>
        /// These fields back the public properties. Add, the id constructor and the Get* helpers
        /// use the fields directly; Init and the instance Update go through the properties.
        /// </summary>
        private string _Group;
        private bool _IsCanEdit;
        private bool _IsPassword;
        private string _Key;
        private string _Name;
        private string _Remark;
        private string _Value;

        /// <summary>
        /// 根据指定的ID获取Service[Option]实力
        /// </summary>
        /// <param name="id">实例[Option]ID</param>
        /// <returns>返回指定ID的Service[Option]实例,没有找到返回null</returns>
        public static Option Create(long id)
        {
            // Goes through the shared factory creator rather than the protected constructor. Every
            // Get* helper below relies on this call.
            return Base.ServiceFactoryCreator.Create<Option>(id, 3000);
        }
        /// <summary>
        /// 根据指定的ID集合获取Service[Option]实例集合
        /// </summary>
        /// <param name="ids">实例[Option]ID数组</param>
        /// <returns>返回指定ID集合的Service[Option]实例集合</returns>
        public static List<Option> Create(long[] ids)
        {
            // Loads all listed ids from F8_Options in one call, using the QueryFields columns.
            return Base.ServiceFactoryCreator.Create<Option, Option>("F8_Options", ids, Option.QueryFields);
        }

        /// <summary>
        /// 默认构造方法,实例化一个新的Option对象
        /// </summary>
        protected Option() : this(-1) { }

        /// <summary>
        /// 显示分组类别集合条件
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Name","Group", "Remark","Key","Value","IsCanEdit","IsPassword" };

        /// <summary>
        /// 获取当前对象的所属分组
        /// </summary>
        public string Group
        {
            get { return _Group; }
            set { _Group = value; }
        }
        /// <summary>
        /// 获取当前对象指示是否可以更改
        /// </summary>
        public bool IsCanEdit
        {
            get { return _IsCanEdit; }
            set { _IsCanEdit = value; }
        }
        /// <summary>
        /// 获取当前对象指示是否为密码型变量
        /// </summary>
        public bool IsPassword
        {
            get { return _IsPassword; }
            set { _IsPassword = value; }
        }
        /// <summary>
        /// 获取当前对象的标识
        /// </summary>
        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        /// <summary>
        /// 获取当前对象的名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 获取当前对象的备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// 获取当前对象的值
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// 用指定Id初始化一个新的Option类的实例
        /// </summary>
        /// <param name="id">Option的Id</param>
        protected Option(long id)
            : base()
        {
            // ID is preset to -1, so every early return below leaves an object that VerifyUpdate
            // will reject.
            this.TableName = "F8_Options";

            this.ID = -1;
            // An id below 1 skips the query and keeps ID at -1.
            if (id < 1) return;
            if (!this.OpenFactory(false)) return;
            // The empty table created here is replaced by the query result when the query
            // succeeds.
            DataTable dtOption = new DataTable();
            try
            {
                // Lists the same eight columns as QueryFields, written out inline.
                dtOption = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Name", "Group", "Remark", "Key", "Value", "IsCanEdit", "IsPassword"), "Id=" + id.ToString(), "", 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                Business.SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            // When no row matches, the table is disposed and ID stays -1.
            if (dtOption == null || dtOption.Rows.Count <= 0)
            {
                if (dtOption != null) dtOption.Dispose();
                return;
            }

            // ID is set only after a matching row is confirmed, so a positive ID means the row was
            // found.
            this.ID = id;

            this._Name = dtOption.Rows[0]["Name"].ToString();
            this._Group = dtOption.Rows[0]["Group"].ToString();
            this._Remark = dtOption.Rows[0]["Remark"].ToString();
            this._Key = dtOption.Rows[0]["Key"].ToString();
            this._Value = dtOption.Rows[0]["Value"].ToString();
            // Both flags are parsed from their text with a fallback of false.
            this._IsCanEdit = _Convert.StrToBool(dtOption.Rows[0]["IsCanEdit"].ToString(), false);
            this._IsPassword = _Convert.StrToBool(dtOption.Rows[0]["IsPassword"].ToString(), false);

            dtOption.Dispose();
        }

        /// <summary>
        /// Unlike the id constructor, this one does not preset ID to -1, so a null row leaves ID at
        /// the base default.
        /// </summary>
        protected Option(DataRow rowInfo)
        {
            this.TableName = "F8_Options";
            this.Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            // A non-numeric Id becomes 0; the other text columns are copied through ToString.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["Name"].ToString();
            this.Group = rowInfo["Group"].ToString();
            this.Remark = rowInfo["Remark"].ToString();
            this.Key = rowInfo["Key"].ToString();
            this.Value = rowInfo["Value"].ToString();
            this.IsCanEdit = _Convert.StrToBool(rowInfo["IsCanEdit"].ToString(), false);
            this.IsPassword = _Convert.StrToBool(rowInfo["IsPassword"].ToString(), false);
        }

        /// <summary>
        /// 默认构造方法,实例化一个新的Option对象
        /// </summary>
        public static Option Create()
        {
            // Chains to the id constructor with -1, so the object has ID -1 and no query runs.
            return new Option();
        }

        public static Option Create(DataRow rowInfo)
        {
            // Builds the instance from an existing row through the shared factory creator.
            return Base.ServiceFactoryCreator.Create<Option>(rowInfo, 3000);
        }

        #region IDisposable 成员
        /// <summary>
        /// The finalizer and Dispose both route through _Dispose, which only sets isDispose once.
        /// </summary>
        ~Option()
        {
            this._Dispose();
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
        /// 向数据库中插入一个Option对象
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            // Inserts all seven data columns from the backing fields. The row's Id comes back from
            // Insert as newId.
            erMsg = String.Empty;
            Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect("Name", "Group", "Remark", "Key","Value","IsCanEdit","IsPassword");
            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(this._Name, this._Group, this._Remark, this._Key, this._Value, this._IsCanEdit, this._IsPassword);

            long newId = -1;
            // A failed open returns false with erMsg left empty.
            if (!this.OpenFactory(false)) return false;
            try
            {
                newId = this.Factory.Insert("F8_Options", field, value);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            // A non-positive newId counts as failure. The factory is closed with true, and erMsg
            // stays empty.
            if (newId <= 0)
            {
                this.CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回null</returns>
        public static string GetString(long id)
        {
            // Returns null when Create gives no object; otherwise it returns the stored text
            // unchanged, which may be empty.
            Option option = Option.Create(id);
            if (option == null) return null;
            return option._Value;
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回null</returns>
        public static bool GetBoolean(long id)
        {
            // Returns false both for a missing option and for text that StrToBool cannot read.
            Option option = Option.Create(id);
            if (option == null) return false;
            return _Convert.StrToBool(option._Value, false);
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回0</returns>
        public static double GetDouble(long id)
        {
            // Returns 0 for a missing option and for non-numeric text.
            Option option = Option.Create(id);
            if (option == null) return 0;
            return _Convert.StrToDouble(option._Value, 0);
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回-1</returns>
        public static int GetInt(long id)
        {
            // Returns -1 for a missing option or non-numeric text; for example, "abc" gives -1. A
            // stored "-1" cannot be told apart from these failures.
            Option option = Option.Create(id);
            if (option == null) return -1;
            return _Convert.StrToInt(option._Value, -1);
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回-1</returns>
        public static long GetLong(long id)
        {
            // Uses the same -1 fallback as GetInt, but parses to a long.
            Option option = Option.Create(id);
            if (option == null) return -1;
            return _Convert.StrToLong(option._Value, -1);
        }

        /// <summary>
        /// 提取OPTION的实际值
        /// </summary>
        /// <param name="id">OPTION的ID值</param>
        /// <returns>成功提取返回OPTION值,失败返回当前时间</returns>
        public static DateTime GetDateTime(long id)
        {
            // A missing option or unparsable text yields the current time. The fallback is passed
            // to StrToDateTime as DateTime.Now.ToString().
            Option option = Option.Create(id);
            if (option == null) return DateTime.Now;
            return _Convert.StrToDateTime(option._Value, DateTime.Now.ToString());
        }

        /// <summary>
        /// 更改OPTION的实际值
        /// </summary>
        /// <param name="value">OPTION新值</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool ChangeValue(string value)
        {
            // Value changes in memory before the write. If Update fails, this object keeps the new
            // value, and the failure is logged with the ID and the reason.
            this.Value = value;
            string erMsg = String.Empty;
            if (!this.Update(out erMsg))
            {
                Log.RuntimeLog.Write.Error("更新操作失败,操作项ID:" + this.ID + ",原因:" + erMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 修改对象数据
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功修改返回true,否则返回false</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // An ID below 1 fails here, so objects from Create() (ID -1) cannot be updated.
            if (!this.VerifyUpdate(out erMsg))
                return false;

            Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect("Name", "Remark", "Group", "Key", "Value", "IsCanEdit", "IsPassword");
            Shove.DatabaseFactory.Factory.FieldValueCollect value = new Shove.DatabaseFactory.Factory.FieldValueCollect(this.Name, this.Remark, this.Group, this.Key, this.Value, this.IsCanEdit, this.IsPassword);

            // Opens with true, where the other methods pass false. A failed open returns false
            // with erMsg still empty.
            if (!OpenFactory(true)) return false;
            try
            {
                // Writes every column except Id to the row "Id=" + ID.
                this.Factory.Update(this.TableName, field, value, "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // The cache entry, for example "Option.7" for ID 7, is removed on the error path
                // as well as after success.
                Cache.CacheData.Remove("Option." + this.ID);
                erMsg = ex.Message;
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            this.CloseFactory(false);
            Cache.CacheData.Remove("Option." + this.ID);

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
            // Any ID below 1 is rejected with the same message VerifyAdd uses.
            if (this.ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证对象是否可以添加
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回true 失败返回false</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Rejects objects that already have a positive ID, so only objects that were never
            // loaded pass.
            if (this.ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量更新N个选项
        /// </summary>
        /// <param name="options">参数值集合,key键为ID,value为新值</param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回true 失败返回false</returns>
        public static bool Update(Dictionary<int, string> options, out string erMsg)
        {
            erMsg = string.Empty;
            // One factory is shared by every write in the loop below.
            Base.DBFactory dbfe = Base.DBFactory.Create(true);

            long lRet = -1;
            try
            {
                // Each entry writes only Value to the row "[Id]=" + key; for example, {3:"on",
                // 5:"10"} issues two updates. The first negative result closes the factory with
                // true, sets erMsg to the failure text and returns, so later keys are not written.
                foreach (int iId in options.Keys)
                {
                    lRet = dbfe.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(options[iId]), "[Id]=" + iId);
                    if (lRet < 0)
                    {
                        dbfe.CloseFactory(true);
                        erMsg = "更改失败";
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                dbfe.CloseFactory(true);
                // erMsg receives the full exception text from ToString, not just Message.
                erMsg = ex.ToString();
                Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            // An empty dictionary issues no writes, reaches this close and returns true.
            dbfe.CloseFactory(false);

            // 删除缓存
            foreach (int iId in options.Keys)
            {
                // Cache entries are removed only here, after every write succeeded; the failure
                // paths above leave them in place.
                Cache.CacheData.Remove("Option." + iId);
            }

            return true;
        }
        #endregion

    }
}
