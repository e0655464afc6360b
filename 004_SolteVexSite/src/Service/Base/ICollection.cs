/*
 * Declares a generic interface whose single member returns how many items match a condition
 * string.
 */
using System.Collections.Generic;

    namespace SolteVex.Site.Service.Base
    {
        /// <summary>
        /// 会员集合接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public interface ICollection<T>
        {
            int Count(string condition);
        }
}
