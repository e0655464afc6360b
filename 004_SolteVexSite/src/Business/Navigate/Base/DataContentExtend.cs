/*
 * Loads, validates and saves one per-device extension row that belongs to a master content row,
 * found by MasterId and DeviceType. A subclass passes its table ID and column lists to the loading
 * constructor, which reads the first matching row and hands it to the virtual Init. Add, Update
 * and SaveTo write the seven fixed columns plus whatever AddExtendFieldCollect appends. ID carries
 * the state: -1 means no row yet, 0 means loading failed, and a positive value is the stored row,
 * so AddOrUpdate, the Verify methods and Delete all branch on it. Each database path opens the
 * factory, closes it with true on failure or false on success, and logs any exception it catches.
 */
using System;
using System.Data;
using System.Linq;
using SolteVex.Site.Business.Navigate.Field;
namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Instances come only through the two protected constructors, so subclasses such as JobExtend
    /// supply their own factory method.
    /// </summary>
    public class DataContentExtend : DataExtend, IDataContentExtend
    {
        /// <summary>
        /// Default Order, the same value Init falls back to when the Order column does not parse.
        /// </summary>
        private int _Order = 999999;
        private IDataType _Type;

        public long TypeId { get; set; }

        public bool IsShow { get; set; }

        public int Order
        {
            get
            {
                return _Order;
            }
            set
            {
                _Order = value;
            }
        }

        public bool IsPush { get; set; }

        /// <summary>
        /// Add, Update and SaveTo each set this to the current time as a Windows file time
        /// (100-nanosecond ticks), so every save writes a fresh value.
        /// </summary>
        public long DataVersion { get; set; }

        public IDataType Type
        {
            get
            {
                // Built once from the master table of TableID and cached; a changed TypeId is not
                // reflected until ClearCache runs, which Update does after a successful write.
                if (_Type == null)
                {
                    _Type = Navigate.Base.DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
                }
                return _Type;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="masterId">主表内容项ID</param>
        protected DataContentExtend(SitePublicEnum.DeviceDataType deviceType, long masterId, long tableID, string[] queryFields, string[] customerFields)
        {
            TableID = tableID;
            DeviceType = deviceType;
            MasterId = masterId;
            // An invalid master ID is marked -1, the same as "no row"; a failed open is marked 0,
            // like a failed query.
            if (masterId < 1)
            {
                ID = -1;
                return;
            }
            // Reads open the factory with false; every later exit of this constructor closes it
            // exactly once.
            if (!OpenFactory(false))
            {
                ID = 0;
                return;
            }
            DataTable table = null;
            try
            {
                // The column list is the subclass's fixed query fields followed by its customer
                // fields, so the row given to Init carries both.
                Shove.DatabaseFactory.Factory.FieldCollect field = new Shove.DatabaseFactory.Factory.FieldCollect(queryFields);
                field.Add(customerFields);
                // Selects the row for this master and this device type; if several match, only the
                // first is used below.
                table = Factory.Open(TableName, field, string.Concat("MasterId=", masterId, " and DeviceType=", (int)deviceType), string.Empty, 0, 0);
            }
            catch (System.Exception Error)
            {
                // A failed query sets ID 0 and returns before Init, so the object keeps only
                // TableID, DeviceType and MasterId.
                CloseFactory(true);
                ID = 0;
                Log.RuntimeLog.Write.Error(string.Concat("类名：", GetType().Name), Error);
                return;
            }
            CloseFactory(false);

            // No matching row leaves ID -1, which VerifyAdd accepts, so a later AddOrUpdate
            // inserts a new row for this master and device.
            if ((table == null) || (table.Rows.Count == 0))
            {
                ID = -1;
                return;
            }
            // Init is virtual, so a subclass override runs here, before the subclass constructor
            // body; JobExtend's override reads only static fields, which are already set.
            Init(table.Rows[0]);
            table.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">初始化信息数据集</param>
        protected DataContentExtend(long tableID, DataRow rowInfo)
        {
            TableID = tableID;
            // A null row reaches Init and leaves ID -1.
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化对像信息
        /// </summary>
        /// <param name="rowInfo">初始化信息数据集</param>
        protected virtual void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Each column falls back on a default when its text does not parse: ID and MasterId
            // become -1, TypeId 0 (which all three Verify methods reject), Order 999999,
            // DataVersion 0 and the flags false.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            MasterId = Shove._Convert.StrToLong(rowInfo["MasterId"].ToString(), -1);
            // An unparsable DeviceType goes through the integer cast and becomes the enum value
            // -1.
            DeviceType = (SitePublicEnum.DeviceDataType)(int)Shove._Convert.StrToLong(rowInfo["DeviceType"].ToString(), -1);
            IsShow = Shove._Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            TypeId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            Order = Shove._Convert.StrToInt(rowInfo["Order"].ToString(), 999999);
            DataVersion = Shove._Convert.StrToLong(rowInfo["DataVersion"].ToString(), 0);
            IsPush = Shove._Convert.StrToBool(rowInfo["IsPush"].ToString(), false);
        }

        /// <summary>
        /// 保存多设备的扩展表数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool AddOrUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // When DataChanged is false nothing is written and the call still counts as success.
            if (!DataChanged) { return true; }
            if (MasterId < 1) { erMsg = "主表不存在！"; return false; }
            // ID 0 and ID -1 both go to Add, where VerifyAdd turns ID 0 (a failed load) into an
            // error instead of inserting.
            if (ID < 1)
            {
                return Add(out erMsg);
            }
            else
            {
                return Update(out erMsg);
            }
        }

        /// <summary>
        /// 向数据库中插入一项新数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 成功  false 失败</returns>
        protected virtual bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            //验证数据
            if (!VerifyAdd(out erMsg)) { return false; }
            //设置数据更新版本号
            DataVersion = DateTime.Now.ToFileTime();
            //构造数据对像
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush" });
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush });
            // Both collections are passed by ref so further column/value pairs can be appended
            // after the seven fixed ones.
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The returned key becomes ID, so after a successful Add the next AddOrUpdate
                // takes the Update path.
                ID = Factory.Insert(TableName, fields, values);
                // A key below 1 is treated as a failed insert and the factory is closed with true.
                if (ID < 1) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg(1); return false; }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                Log.RuntimeLog.Write.Error("类名：" + GetType().Name, e);
                return false;
            }
            CloseFactory(false);
            return true;
        }



        /// <summary>
        /// 向数据库中修改现有数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 成功  false 失败</returns>
        protected virtual bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            //验证数据
            if (!VerifyUpdate(out erMsg)) { return false; }
            //设置数据更新版本号
            DataVersion = DateTime.Now.ToFileTime();
            //构造数据对像
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush" });
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Only the row with this ID is changed; DeviceType and MasterId are rewritten with
                // the object's current values.
                Factory.Update(TableName, fields, values, string.Concat("Id=", ID));
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                Log.RuntimeLog.Write.Error("类名：" + GetType().Name, e);
                return false;
            }
            CloseFactory(false);
            // Drops the cached Type so it is rebuilt from the saved TypeId on next access.
            ClearCache();
            return true;
        }


        /// <summary>
        /// 保存多设备时从指定的数据类型，向指定的数据类型复制数据
        /// </summary>
        /// <param name="dataType">数据设备类型</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 成功  false 失败</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            //验证数据
            if (!VerifyCopy(out erMsg)) { return false; }
            //设置数据更新版本号
            DataVersion = DateTime.Now.ToFileTime();

            //根据数据类型取得对应的判断属性
            string devChkProperty = (new string[] { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" })[(int)dataType];

            //向上层取出第一个允许该设备类型的那个栏目
            int count = 0;
            // The property-name array above is indexed by the enum's integer value: 1 gives IsPc
            // up to 4 for IsApp, 0 gives an empty name, and a larger value throws. srceTypeId
            // starts at this row's own type and follows the walk below.
            long srceTypeId = TypeId;
            IDataType type = Navigate.Base.DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // Walks up at most nine levels, stopping at the first type whose device flag is true
            // or when the current type has ParentId 0 or less; the last type reached is used even
            // if its flag is false. Example: TypeId 30 is not enabled for the target device but
            // its parent 20 is, so the copy gets TypeId 20.
            while (type != null && type.ParentId > 0 && count++ < 9)
            {
                if (type.GetPropertyToBool(devChkProperty)) { break; }
                type = type.Parent;
                srceTypeId = type.ID;
            }

            //构造数据对像
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush" });
            // The copy keeps MasterId, Order, IsShow, IsPush and the new DataVersion but takes the
            // target device and the type found above.
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { (int)dataType, MasterId, srceTypeId, Order, IsShow, DataVersion, IsPush });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Always inserts a new row; this object's ID and DeviceType stay unchanged, so it
                // still describes the source row.
                if (Factory.Insert(TableName, fields, values) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                Log.RuntimeLog.Write.Error("类名：" + GetType().Name, e);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 向数据库中删除现有的一条数据，并销毁对像
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 成功  false 失败</returns>
        public override bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // With no stored row there is nothing to delete, and that counts as success.
            if (ID < 1) { return true; }
            if (!OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }
            try
            {
                Factory.Delete(TableName, string.Concat("Id=", ID));
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                Log.RuntimeLog.Write.Error("类名：" + GetType().Name, e);
                return false;
            }
            CloseFactory(false);
            // ID -1 lets the same object be inserted again through AddOrUpdate;
            // QueryCacheProxy.DeleteUpdate is then told which device and table changed.
            ID = -1;
            Query.QueryCacheProxy.DeleteUpdate(DeviceType, TableID);
            return true;

        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 验证通过  false 验证未通过</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // ID 0 means the constructor could not read the row, so no save is allowed.
            if (ID == 0) { erMsg = "获取扩展数据时失败"; return false; }
            // Add needs a negative ID; a positive one already has a stored row.
            if (ID > 0) { erMsg = "无效的操作"; return false; }
            if (TypeId < 1) { erMsg = "无效的类别ID"; return false; }
            return true;
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 验证通过  false 验证未通过</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID == 0) { erMsg = "获取扩展数据时失败"; return false; }
            // A negative ID fails here with an empty message.
            if (ID < 1) { return false; }
            if (TypeId < 1) { erMsg = "无效的类别ID"; return false; }
            return true;
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>true 验证通过  false 验证未通过</returns>
        public override bool VerifyCopy(out string erMsg)
        {
            erMsg = string.Empty;
            // SaveTo needs only a non-zero ID, so an unsaved object with ID -1 can still be copied
            // to another device.
            if (ID == 0) { erMsg = "获取扩展数据时失败"; return false; }
            if (MasterId < 1) { erMsg = "主表不存在！"; return false; }
            if (TypeId < 1) { erMsg = "无效的类别ID"; return false; }
            return true;
        }

        /// <summary>
        /// 清空缓存数据
        /// </summary>
        public override void ClearCache()
        {
            _Type = null;
        }
    }
}
