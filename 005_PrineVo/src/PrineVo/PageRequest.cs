/*
 * Builds SQL Server query text for paged reads from separately supplied select, from, where and
 * order-by fragments. The fragments are joined exactly as given, so each must already be valid SQL
 * text. ToQuery returns one batch with two result sets: the total row count, then the requested
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    public class PageRequest
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
    }

    public class PageResult
    {
        public int Count { get; set; }
        public IEnumerable<object> Data { get; set; }
    }

    public class QueryPage
    {
        public string Select { get; set; }
        public string From { get; set; }
        public string Where { get; set; }
        public string OrderBy { get; set; }

        public bool HasWhere => !string.IsNullOrEmpty(Where);
        public bool HasOrder => !string.IsNullOrEmpty(OrderBy);

        public string GetCountQuery()
        {
            if (HasWhere)
                return "select count(*) from " + @From + " where " + Where;
            return "select count(*) from " + @From;
        }

        /// <summary>
        /// Page 1 or lower uses TOP. Later pages use OFFSET/FETCH placed after the ORDER BY. For
        /// example, page 3 with a page size of 20 skips 40 rows: "select a from t order by x OFFSET
        /// 40 ROWS FETCH NEXT 20 ROWS ONLY".
        /// </summary>
        public string ToQueryPage(int page, int pageSize)
        {
            string top;
            string fetch;

            if (page <= 1)
            {
                top = "select top " + pageSize + " ";
                fetch = "";
            }
            else
            {
                top = "select ";
                int offset = Math.Max(0, page - 1) * pageSize;
                fetch = $" OFFSET {offset} ROWS FETCH NEXT {pageSize} ROWS ONLY";
            }

            string order = HasOrder ? " order by " + OrderBy : "";

            if (HasWhere)
                return top + Select + " from " + @From + " where " + Where + order + fetch;

            return top + Select + " from " + @From + order + fetch;
        }

        public string ToQuery(int page, int pageSize)
        {
            // The count query and the page query are separated by a semicolon and a newline so
            // they run as one batch.
            return GetCountQuery() + ";\r\n" + ToQueryPage(page, pageSize);
        }
    }
}
