/*
 * Keeps an ordered list of RankingInfo entries behind add, remove, indexed access and enumeration.
 * It also holds a separate set of page-wide settable values: HTML text, position, ranking, site
 * URL and two flags. The list and these values never read each other, so callers fill each one
 * independently.
 */
using System.Collections.Generic;
using HtmlAgilityPack;


namespace BrareLin
{
    public class RankingCollection : IEnumerable<RankingInfo>
    {
        /// <summary>
        /// Insertion order is the order used for indexing and enumeration, and duplicate or null
        /// entries are accepted.
        /// </summary>
        private List<RankingInfo> list;

        public RankingCollection()
        {
            list = new List<RankingInfo>();
        }

        public void Add(RankingInfo info)
        {
            list.Add(info);
        }

        /// <summary>
        /// Follows List&lt;T&gt; rules: an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException. Removing index 1 of three shifts the old index 2 down to 1.
        /// </summary>
        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        public RankingInfo this[int index]
        {
            set
            {
                list[index] = value;
            }
            get
            {
                return list[index];
            }
        }

        #region IEnumerable Members

        public IEnumerator<RankingInfo> GetEnumerator()
        {
            // Boxes the list's struct enumerator. Adding or removing entries inside a foreach
            // makes the next MoveNext throw InvalidOperationException.
            return (IEnumerator<RankingInfo>)list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
        #endregion

        private string htmlString = string.Empty;
        private int position = 0;
        private int ranking = 0;
        private string siteUrl = string.Empty;
        private bool isReleaseSite = false;
        private bool isPlatform = false;

        public string HtmlString
        {
            get { return htmlString; }
            set { htmlString = value; }
        }

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public int Ranking
        {
            get { return ranking; }
            set { ranking = value; }
        }

        public string SiteUrl
        {
            get { return siteUrl; }
            set { siteUrl = value; }
        }

        public bool IsReleaseSite
        {
            get { return isReleaseSite; }
            set { isReleaseSite = value; }
        }

        public bool IsPlatform
        {
            get { return isPlatform; }
            set { isPlatform = value; }
        }

        /// <summary>
        /// Counts list entries only; Position and Ranking do not affect it.
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }
    }
}
