/*
 * A ListView that also stores paging state: page size, current and total page, and the current and
 * last record index. Callers set these properties after a query and then call Page. Page reads
 * them and sets the Enabled state of four caller-supplied buttons: previous/next page and
 * previous/next item. Page can also write CurrentPage.
 */
using System.Windows.Forms;

namespace SolteVex
{
    public class ShoveListView : ListView
    {
        /// <summary>
        /// The default page size is 14 records. Page uses it to decide whether more than one page
        /// of records lies beyond the current element.
        /// </summary>
        private int _pageItemCount = 14;
        private int _currentPage = 1;
        private int _pageCount = 1;
        private int _currentElement = 1;
        private int _endElement = 1;
        public ShoveListView()
        {
        }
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

        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        /// <summary>
        /// 当前记录的下标
        /// </summary>
        public int CurrentElement
        {
            get { return _currentElement; }
            set { _currentElement = value; }
        }
        /// <summary>
        /// 末页的记录的下标
        /// </summary>
        public int EndElement
        {
            get { return _endElement; }
            set { _endElement = value; }
        }
        /// <summary>
        /// 在完成了一次查询之后并显示了数据之后调用本方法进行前后页的启用和禁用
        /// </summary>
        /// <param name="btnPrePage"></param>
        /// <param name="btnNextPage"></param>
        /// <param name="btnPreElement"></param>
        /// <param name="btnNextElement"></param>
        public void Page(Button btnPrePage, Button btnNextPage, Button btnPreElement, Button btnNextElement)
        {
            //分页效果
            //判断是否要启用或者禁用“前一页”按钮
            if (CurrentPage <= 1)
            {
                // On page 1 or below, previous page starts disabled. Previous item copies this
                // state a few lines later, but the check on CurrentElement at the end of Page can
                // re-enable both.
                btnPrePage.Enabled = false;
            }
            else
            {
                btnPrePage.Enabled = true;
            }

            //判断是否要启用或者禁用“后一页”按钮
            if (CurrentPage < PageCount)
            {
                btnNextPage.Enabled = true;
            }
            else
            {
                btnNextPage.Enabled = false;
            }
            //===以上是分页的效果

            /*************根据刚才对“前一页”和“后一页”的判断来进一步的决定是否要启用或者禁用上面的两个“上一个”和“下一个”按钮********/
            /**1.如果有“前一页”，则一定有“前一项目”**/
            if (btnPrePage.Enabled)
            {
                btnPreElement.Enabled = true;
            }
            else
            {
                btnPreElement.Enabled = false;
            }

            /**2.如果有“下一页”，则可能会有“后一项目”**/
            if (CurrentElement < EndElement)
            {
                btnNextElement.Enabled = true;
                // This can enable next page even when CurrentPage has reached PageCount. For
                // example, with CurrentElement 5, PageItemCount 14 and EndElement 30, 5 + 14 = 19
                // < 30, so next page is enabled.
                if (CurrentElement + PageItemCount < EndElement)
                {
                    btnNextPage.Enabled = true;
                }
            }
            /**3.如果有“后一页”，则一定有“后一项目”**/
            if (btnNextPage.Enabled)
            {
                btnNextElement.Enabled = true;

                //判断如果是最后一页了，则直接将“后一页”按钮禁用
                if (EndElement - CurrentElement <= PageItemCount)
                {
                    // This writes the state as well as reading it: after this call, CurrentPage
                    // reports the last page.
                    CurrentPage = PageCount;
                    btnNextPage.Enabled = false;
                }

            }
            /**4.如果没有“下一页”但是处于最后一个项目了，则将“下一个”禁用**/
            else if (CurrentElement == EndElement)
            {
                // This runs only when next page ended disabled. Next item is turned off only on an
                // exact match with EndElement. For any other value, it keeps the state it had on
                // entry or from the earlier branch.
                btnNextElement.Enabled = false;
            }

            //存在上一个
            if (CurrentElement > 0)
            {
                // Any CurrentElement above 0 enables both previous buttons, whatever CurrentPage
                // is. With the default CurrentElement of 1, both end up enabled even on page 1.
                btnPreElement.Enabled = true;
                btnPrePage.Enabled = true;
            }
        }
    }
}
