using System;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Device;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据类定义类,静态.
    /// </summary>
    public class DataClass
    {
        #region 数据类定义
        /// <summary>
        /// 业务类型定义
        /// </summary>
        public static readonly Dictionary<long, Type> Types = new Dictionary<long, Type>
        {
        { 1, typeof(SolteVex.Site.Service.ProductType) }, { 2, typeof(NewsType) }, { 3, typeof(FileType) }, { 4, typeof(AdvisoryType) },
        { 6, typeof(LinkType) }, { 7, typeof(OrderType) }, { 8, typeof(JobType) }, { 9, typeof(ResumeType) }, { 11, typeof(QuestionnaireType) },
               { 12, typeof(VirtualType) }
        };
        /// <summary>
        /// 业务类型扩展定义
        /// </summary>
        public static readonly Dictionary<long, Type> TypeExtends = new Dictionary<long, Type>
        {
        { 1, typeof(ProductTypeExtend) }, { 2, typeof(NewsTypeExtend) }, { 3, typeof(FileTypeExtend) }, { 4, typeof(AdvisoryTypeExtend) },
        { 6, typeof(LinkTypeExtend) }, { 7, typeof(OrderTypeExtend) }, { 8, typeof(JobTypeExtend) }, { 9, typeof(ResumeTypeExtend) }, { 11, typeof(QuestionnaireTypeExtend) },
               { 12, typeof(VirtualTypeExtend) }
        };
        /// <summary>
        /// 业务内容定义
        /// </summary>
        public static readonly Dictionary<long, Type> Contents = new Dictionary<long, Type>
        {
        { 1, typeof(Product) }, { 2, typeof(News) }, { 3, typeof(File) }, { 4, typeof(Advisory) },
        { 6, typeof(Link) }, { 7, typeof(Order) }, { 8, typeof(Job) }, { 9, typeof(Resume) }, { 11, typeof(Questionnaire) },
               { 12, typeof(Virtual) }
        };
        /// <summary>
        /// 业务内容扩展定义
        /// </summary>
        public static readonly Dictionary<long, Type> ContentExtends = new Dictionary<long, Type>
        {
        { 1, typeof(ProductExtend) }, { 2, typeof(NewsExtend) }, { 3, typeof(FileExtend) }, { 4, typeof(AdvisoryExtend) },
        { 6, typeof(LinkExtend) }, { 7, typeof(OrderExtend) }, { 8, typeof(JobExtend) }, { 9, typeof(ResumeExtend) }, { 11, typeof(QuestionnaireExtend) },
               { 12, typeof(VirtualExtend) }
        };
        /// <summary>
        /// 业务类型集合定义
        /// </summary>
        public static readonly Dictionary<long, Type> TypeCollections = new Dictionary<long, Type>
        {
        { 1, typeof(ProductTypeCollection) }, { 2, typeof(NewsTypeCollection) }, { 3, typeof(FileTypeCollection) }, { 4, typeof(AdvisoryTypeCollection) },
        { 6, typeof(LinkTypeCollection) }, { 7, typeof(OrderTypeCollection) }, { 8, typeof(JobTypeCollection) }, { 9, typeof(ResumeTypeCollection) }, { 11, typeof(QuestionnaireTypeCollection) },
               { 12, typeof(VirtualTypeCollection) }
        };
        /// <summary>
        /// 业务内容集合定义
        /// </summary>
        public static readonly Dictionary<long, Type> ContentCollections = new Dictionary<long, Type>
        {
        { 1, typeof(ProductCollection) }, { 2, typeof(NewsCollection) }, { 3, typeof(FileCollection) }, { 4, typeof(AdvisoryCollection) },
        { 6, typeof(LinkCollection) }, { 7, typeof(OrderCollection) }, { 8, typeof(JobCollection) }, { 9, typeof(ResumeCollection) }, { 11, typeof(QuestionnaireCollection) },
               { 12, typeof(VirtualCollection) }
        };
        #endregion
    }
}
