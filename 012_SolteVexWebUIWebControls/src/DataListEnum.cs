namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// Option enums shared by the data list controls. Some carry explicit numbers, so keep the
    /// numbers stable when members are added.
    /// </summary>
    public static class DataListEnum
    {
        /// <summary>
        /// 相关类型
        /// </summary>
        public enum NestedType
        {
            /// <summary>
            /// 分类代码表
            /// </summary>
            默认 = 0,
            /// <summary>
            /// 评论信息
            /// </summary>
            评论信息 = 1,
            /// <summary>
            /// 产品相关小图
            /// </summary>
            产品相关小图 = 2,
            /// <summary>
            ///产品关联图片
            /// </summary>
            产品关联图片 = 3
        }


        /// <summary>
        /// 相关类型
        /// </summary>
        public enum RelatedType
        {
            /// <summary>
            /// 不关联
            /// </summary>
            不关联 = 0,
            /// <summary>
            /// 显示相关小图
            /// </summary>
            显示相关小图 = 1,
            /// <summary>
            /// 显示关联产品
            /// </summary>
            显示关联产品 = 2,
            /// <summary>
            ///显示评论
            /// </summary>
            显示评论 = 3
        }


        /// <summary>
        /// 分页样式
        /// </summary>
        public enum PageStyle
        {
            /// <summary>
            /// NextPrev
            /// </summary>
            NextPrev = 0,
            /// <summary>
            /// NumericPages
            /// </summary>
            NumericPages = 1,
            /// <summary>
            /// MultiStylePage
            /// </summary>
            MultiStylePage = 2
        }

        /// <summary>
        /// 显示样式
        /// </summary>
        public enum StyleType
        {
            /// <summary>
            /// 显示上一页与下一页
            /// </summary>
            PreType = 0,
            /// <summary>
            /// 显示页数
            /// </summary>
            NumberType = 1,
            /// <summary>
            /// 显示上一页与下一页及页数
            /// </summary>
            NumAndPre = 2
        }


        /// <summary>
        /// 总页数计算方式
        /// </summary>
        public enum NumberPageComputeType
        {
            /// <summary>
            /// 以记录数计算
            /// </summary>
            记录数 = 0,
            /// <summary>
            /// 以页数计算
            /// </summary>
            页数 = 1
        }
    }
}
