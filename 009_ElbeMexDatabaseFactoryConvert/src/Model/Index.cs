/*
 * Pairs an index name with the SQL text that creates it, both stored as given.
 */
namespace ElbeMex.DatabaseFactory.Convert.Model
{
    /// <summary>
    /// 索引：名称与创建语句
    /// </summary>
    public class Index
    {
        public string Name;
        public string Sql;

        public Index(string name, string sql)
        {
            Name = name;
            Sql = sql;
        }
    }
}
