/*
 * Two tests run on the test database that NavigateDatabase.Create sets up. The first seeds two
 * columns of table 33, gives only one of them a saved setting, then reads the send-order field
 * list and checks how columns with and without a setting come back. The second adds a setting
 * through FieldConfigCollection and reloads it by the returned ID to see what reached
 * T_ColumnsConfig.
 */
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The list column settings page (ChangeColDisplay) reads every column of the list's table with
    /// its saved setting, if any (GetEditFieldList's left join): a column without a setting yet
    /// comes with empty setting fields.
    /// </summary>
    public class ColumnSettingsTests
    {
        [Fact]
        public void ColumnsWithAndWithoutASettingAreListed()
        {
            NavigateDatabase.Create();
            // T_Tables and T_TableColumns are not created here, so they come from
            // NavigateDatabase.Create; the config tables are emptied so rows left by an earlier
            // run cannot change the counts.
            NavigateDatabase.Execute("create table if not exists T_VirtualColumns (Id integer primary key autoincrement, TableId integer, ColumnName varchar(50),"
                + " ColumnAliasName varchar(50), ColumnType varchar(20), isSystem boolean, [Order] integer, DifferentiateTag integer);"
                + "create table if not exists T_ColumnsConfig (Id integer primary key autoincrement, [Option] integer, NavigateId integer, TypeId integer,"
                + " DataType integer, ColumnId integer, ColumnAliasName varchar(50), Enabled boolean, ShowInList boolean);"
                + "delete from T_ColumnsConfig; delete from T_VirtualColumns;"
                + "insert into T_Tables (Id, Name, AliasName) values (33, 'F8_Orders', '订单');"
                + "insert into T_TableColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, isSystem, [Order]) values (151, 33, 'OrderNo', '订单编号:', 'nvarchar', 1, 1);"
                + "insert into T_TableColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, isSystem, [Order]) values (152, 33, 'TotalMoney', '订单商品总金额:', 'float', 1, 2);"
                + "insert into T_ColumnsConfig ([Option], NavigateId, TypeId, DataType, ColumnId, ColumnAliasName, Enabled, ShowInList) values (23, -1, -1, 1, 151, '订单号', 1, 1);");

            string message;
            DataTable columns = FieldFactory.Create(SitePublicEnum.Model.sendorder, -1).GetEditFieldList(-1, SitePublicEnum.DeviceDataType.PC数据, out message);

            // Both columns come back, including the one with no setting, with OrderNo ([Order] 1)
            // first.
            Assert.Equal(2, columns.Rows.Count);
            Assert.Equal("订单号", columns.Rows[0]["ColumnAliasName"].ToString());
            // Column 152 has no setting row, so its setting alias is empty while DefaultAliasName
            // still holds the column's own alias.
            Assert.Equal("", columns.Rows[1]["ColumnAliasName"].ToString());
            Assert.Equal("订单商品总金额:", columns.Rows[1]["DefaultAliasName"].ToString());
        }

        [Fact]
        public void ASettingAddedThroughTheColumnsCollectionIsStored()
        {
            NavigateDatabase.Create();
            // The table is dropped rather than created only if absent, so it always has the
            // EnabledOriginal and ShowInListOriginal columns even if the other test's narrower
            // layout is left over.
            NavigateDatabase.Execute("drop table if exists T_ColumnsConfig; create table T_ColumnsConfig (Id integer primary key autoincrement, [Option] integer, NavigateId integer,"
                + " TypeId integer, DataType integer, ColumnId integer, ColumnAliasName varchar(50), Enabled boolean, ShowInList boolean, EnabledOriginal boolean, ShowInListOriginal boolean)");
            FieldConfig config = FieldConfig.Create(-1);
            config.Option = SitePublicEnum.Model.sendorder;
            config.NavigateId = config.TypeId = -1;
            config.ColumnId = 151;
            config.ColumnAliasName = "订单号";
            config.Enabled = config.ShowInList = true;
            config.DeviceType = SitePublicEnum.DeviceDataType.PC数据;

            string message;
            FieldConfig added = FieldConfigCollection.Create(-1).Add(config, out message);
            Assert.NotNull(added);
            // Reloading by the new ID makes the check read the stored row, not the object that was
            // added.
            FieldConfig stored = FieldConfig.Create(added.ID);
            Assert.Equal("151 订单号 True", stored.ColumnId + " " + stored.ColumnAliasName + " " + stored.ShowInList);
        }
    }
}
