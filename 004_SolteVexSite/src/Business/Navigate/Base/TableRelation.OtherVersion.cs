/*
 * Holds fixed lookups between numeric table IDs, with helpers over the master-to-extend and
 * type-to-content maps. The dictionaries line up: each TypeToContent pair joins a key of
 * TypeTableToNavigateType to a key of ContentTableToNavigateType that has the same navigate type.
 * For example, 18 maps to 17, and both of those map to navigate type 1. Every helper returns -1
 * for an unknown ID.
 */
using System.Collections.Generic;

namespace SolteVex.Site.Business.Navigate.Base
{
    public class TableRelation
    {
        public readonly static Dictionary<long, long> ContentTableToNavigateType = new Dictionary<long, long>() { { 17, 1 }, { 10, 2 }, { 5, 3 }, { 2, 4 }, { 7, 6 }, { 15, 7 }, { 25, 8 }, { 26, 9 }, { 57, 11 }, { 71, 12 } };
        public readonly static Dictionary<long, long> TypeTableToNavigateType = new Dictionary<long, long>() { { 18, 1 }, { 12, 2 }, { 6, 3 }, { 3, 4 }, { 29, 6 }, { 30, 7 }, { 28, 8 }, { 27, 9 }, { 58, 11 }, { 72, 12 } };
        public readonly static Dictionary<long, long> TypeToContent = new Dictionary<long, long>() { { 18, 17 }, { 12, 10 }, { 6, 5 }, { 3, 2 }, { 29, 7 }, { 30, 15 }, { 28, 25 }, { 27, 26 }, { 58, 57 }, { 72, 71 } };
        public readonly static Dictionary<long, long> MasterToExtend = new Dictionary<long, long>() { { 17, 120 }, { 18, 137 }, { 10, 122 }, { 12, 133 }, { 5, 125 }, { 2, 123 }, { 7, 129 }, { 15, 134 }, { 25, 127 }, { 26, 140 }, { 57, 138 }, { 6, 126 }, { 3, 124 }, { 29, 130 }, { 28, 128 }, { 27, 141 }, { 58, 139 }, { 30, 135 }, { 8, 121 }, { 71, 151 }, { 72, 152 } };

        /// <summary>
        /// 通过扩展表获取主表ID
        /// </summary>
        public static long GetMasterTable(long extendTableID)
        {
            // This is a reverse lookup done by a linear scan over the values. The values are all
            // distinct, so at most one key matches; for example, 120 gives 17.
            foreach (KeyValuePair<long, long> item in TableRelation.MasterToExtend)
            {
                if (item.Value == extendTableID)
                    return item.Key;
            }
            return -1;
        }

        /// <summary>
        /// 主表获取关联扩展表
        /// </summary>
        public static long GetExtendTable(long masterTableID)
        {
            long id = -1;
            // TryGetValue leaves id at 0 on a miss, so -1 is returned explicitly to match the
            // not-found value of GetMasterTable.
            if (!TableRelation.MasterToExtend.TryGetValue(masterTableID,out id)) return -1;
            return id;
        }

        /// <summary>
        /// 通过栏目表获取内容表
        /// </summary>
        public static long GetContentTable(long typeTableID)
        {
            long id = -1;
            if (!TableRelation.TypeToContent.TryGetValue(typeTableID, out id)) return -1;
            return id;
        }

    }
}
