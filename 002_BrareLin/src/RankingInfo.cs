/*
 * Plain data holder for one ranking entry: the HtmlNode it came from, classification flags, site
 * name, page number, rank, URL and title. Each is exposed as a get/set property with no
 * validation.
 */
using HtmlAgilityPack;

namespace BrareLin
{
    public class RankingInfo
    {
        /// <summary>
        /// Null until assigned. Every other field starts at an empty string, zero or false, so an
        /// unset entry reads as blank rather than null.
        /// </summary>
        private HtmlNode node = null;
        private bool isPlatform = false;
        private bool isOtherResource = false;
        private bool isBigData = false;
        private bool isSite = false;
        private string siteName = string.Empty;
        /// <summary>
        /// PageNum and Rank are independent values; nothing here derives one from the other or
        /// checks their ranges.
        /// </summary>
        private int pageNum = 0;
        private int rank = 0;
        private string url = string.Empty;
        private string title = string.Empty;

        public HtmlNode Node
        {
            get { return node; }
            set { node = value; }
        }

        public bool IsPlatform
        {
            get { return isPlatform; }
            set { isPlatform = value; }
        }

        public bool IsOtherResource
        {
            get { return isOtherResource; }
            set { isOtherResource = value; }
        }

        public bool IsBigData
        {
            get { return isBigData; }
            set { isBigData = value; }
        }

        public bool IsSite
        {
            get { return isSite; }
            set { isSite = value; }
        }

        public string SiteName
        {
            get { return siteName; }
            set { siteName = value; }
        }

        public int PageNum
        {
            get { return pageNum; }
            set { pageNum = value; }
        }

        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }
}
