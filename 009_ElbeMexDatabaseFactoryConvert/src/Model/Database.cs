/*
 * Schema holder: tables and views in the order added. Both lists are public and start empty, and
 * the Add methods append without any duplicate check.
 */
using System.Collections.Generic;

namespace ElbeMex.DatabaseFactory.Convert.Model
{
    /// <summary>
    /// 数据库结构：数据表与视图
    /// </summary>
    public class Database
    {
        public IList<Table> Tables = new List<Table>();
        public IList<View> Views = new List<View>();

        public void AddTable(Table table)
        {
            Tables.Add(table);
        }

        public void AddView(View view)
        {
            Views.Add(view);
        }
    }
}
