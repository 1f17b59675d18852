/*
 * Tracks paging state for a grid load: page size, a 1-based page index, the total row count and
 * the search text, along with loading and cache flags. TotalPage derives the page count from Total
 * and PageSize, and the navigation methods move PageIndex within that range.
 */
using PrineVo.Sync;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrineVo.Forms
{
    public class PageContext
    {
        /// <summary>
        /// Defaults to 200 rows; Total must be set before TotalPage gives a useful count.
        /// </summary>
        public int PageSize = 200;
        public int PageIndex = 1;        
        public bool IsLoading = false;
        public bool HasMoreData = true;
        public bool LoadedFromCache = false;
        public LoadGridSession CacheSession = new LoadGridSession();
        /// <summary>
        /// Set once, when the context is created.
        /// </summary>
        public DateTime LoadStartedUtc = DateTime.UtcNow;
       

        public int Total;

        public string Search;


        /// <summary>
        /// A partial page counts: 450 rows at 200 per page give 3, and a size of 0 or less gives 0.
        /// </summary>
        public int TotalPage { get => this.PageSize <= 0 ? 0 : this.Total / this.PageSize + (this.Total % this.PageSize > 0 ? 1 : 0); }

        /// <summary>
        /// Rebuilt on every read, listing 1 through TotalPage; it is empty when Total is 0.
        /// </summary>
        public IList<int> Pages
        {
            get
            {             
                var pages = new List<int>();
                for(int p = 1; p <= this.TotalPage; p++)
                {
                    pages.Add(p);
                }
                return pages;
            }
        }


        /// <summary>
        /// Never goes below page 1.
        /// </summary>
        public void Prev()
        {
            this.PageIndex--;
            if(this.PageIndex <= 0)
            {
                this.PageIndex = 1;
            }

        }

        /// <summary>
        /// Next is capped at TotalPage, and never goes below 1.
        /// </summary>
        public void Next()
        {
            this.PageIndex++;
            if(this.PageIndex > this.TotalPage)
            {
                this.PageIndex = Math.Max(1, this.TotalPage);
            }

        }

        public void Last()
        {
            this.PageIndex = 0; // last page
        }

        public void First()
        {
            this.PageIndex = 1;
        }

        

    }
}
