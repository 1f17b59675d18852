using System;
using System.Collections.Generic;

namespace PrineVo.Forms
{
    /// <summary>
    /// Paging state for a list. PageIndex starts at 1.
    /// </summary>
    public class PageContext
    {
        public int Total = 0;
        public int PageSize = 200;// user select
        public int PageIndex = 1;
        public string Search;
        public bool IsLoading = false;
        public bool HasMoreData = true;
        public bool LoadedFromCache = false;

        /// <summary>
        /// Set when the instance is created.
        /// </summary>
        public DateTime LoadStartedUtc = DateTime.UtcNow;

        // tong so page(max)
        public int TotalPage => PageSize <= 0 ? 0 : Total / PageSize + (Total % PageSize > 0 ? 1 : 0);

        // page index
        public IList<int> Pages
        {
            get
            {
                // Lists 1..TotalPage, where TotalPage is Total / PageSize rounded up. For
                // example, 450 rows at 200 per page give pages 1, 2 and 3. The list is empty when
                // PageSize ≤ 0 or Total ≤ 0.
                List<int> pages = new List<int>();
                for (int i = 1; i <= this.TotalPage; i++)
                {
                    pages.Add(i);
                }
                return pages;
            }
        }
        // Prev
        public void Prev()
        {
            this.PageIndex--;
            // Never goes below 1.
            if (this.PageIndex <= 0)
            {
                this.PageIndex = 1;
            }
        }
        // Next
        public void Next()
        {
            this.PageIndex++;
            if (this.PageIndex > this.TotalPage)
            {
                this.PageIndex = Math.Max(1, this.TotalPage);
            }
        }
        //Last
        public void Last()
        {
            this.PageIndex = 0;
        }
        //First
        public void First()
        {
            this.PageIndex = 1;
        }
    }
}
