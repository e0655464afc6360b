/*
 * Maps a table ID to the navigation type it belongs to and to a table kind (column, content, type
 * or other) by looking the ID up in two relation dictionaries in turn. The NavigateType property
 * then builds a navigation type object from the stored ID.
 */
using System.Web;
using Shove;
namespace SolteVex.Site.Business.Navigate.Base
{
    public class TableToNavigateType
    {
        public long NavigateTypeID { get; set; }
        public SitePublicEnum.TableType TableType { get; private set; }

        public Public.NavigateType NavigateType
        {
            get
            {
                // A new object is built on every read and nothing is cached here. The long ID is
                // narrowed to int first, so -1 is passed through unchanged.
                return Public.NavigateType.Create((int)this.NavigateTypeID);
            }
        }

        public static TableToNavigateType Create(long tableID)
        {
            return new TableToNavigateType(tableID);
        }

        public static TableToNavigateType Create(string tableName)
        {
            // The name is resolved to a table ID first, so both factories share one constructor
            // path.
            return new TableToNavigateType(Table.Create(tableName).ID);
        }

        private TableToNavigateType(long tableID)
        {
            // -1 means no navigation type, and the fields below stay at -1 unless a dictionary
            // lookup succeeds.
            long navTypeId = -1;

            // 站点栏目表没有对应的导航编号
            if (tableID == 8)
            {
                this.TableType = SitePublicEnum.TableType.栏目;
                this.NavigateTypeID = -1;
                return;
            }

            // 内容表
            if (TableRelation.ContentTableToNavigateType.TryGetValue(tableID, out navTypeId))
            {
                this.NavigateTypeID = navTypeId;
                this.TableType = SitePublicEnum.TableType.内容;
            }
            // 类别表
            else if (TableRelation.TypeTableToNavigateType.TryGetValue(tableID, out navTypeId))
            {
                this.NavigateTypeID = navTypeId;
                this.TableType = SitePublicEnum.TableType.类别;
            }
            else
            {
                this.NavigateTypeID = -1;
                this.TableType = SitePublicEnum.TableType.其他;
            }
        }
    }
}
