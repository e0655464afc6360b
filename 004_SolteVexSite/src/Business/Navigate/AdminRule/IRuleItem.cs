/*
 * Describes a permission item that sits in a tree: it has an ID, name, sort order, parent ID and
 * type, and lets callers read named fields.
 */
namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 权限项接口
    /// </summary>
    public interface IRuleItem
    {
        long ID { get; }

        string Name { get; }

        int Order { get; }

        long ParentId { get; }

        int Type { get; }

        /// <summary>
        /// The GetPropertyTo* variants read the same field as GetProperty but return it as one
        /// fixed type; formate is passed along for the date-to-text form.
        /// </summary>
        object GetProperty(string fieldName);

        bool GetPropertyToBool(string fieldName);

        System.DateTime GetPropertyToDateTime(string fieldName);

        double GetPropertyToDouble(string fieldName);

        float GetPropertyToFloat(string fieldName);

        int GetPropertyToInteger(string fieldName);

        long GetPropertyToLong(string fieldName);

        string GetPropertyToStrDateTime(string fieldName, string formate);

        string GetPropertyToString(string fieldName);
    }
}
