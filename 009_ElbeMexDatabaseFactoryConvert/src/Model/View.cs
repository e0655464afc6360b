/*
 * Plain holder that pairs a view's name with the SQL statement that creates it; both fields are
 * public and can be changed.
 */
namespace ElbeMex.DatabaseFactory.Convert.Model
{
    /// <summary>
    /// 视图：名称与创建语句
    /// </summary>
    public class View
    {
        public string Name;
        public string Sql;

        public View(string name, string sql)
        {
            Name = name;
            Sql = sql;
        }
    }
}
