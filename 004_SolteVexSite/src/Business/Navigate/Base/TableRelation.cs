/*
 * Holds fixed lookup tables between numeric table ids: master to extension table, type table to
 * content table, and content or type table to navigation type id. The methods wrap the first two
 * maps and return -1 when no mapping exists. The maps agree with each other: a type table's
 * content table and the type table itself resolve to the same navigation type, e.g. type table 18
 * maps to content table 17, and both 18 and 17 map to navigation type 1.
 */
using System.Collections.Generic;

namespace SolteVex.Site.Business.Navigate.Base {
    /// <summary>
    /// 表关系
    /// 主表一主表应该是一对一的关系，以下记录用于记录几个表间的映射关系
    /// </summary>
    public class TableRelation {

        #region 字段

        /// <summary>
        /// 主表与扩展表的关系
        /// </summary>
        public readonly static Dictionary<long, long> MasterToExtend = new Dictionary<long, long>() {
            { 17,  120 }, 
            { 18,  137 }, 
            { 10,  122 }, 
            { 12,  133 }, 
            { 5,   125 }, 
            { 2,   123 }, 
            { 7,   129 }, 
            { 15,  134 }, 
            { 25,  127 }, 
            { 26,  140 }, 
            { 57,  138 }, 
            { 6,   126 }, 
            { 3,   124 }, 
            { 29,  130 }, 
            { 28,  128 }, 
            { 27,  141 }, 
            { 58,  139 }, 
            { 30,  135 }, 
            { 8,   121 }, 
            { 71,  151 }, 
            { 72,  152 } };

        /// <summary>
        /// Keys are type table ids and values are content table ids; each pair also appears in
        /// TypeTableToNavigateType and ContentTableToNavigateType with the same navigation type.
        /// </summary>
        public readonly static Dictionary<long, long> TypeToContent = new Dictionary<long, long>() {
            { 18,  17 },
            { 12,  10 },
            { 6,   5 },
            { 3,   2 },
            { 29,  7 },
            { 30,  15 },
            { 28,  25 },
            { 27,  26 },
            { 58,  57 },
            { 72,  71 }
        };

        /// <summary>
        /// 扩展内容表与逻辑分类的关系
        /// </summary>
        public readonly static Dictionary<long, long> ContentTableToNavigateType = new Dictionary<long, long>() {
            { 17,  1 },           
            { 10,  2 },           
            { 5,   3 },           
            { 2,   4 },           
            { 7,   6 },           
            { 15,  7 },           
            { 25,  8 },           
            { 26,  9 }, 
            { 57,  11 },
            { 71,  12 }
        };

        /// <summary>
        /// 扩展类型表与逻辑分类的关系
        /// </summary>
        public readonly static Dictionary<long, long> TypeTableToNavigateType = new Dictionary<long, long>() {
            { 18,  1 },
            { 12,  2 },
            { 6,   3 },
            { 3,   4 },
            { 29,  6 },
            { 30,  7 },
            { 28,  8 },
            { 27,  9 },
            { 58,  11 },
            { 72,  12 }
        };

        #endregion

        #region 方法

        /// <summary>
        /// 获取扩展表对应的主表ID
        /// </summary>
        public static long GetMasterTable( long extendTableID ) {
            // Reverse lookup scans the values one by one and returns the first key whose value
            // matches; every value in MasterToExtend is distinct, so at most one key can match.
            var it = MasterToExtend.GetEnumerator ( );

            while ( it.MoveNext ( ) ) {
                if ( it.Current.Value == extendTableID ) {
                    return it.Current.Key;
                }
            }

            return -1;
        }

        /// <summary>
        /// 获取主表对应的扩展表ID
        /// </summary>
        public static long GetExtendTable( long masterTableID ) {
            // Returns -1 when the id is not a master table key.
            long temp = -1;

            if ( !MasterToExtend.TryGetValue ( masterTableID, out temp ) )
                return -1;

            return temp;
        }

        /// <summary>
        /// 获取类型表对应的内容表ID
        /// </summary>
        public static long GetContentTable( long typeTableID ) {
            // Returns -1 when the id is not a type table key.
            long temp = -1;

            if ( !TypeToContent.TryGetValue ( typeTableID, out temp ) )
                return -1;

            return temp;
        }

        #endregion
    }
}
