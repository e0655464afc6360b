/*
 * Extends ListView with paging counters that callers set (items per page, current and last page,
 * current and end element) and a Page method that turns them into the enabled state of four
 * navigation buttons the caller passes in. The list does no paging of its own items: callers
 * update the properties and then call Page, which may also move CurrentPage to the last page.
 */
using System.Windows.Forms;

namespace SolteVex
{
    public class ShoveListView : ListView
    {
        /// <summary>
        /// Defaults to 14 items per page, and the other counters start at 1. Page only reads these
        /// values, except CurrentPage, which it may overwrite.
        /// </summary>
        int _pageItemCount = 14;
        int _currentPage = 1;
        int _pageCount = 1;
        int _currentElement = 1;
        int _endElement = 1;

        #region 属性
        public int PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }

        public int PageItemCount
        {
            get { return _pageItemCount; }
            set { _pageItemCount = value; }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        public int CurrentElement
        {
            get { return _currentElement; }
            set { _currentElement = value; }
        }

        public int EndElement
        {
            get { return _endElement; }
            set { _endElement = value; }
        }
        #endregion

        public ShoveListView()
            : base()
        {

        }

        /// <summary>
        /// Later checks override earlier ones. With the defaults (PageCount 1, CurrentPage 1,
        /// CurrentElement 1, EndElement 1), next page and next element end off, and previous page
        /// and previous element end on.
        /// </summary>
        public void Page(Button btnPrePage, Button btnNextPage, Button btnPreElement, Button btnNextElement)
        {
            if (CurrentPage > 1)
            {
                btnPrePage.Enabled = true;
            }
            else
            {
                btnPrePage.Enabled = false;
            }

            if (CurrentPage < PageCount)
                btnNextPage.Enabled = true;
            else
                btnNextPage.Enabled = false;

            if (btnPrePage.Enabled)
                btnPreElement.Enabled = true;
            else
                btnPreElement.Enabled = false;

            if (CurrentElement < EndElement)
            {
                btnNextElement.Enabled = true;
                // Next page is forced on when more than one page of elements remains after the
                // current one, even if CurrentPage already equals PageCount.
                if (CurrentElement + PageItemCount < EndElement)
                    btnNextPage.Enabled = true;
            }
            if (btnNextPage.Enabled)
            {
                btnNextElement.Enabled = true;
                // Example: CurrentElement 5, EndElement 12 and PageItemCount 14 give 7 ≤ 14, so
                // the rest fits on one page. CurrentPage jumps to PageCount and next page is
                // switched back off.
                if (EndElement - CurrentElement <= PageItemCount)
                {
                    CurrentPage = PageCount;
                    btnNextPage.Enabled = false;
                }
            }
            else if (CurrentElement == EndElement)
            {
                btnNextElement.Enabled = false;
            }

            // Any positive CurrentElement, including the default 1, re-enables both backward
            // buttons whatever the page checks above decided.
            if (CurrentElement > 0)
            {
                btnPreElement.Enabled = true;
                btnPrePage.Enabled = true;
            }
        }
    }
}
