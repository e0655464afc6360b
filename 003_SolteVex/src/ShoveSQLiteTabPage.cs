/*
 * A TabPage that carries only public fields and has no behaviour of its own, so the code managing
 * the tabs reads and sets them directly. A new page starts in the Open and Show states, is not
 * dirty, has an empty table name and has no grids.
 */
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// DatabaseManage 的表页：记下它显示的表、打开方式（新建/编辑结构/浏览数据）、编辑状态、是否有未保存的修改，
    /// 以及页上的结构表格与数据表格。
    /// </summary>
    public class ShoveSQLiteTabPage : TabPage
    {
        public enum ShowState
        {
            Create,
            Edit,
            Open
        }

        public enum EditeState
        {
            Show,
            Eidt,
            CreateNewColumn
        }

        public string TableName = "";
        public ShowState TableState = ShowState.Open;
        public EditeState TableEditeState = EditeState.Show;
        public bool IsDirty = false;
        public DataGridView GvEditeTable = null;
        public DataGridView GvShowTable = null;
    }
}
