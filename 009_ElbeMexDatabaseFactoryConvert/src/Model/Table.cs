/*
 * Table schema: a name plus fields and indexes kept in the order added. FieldCount reads the
 * Fields list live, so it also counts fields appended directly to the public list.
 */
using System.Collections.Generic;

namespace ElbeMex.DatabaseFactory.Convert.Model
{
    /// <summary>
    /// 数据表结构：字段与索引
    /// </summary>
    public class Table
    {
        public string Name;
        public IList<Field> Fields = new List<Field>();
        public IList<Index> Indexs = new List<Index>();

        public Table(string name)
        {
            Name = name;
        }

        public int FieldCount
        {
            get { return Fields.Count; }
        }

        public void AddField(Field field)
        {
            Fields.Add(field);
        }

        public void AddIndex(Index index)
        {
            Indexs.Add(index);
        }
    }
}
