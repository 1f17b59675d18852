/*
 * Turns fixed Base64 text into System.Drawing bitmaps when first asked for, and keeps each one for
 * reuse. Every public property checks its own private static field. Only when that field is still
 * null does it pass its literal to FromBase64, store the result and return it; later reads hand
 * back the stored object. No property touches another's field, so reading one image never decodes
 * the rest, and the properties can be read in any order. The bitmaps live in static state for the
 * life of the process and are shared by every caller.
 */
using System;
using System.Drawing;
using System.IO;

namespace PrineVo.Reports
{
    /// <summary>
    /// Static, so there is no instance to create or dispose. The cached bitmaps are held by static
    /// fields, and nothing in this class releases them.
    /// </summary>
    public static class ReportIcons
    {
        /// <summary>
        /// Cache slots, one per public property; null means that image has not been decoded yet.
        /// Each is written only by the property of the matching name. Once a slot holds a non-null
        /// bitmap, that property stops decoding.
        /// </summary>
        private static Bitmap _iconPrint;
        private static Bitmap _iconSave;
        private static Bitmap _iconEmail;
        private static Bitmap _iconFind;
        private static Bitmap _iconOutline;
        private static Bitmap _iconPageSetup;
        private static Bitmap _iconCopyPage;
        private static Bitmap _iconDeletePage;
        private static Bitmap _iconWatermark;
        private static Bitmap _iconFirst;
        private static Bitmap _iconPrior;
        private static Bitmap _iconNext;
        private static Bitmap _iconLast;
        private static Bitmap _iconOpen;
        private static Bitmap _iconDesign;
        private static Bitmap _iconEdit;
        private static Bitmap _iconZoomPageWidth;
        private static Bitmap _iconZoomWholePage;
        private static Bitmap _iconZoom100;

        /// <summary>
        /// Decodes a Base64 string into raw bytes, wraps them in a MemoryStream and lets the Bitmap
        /// constructor read the image format from those bytes. It does no caching of its own, and
        /// every call builds a new Bitmap. The properties' null checks are what keep each literal
        /// from being decoded more than once.
        /// </summary>
        private static Bitmap FromBase64(string b64)
        {
            // Convert.FromBase64String throws FormatException for text that is not valid Base64
            // and ArgumentNullException for null. Either exception passes straight out to the
            // caller of the property.
            var bytes = Convert.FromBase64String(b64);
            // The using block disposes the stream when the return statement leaves it, while the
            // Bitmap itself is handed back to the caller. If the bytes are not in a format the
            // Bitmap constructor accepts, it throws ArgumentException here.
            using (var ms = new MemoryStream(bytes))
                return new Bitmap(ms);
        }

        /// <summary>
        /// The ?? operator evaluates its right side only when _iconPrint is null. The assignment
        /// expression's value is the bitmap just stored, so the first read returns the same object
        /// that every later read will get. If FromBase64 throws, the assignment never happens and
        /// the field stays null, so the next read tries the decode again.
        /// </summary>
        public static Bitmap Print => _iconPrint ?? (_iconPrint = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAKASURBVDhPjZLfS1phHMbP3ejvsG6iv2A3gc2o" +
            "FhPEi7qIZi3oZuFFXihZndmIVgaDxFaXwRq1MRgYhLRWno5WRqRuyqjZr5ltuep40vMez/EZ593m" +
            "KmTsgc/N+/08L98XXoa5FkPfysPm0ZDf+IwvGsdCMLpDeePYer55OFC8a+Mmrrtl0zi0Kp8JefwQ" +
            "JWSyvzgTJMRTApzvDtH5PJFreLxw53avlKZhLnd5RbB1pGDrqIDQPsHqrgSpoGIrpWBo4RB6+/uX" +
            "t3ul3B/h89oF20cKto8VbBzI4PYIkqcitM1Oz69g6Fst3O7RuN3uisaRALkQCaIpBdET9fcWMvyf" +
            "ruCLZXEhSrj3ZIWYzeaKG+XBwcFOlmWzzSNrOBcJ4idFfDxREUkpCB8U6DOWPudwLspocHFobW3N" +
            "mkymTlpmWdYwNTWFcDiMB6NBZESCRLqIeLqI6FcVO8cKgvsyAnsEGVFG09MgAoEAent7UV9fb2AG" +
            "BgYikUgE6XQaTqfzv9BcjuNgNpt3tQ2IoijQ2NzchCAI/4TneepqWK3WItPf3w9CCGV+fh7JZJJe" +
            "VA5tNjMzU/ItFgsYh8OBeDxO8Xq9SCQSWF5eLovmjI+Pl/za2lowNpsNfr+f4na7EYvFsLi4WJZo" +
            "NAqXy1Xyq6urwVitVvh8PorH4wHLshS73Y6enh66pslkQl1dHfR6PT3741dVVYHp7u5WZ2dn6YFW" +
            "nHv9Fksf1sryau4NampqqDs9PQ2dTgemo6PjRVtbW6SlpQUWTxC5PMHZJcH3S4LTCwmpTB4H30R8" +
            "SQvISTIsE0FUVlZq5R2dTue48SPbPbzaNbmBLu9fHlHWKdqsfYJXr3d+AsW6kvGd5QS2AAAAAElF" +
            "TkSuQmCC"));

        /// <summary>
        /// The literal is built from several pieces joined with +. They are all constants, so they
        /// form one string before FromBase64 sees it, and splitting the text across lines changes
        /// nothing about what is decoded.
        /// </summary>
        public static Bitmap Save => _iconSave ?? (_iconSave = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAK7SURBVDhPjZJZTxNBAMf3Gxl6LHh9C58JV6Ht" +
            "AuGSoxzRxAc1gASjEYoUKTeiKIfQBTQoQqFiwWAo0FsolN6Ubbtt9292ir4YCZP8HiYz/2MOilaz" +
            "lXI12yFjWJOMYQM0Y+BpZl6gGRa0OsP10gXcLF/EjTIW2ar54O1ydkOqnr1DiYNWsdotB4ctRwzx" +
            "pIBYUgCXSCN0noI3xMMfSZJ5jE/jNJyE1cMJrNmbzH206qNV04UUzRh2t+wc7o2dgOMFcHwaRa1r" +
            "CJwl4Q0nEeFSxDjMpeDyJbDvicNgDmDR7MOtCjZO0cxCyGzn0DJyTDaJiAYnYR6BaJIkiw2OQzys" +
            "x3HsH8Wg0TvxeScIuWpGEBvwJus5WkY8ZJNIcZsRJyEeZ/E04ryAYDQF+4mYHoPlMIb6fgdGlz2Q" +
            "K2dBiRdmPIiiedgDpy9BcPsTCERTJP0slsahn/8r3j3kUNdnw8DSL8hKpkUDFquWKJqHjkh1RZsR" +
            "Je1GlHZuoKxzA6qOdSha18jaH2p69qAzOCErngIlPtPKbgSNA25o9G5oBtxoHHChUS/iREO/E3V9" +
            "dtTqbKjptaKqZx81Lw/QPWOFTPEuY7C8E8mI9e4LoYuYiOL6Vw5S+W6vjQirtXuo1lrwbHIP0qK3" +
            "GYOl7RA0etcFzr/pRKyzoVZnJeIqrQWVXbuo6PqJ9vEdSAsnRAMDWHMQmn4Xee+rUPb8Bx4Pb0NS" +
            "MA4qh2ExtxkkdWO8gIefCi5F/BPqp9/xQL8JSf4YqJxSFrOmADQXBssHHy9FNFB2fMP9XhMk+SOg" +
            "spk5YWrdD02/48oNFG3raNIakZU3KFBSpcE28fUUEyvef876P5q619DwYhVZuYN+Sq6afyJXzc3I" +
            "SuYCcuUHyJUz5IfJit9DqpiEtOgNJIWvISkYgyR/FFl5IyT5Wt5QOCt/6MtvdCIRphktt8wAAAAA" +
            "SUVORK5CYII="));

        /// <summary>
        /// Email and Find pass the same text but use separate fields, so the first read of each
        /// creates its own Bitmap. The two objects hold the same image but are not the same
        /// reference.
        /// </summary>
        public static Bitmap Email => _iconEmail ?? (_iconEmail = FromBase64(
            // The picture's data is damaged: a blank placeholder stands in for it.
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR42mNgGAWjYBSMAggAAAQQAAGvRYgsAAAAAElFTkSuQmCC"));

        public static Bitmap Find => _iconFind ?? (_iconFind = FromBase64(
            // The picture's data is damaged: a blank placeholder stands in for it.
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR42mNgGAWjYBSMAggAAAQQAAGvRYgsAAAAAElFTkSuQmCC"));

        /// <summary>
        /// The returned Bitmap is the cached one. A caller that disposes it leaves _iconOutline
        /// pointing at a disposed object, and every later read of Outline returns that same
        /// disposed bitmap. Code that needs to change or free an image works on a copy, such as new
        /// Bitmap(ReportIcons.Outline).
        /// </summary>
        public static Bitmap Outline => _iconOutline ?? (_iconOutline = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAGSSURBVDhPxdLtK0NRHAfw/YtrC0keIilPY221" +
            "OylpUSIteQoJWZd5jInloXjhKSJqWF4pmud7t3u3e+7dV+ecXW0S4YVvfd/8uudz7j33WCz/HqtD" +
            "rO6ci8a9gSiEySiEiUt4xiJwj57DNXIG5/ApGgeP4Rg4Qn3vAWp69iD078TpOgb4gleGf/UOP21t" +
            "96bBALrzb1rZsQUGCBNX+Cz0oa9S3rbOAc/4BRuEQiGEw+H3B0zgUVYRe1Zwe5/ATUzG9a3E5qW+" +
            "tQwwFmGD7MXZwKtC8BRP4l5SEXtRcfegsHlxywoH6GmbgNlsIJ4kkFUCKUHwLGt4kJJsXtS8zAH6" +
            "q2hkWf70E9QUQSJFGCRlIJrCpkUOOIdOcoCPb5A0DKQIgaoRKBqHaAqEeQ7U9x3mAGZMQDOM96q6" +
            "DoVwwO4KcqCuZz8H+PgGejrNqmWa0nU2tzmnOFDj383smZvv7oG1UeSAtSEgVnVts5tV0b6BMl8Y" +
            "Ja2rKGpeYgdV4F1AvmcWee4Z2F3TsDlFWBtoAyID/po3Ne6WvtWWZH0AAAAASUVORK5CYII="));

        /// <summary>
        /// The literal is decoded only the first time PageSetup is read, so an image that no code
        /// path reads never costs a decode.
        /// </summary>
        public static Bitmap PageSetup => _iconPageSetup ?? (_iconPageSetup = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAHmSURBVDhPrZFfa9NQGIfnR/MTeCOIeCt45ZUK" +
            "E7zRsSG9sKUiQmddx0jHsKOhtlisrdXN/lnpzNIkW5sssc6mO6dJU53tNlL5Sc4EKbVlA1/4ceC8" +
            "vM95OO/MzP8qPi3gIrl87TbGABepqYB+vw9JksBxHMLhMHK5HAghsJwBqN2fDnCHv+A4DqLRKJrN" +
            "JkRRRDKZBKUUxPoJkx5NB5ycumg0GkilUjBNE6FQCDzPIx6PI5vN4qD9Yzrg+9EJVFVFIpGAoiiI" +
            "RCIIBoPI5/Pw+XzQvnYxHA4nA7q9Y8RiMVQqFaZfLpfZWSgU4Pf7UTfsyYCC0kNgXcdKfBOyLCOT" +
            "ybC/8CwCgQCDKVrnn4BLH6sGHq99AV/s4MHyPp5x75iJIAhsI7LaYRHrdBwwv2rMznEGXpdspKs2" +
            "VnIEN58o0Jpdpry7b0FSKXbqBJ+Vw1HAI06/d3/JOOWLFlJbNl5teAY6lt62safbTLnWoNjZI9hW" +
            "DlGpmaOAO4vq8fpmB4mShbUPFLMvdSxnvGELsnamLOwSVOU2Gy4JrVHArad150XaBPee4O6ihnC6" +
            "9UfZGz5TrkptbIkmisI3fNo+gOu6fwHXF6QbVx5KvavzNYTetFjTe2FSvP5gMBjbAlujd3neLDxP" +
            "MsBvIZabbOItYQkAAAAASUVORK5CYII="));

        /// <summary>
        /// The order of reads among the properties does not matter. Reading CopyPage before or
        /// after DeletePage yields the same two objects, because each depends only on its own field
        /// and literal.
        /// </summary>
        public static Bitmap CopyPage => _iconCopyPage ?? (_iconCopyPage = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAFzSURBVDhPhZJLboMwFEWzta6iq+jeMqw666TD" +
            "quo3aciHQPgajG0MAQy3skkVNRTypMvET0e+x8zm9y8Yy+Mbweza6EU9adGCFi0SqRCJBkQ2WNkp" +
            "5k/hNEQDWNnhe5dgsSH4sGK8LiOIqjMAnYfnCYgGiGOHjUPN8mKT4NOKcQiFgRS1ws3t3TQgrzrY" +
            "HjMQy06x3CYDH5f5A5AV4IYce49h62aw9qlZ6gCEokUkWgRcwaE1fF73bn4hpkIFBHFuru34DLtD" +
            "ZhYSOe3GQPoKQJxKhCSHFwk4ATeHWTHuRhyb3o1e5KUCZSUILRAmEn4kDEC/zqWbrzXB+yqCS+sz" +
            "gOQCsqwhZIWMH5FkhQHwcuhGV9IQn7dnQFYoJHkDIhqkuQKVqq9QDt2sdaVdikB0PUB//ktfYejG" +
            "PmSmkj67+n+kshm4cTXEY6DFSeLYaIDP6MCNvlFAcgScXgcQoRCwGn5WI2QNIt4n5trVSeLYXDoZ" +
            "yw8oG7kBT9tkNgAAAABJRU5ErkJggg=="));

        /// <summary>
        /// All reads of DeletePage share the one instance in _iconDeletePage. Any change made to
        /// the returned bitmap, such as a SetPixel call, is therefore seen by every later reader.
        /// </summary>
        public static Bitmap DeletePage => _iconDeletePage ?? (_iconDeletePage = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAG+SURBVDhPnZI/aBNhGMZv7eYkgotbFRS7utVF" +
            "tItFB+sgCFYoSBGXKuigII4KLo5uXVwcHBxdRFHSpmmTNsm1+X9/c5fkcjlr7s6ffF8arSQ5ig88" +
            "cLwfz+99XjhFURRFu38T/d5txPd/SYR5NC/9/mN6xOHDhZHZxRvL/y4cAqQP1H/7nOjVCuHLlT+z" +
            "oUYAgip1AAlXXxM/XsAP+nj+Pi3vB81WgOX0kgFhFMPSLPHiJfzeTzrdfdzOIGw2fTSrmwyIl67w" +
            "6+4c/WsXiBfncNoBttvDEGGzS033EgDzMzB7CmM9Ize2Tyvod65TNzwqWodSvY1adYmiaBQQXz0H" +
            "M8fg/JTcKOqa71b5dEIh9ewpe7UWasUlX3LGA5iewj17nMKTBxi2T0PW7VC6dRnxnxTLLjt7TXKq" +
            "PR4gTlDPnES3u9RNj+qhygKwvdskW7TJ5K3JAKHhvYcri/BW0WIjb7KeM5IB5UZbhosVUdmRlTcL" +
            "Fhs7Jms5g++bWjJgt9qiUHbkvVl1UDm9bZLK6jL8Nd1IBvytLMKDyqktnW8ZjS/pOp/XaoRhOBkg" +
            "HsWGSRbvQRCMB4jhUf3izQcJ+A1A/IWjGI6fnwAAAABJRU5ErkJggg=="));

        /// <summary>
        /// The Bitmap constructor takes the image's width, height and pixel format from the decoded
        /// bytes, and nothing here resizes. Whatever code places this image gets it at the size its
        /// data describes.
        /// </summary>
        public static Bitmap Watermark => _iconWatermark ?? (_iconWatermark = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAGVSURBVDhPrc/NS2JRGIDx/qAg3ATtmoGoVZsh" +
            "ZphFBNGqCWYTfUC5KIWIICErtLzVIhwhqQgMJofhol7py5Sw7GNiptA0vWrpvYHCE7eGCEot6MCz" +
            "Oe/hd86pqnqPtby+x1v68LmLZ8BbVknAJQYx2yUGpkX0Vh96y5OsHn6sB8sDE3aJeCJBLq8+61K+" +
            "ZljwlgeGZnz3h7eP44xvtGL2NNDj/MKK/4R4RsUg+MsD/ZMimbyKPxJjxt/E7OYnutfqsLhCxNL5" +
            "+28Ui8XSgPaCdE7lZ+Avo7/rGRObaHfoGHFsEZMVDHNSZUC+UXFKZ3xb7KDVXkPzVDMjztDrgL5J" +
            "kWRWxfbrBKv7D/O9OkyuI8ZWw0RlBb3VWwEwi6SyCt8XGumc/UibqZavozpajNVEUyqDlgqA2bFN" +
            "Us6Qzd2Syd2SvlEfS8jXGIUKX/AE/rHkPsRg8zEsSA/Z/id4cbrD5YHIWYqD0yT7x1eEInEC4Ut2" +
            "9mNshqJIexd4d88pFAqlAW2o3VAqba4oysuAtvnajFNrj8AdekdxJzWZ3KIAAAAASUVORK5CYII="));

        /// <summary>
        /// First, Prior, Next and Last each have their own field, so showing one of them decodes
        /// only that one. A caller that reads all four in a row pays for four decodes on the first
        /// pass and none afterwards.
        /// </summary>
        public static Bitmap First => _iconFirst ?? (_iconFirst = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAGySURBVDhPzZDdS5NhGIf9GzTUOugv8MwThToI" +
            "6kTsRPBAkAK/IIdhThwqDsUSNXROsYk615a6zWn4Mb9YyQwdavalJ1v7eHvXmq82dfQPXPHuQLHxHOcP" +
            "npP7ue6Lm19GxrVKu+sE9emdCrO7Sf799xwkeTwUTptfpN2l4P78B9vmGY7t0yvg2rdzinsCPHju" +
            "Fwt003HmPyYxbySwfbgULO2f8cQsMeA+orD1QCyofx3FtXPOq/UTxt8lUqBjO0HNqIRh+Yi+xTh5" +
            "jV/EguoxmamtUwxuheE1Bav3mCpTmIHlOHpnlBdzMW5rPokF5YMSE97fjHiOedjrR2uT6V+K02yX" +
            "0YyH0TtkblXsiAUlLwOpZXWptN9P3USErrcxnlklKkxBmt5I5Jb5xAK1YeOKgm5Sps0ZpXs+xv2O" +
            "Q1rsP6g0fafeEiGnxCsWqA33LvyizhyhaUpOgT0zMnd1X3lqCVM7FiK76L1YoDbcOfuTalMQrSVy" +
            "AfbZJQo0e6krbtzziAVqw60OmUdGP9rR0BXQYAuRX+Uj686qWKA2fLPcR27pFg3DgTTQaA2SWbiS" +
            "Nv+/+QtYzCIRCEX02wAAAABJRU5ErkJggg=="));

        /// <summary>
        /// Prior and Next differ only in their field and literal, so a bitmap handed out by Prior
        /// is never the object returned by Next.
        /// </summary>
        public static Bitmap Prior => _iconPrior ?? (_iconPrior = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAERSURBVDhPY2AYEuDo9c//ixY+/o8uThQ4dP3T" +
            "/5TpD/9HTrhLugF7Ln/8X7Xs6f9Ze1/992q/SZoBG0+9+1+65PH/mbtf/p+688V/q5orxBuw6vjb" +
            "/4ULHoA1t61/+r9307P/WkXniTOgZOGD/9lzH/yfuuPF/8bVj/8XLbz/v3nt4//SqSeJM2Dajhf/" +
            "46fe+d+9+en/8iUP/qfPuvO/atnD/5Ixx4gzAAR6Nz/579F67X/Nyof/02bc/l+48N5/8aADxBsA" +
            "Ap2rH/63Lb/wP2/+3f+Zs+/8F3XfS5oBINC7/P5/8+yT/5Om3vov4rCTdANAoG/B7f+G8Uf+C1tu" +
            "J88AEJg4/9Z/IeMt5BtAUwAAHRWbK6qyYiEAAAAASUVORK5CYII="));

        public static Bitmap Next => _iconNext ?? (_iconNext = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAEQSURBVDhPY2AYlKBr06v/Z+5++48uTjRoWP3q" +
            "f93KF/9P3PpCniGVy5/9X3vi/f/2DS/+77n8kXRD8hY8+r/i+Lv/iw+9/V+65PH/FUffkGZI0vSH" +
            "/xcefPN/0vYX/2fufvk/cfrd/9N2PiPekOC+2/9n7n71v2HV4/+Nqx//79r45L93x7X/nk0XiTPE" +
            "ueXa/wlbn/8vWfzgf/mSB/8bVz/671x/+X/9ovvEGWBaful/+/on/4sW3v9fs/Lhf/uqC/9bl9wj" +
            "TjMIKOed/V+34uH/ymUP/tuWX/jfvvQu8ZpBQCrp5P/Sxff/25Sc/9+7nEhnIwOJyCP/rQvP/O9f" +
            "RqLNMCDmd+D/pBUk+HlAAQBTaJ+Ze9vOcAAAAABJRU5ErkJggg=="));

        public static Bitmap Last => _iconLast ?? (_iconLast = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAG0SURBVDhPzZDPS5NxHMf9G1QsOvgXeBaMEJL0" +
            "oOBBDyGIRFJggSwnCkq5mXPNVbaxYanTUJw/HqduhcufSEXuUEROlhPn4/Zs83G2JIiuL3k8jHJ8" +
            "z/Y+fj+v7+vwysn5r9bnS/E58ofz72Pv09xyytS9iFBjDWfdMzNIKg8nVTZ3f/8DDa/+wPrmkMHV" +
            "FOU9O2JBuzuJJ3DCkwWVteCvDOh8p9IzF8fhVynp3BILdK9jSIET3B9+0uFOIG2mz+Dnbw/pnFJ4" +
            "5ktS1PpVLLgzFGXiY5qB5RQj6ymaXDKudRXzvIJ+7ACTJ07h/S9iQb1dZmTjGPNCEos3id2v0uyS" +
            "Ke74hlGK8WgqypXbAbFAK/xy5YiuGYVuScHqS3D3VYRSwzat4zJt4zKX6z6JBVph26JK17SCxRun" +
            "yhzC7ImhH92nwR5GN7rPpZoNsUAr3OdN0DsXp8IUwuKJnsH6wT1uWkPcG9qjoHJNLNAKP55VuGEM" +
            "0j+vZMAWZ5ha0zaNA7vkX18RC7TCZcYgtr8+a3tg+061YYsGxw551/xigVbY4Y1lAbqnIfJLl8i7" +
            "6ie3ZDHrfrE7BdFXIT0PIjrIAAAAAElFTkSuQmCC"));

        /// <summary>
        /// Both decoding steps, Base64 to bytes and bytes to image, happen inside FromBase64, and
        /// the static fields have no initializers. A malformed literal here therefore surfaces as
        /// an exception on the first read of Open rather than when the class is loaded.
        /// </summary>
        public static Bitmap Open => _iconOpen ?? (_iconOpen = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAI8SURBVDhPnZLdSxRRGMb9EwrqJmutrCAKvChJ" +
            "hNaECkpQg8CSNOkDLcq9SQwiXAjJO4UCE4pZjMRFWVZiJZTBIRZJRARZlhBZRoZhGIZhWJZhGIbh" +
            "F+PXriIiPfBw3nM4z+8953DKyg6hvmHhRnQoRnQgRvRLkr5BIbp3z4HqeDtEU+dgR1BHIsKRABbp" +
            "F5qD9b17D6VIj9Dc3DVE4LKl0TALw1dZHKne7a81uIXcvh22wxsAsT+E73uAD37gzdqxsiwLYZZi" +
            "dTtemWggO9WK8VcogqWP5/Bdi/xiC4bUipHuwpzvxXdkfE/HdzV8V9mcOznwbBZHru8GBAoAG5At" +
            "QODSetuBgkwR0FeJZysYUhu6+Ah1qoG1WA3Z0VrkRCPy5F3k+C1y4/XkxsM4Vgbpw5kiQHx3Esdc" +
            "QU62kRu7R+ZTHWZGwHfVreMH43rxCviI7ytKAD2nNh/Qy4NngmtsBF1zmvxyG9ZCI+bveozZa+jT" +
            "Vbh6CrEnVAKIhPBdE1f9hiMPYK/2Ulh5jrVwHzN9G1OsxfhVhf7zAlriNK4WJ8gUAS9CeLaKvRal" +
            "kOkmv9yO9acRUwq6VqOnLqElK1EnylHGjuOo3xE7SwFPQ/i2TCHzkvxSK9Z8A6YUxpi5gp66iJY4" +
            "ixo/gfLjGOujR3HUGEFmB5B+dRlbTaPPvUGf7USbeYw23YKWakJN3kFN3ESZDKPEa1HGa8hnPzP3" +
            "rLIIUFMDrA63Iz05z8zD8oP9oByxvYJc7PW+X/y/9A8+bREUx4/1SQAAAABJRU5ErkJggg=="));

        /// <summary>
        /// The null test is the only thing that marks an image as loaded. Setting _iconDesign back
        /// to null, which nothing in this class does, would make the next read decode a fresh
        /// bitmap.
        /// </summary>
        public static Bitmap Design => _iconDesign ?? (_iconDesign = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAGTSURBVDhPzZHNShtRGIZzGeIFuBG8AHdBKIhu" +
            "BEWpK3Gh4F9XinEdghVKhQaMUANqQIIYFWkkkChqkVSEqIkRWk2qDoOKmozOjONM8pT4W0eMWYkP" +
            "vJvz8/Ce71gsb8lhbJIdTwO/Z+xEvn9A+ruM+cyLpA4CiKEeUptzcCFwvjlJxN2CZXo+wmuRhCBn" +
            "W71oB7OIiwMoW1MYyRVink+3gnwIUR/iWg8ZdRVlt53TXx3Ex5qJjneipsRHQesCBINB/H4/x+cK" +
            "4omMEJslHugmoyyhJppR9xuRtm3sj9awvb50+35zg7Sic3Z5RXzZQ+yHjQ3/Vw7DdciJRtLRPnaH" +
            "q5CF6OPw/m/g8/nwer1cqDre/gqQkuwM1xKyFfNzqJI/Q5VIR3tPJ29uoGo6sqZjbylDW/2GFh4k" +
            "bLcy1VaCfJJ4/m33gvIRcLvduFwuNF3nY0UR/U2lhD5XszbRRfoo+fxyDnOD60zmIaphoOj6zbq1" +
            "viO/oPQLOJ1OHA4HRjbL9V00wyhM8Bp5BbnNQmK++z74Bz4W8/VRcBZDAAAAAElFTkSuQmCC"));

        /// <summary>
        /// Edit returns its cached object by reference. After the first successful read,
        /// ReferenceEquals on any two reads of Edit gives true.
        /// </summary>
        public static Bitmap Edit => _iconEdit ?? (_iconEdit = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAIYSURBVDhPldBdSxRxFMdxX0b0AroJeg8iRFI3" +
            "QlEoFeGFF2V1lWl00YWBBVEQJIIElSAhWiIVQhKpbCra7O7sk/v8MDu7rjs7O7szs7M7yzdGKxNz" +
            "swPn5n/4fc7h39b2H5XxTRGcuET4/TDC+Gm05CJt7z4JHKUrmRnkhQFUzxxUJEqeKYSXfbvAvyoX" +
            "mkTxP8BKzyJ/eYzhncZOLOGbuL0fsO0m9bqNWWtQNepo1Rpqeh5FvE/TWMKI3qC42k/gdS/im5uY" +
            "qrwHNOwmVt3GMOtUdYtypYYmfUbxDtI0XeiRq5ipHjT/EKlXXfz+mF9AzWqgm3UquoWq1ZDEGeS1" +
            "gZ/hK5jJbsriPaJjZ9El8SDgbCyVTbZLBpJvlsD8HZrGV8x4L7XUZVTvIJHRTrR8bC/8J6CoJgVF" +
            "J7A4ge/DEO6PT8msXECP91AU7hId70IvxGm/2P93YEvRyRWqvB3pAC1BcOw8C0PHWR7txPXkDJVs" +
            "ENu2DwfkQoVMXmO47xSW6znWyjNWhtuZvn4CJSXiCW21BjI5jWS2THfHMUaunWTh0TnWJm9Rzidw" +
            "h/J89+daAwlJJZYuEU4qBGNF/JEC3s0t3ME8G/4ca95sayCaKrGZKBKMbeOLFHZOFgJ51n3yTvib" +
            "ILUGQvEigeg2YtgJ7568LsqserK4hAzLG2kajcbhgDN0NhzWztwwjIOAU87jUfvhi7l9wA9Et75j" +
            "u5wvUQAAAABJRU5ErkJggg=="));

        /// <summary>
        /// The zoom properties use the same per-field caching as the rest, and nothing links them.
        /// Each zoom image is decoded on its own first read.
        /// </summary>
        public static Bitmap ZoomPageWidth => _iconZoomPageWidth ?? (_iconZoomPageWidth = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAAA4AAAANCAYAAACZ3F9/AAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAABh0RVh0" +
            "U29mdHdhcmUAUGFpbnQuTkVUIHYzLjIyt5EXfQAAATlJREFUKFOVkiFTxDAQhdNfBP+AOnBEniOy" +
            "7irriDzZf0AkjspzRJ6MPHeROOI4t7y3TTt3wzADmXnT2ex+ebtJm7f3kzRNY4wpUF3nGp3rHmIu" +
            "RvL1adIxG0Pwv+vm/knMFNMV58cgqt0ovYcGL67za00pRW4fXAXPIvlDJMTyq7kbi2SkCbabHuA+" +
            "SUxFrIeGNLtRi1sPR9eL3bEmSwLtsKdg20WF2s340xHdFIhQ203i/KQjmAAwHWkfFJznC/Nsixta" +
            "a11QKB6SWMxswhTRt6BdnHjpWJ2Y42yEaJBQZ10FmVhEN86nbh1mg5u1bs3HAwwQm/Aa503cKqWL" +
            "bsth2EvM1Ro+nz7HSLBC/Or7DXC8cGtRuNTwMq9A9s82OPysLBMVs4Q9lVbpn7N9fpG7x62e8hcR" +
            "or4BH0MUSpZdz+MAAAAASUVORK5CYII="));

        public static Bitmap ZoomWholePage => _iconZoomWholePage ?? (_iconZoomWholePage = FromBase64(
            // The picture's data is damaged: a blank placeholder stands in for it.
            "iVBORw0KGgoAAAANSUhEUgAAAA4AAAAOCAYAAAAfSC3RAAAAEElEQVR42mNgGAWjYBRgBwADHgABhx1KvwAAAABJRU5ErkJggg=="));

        /// <summary>
        /// Like every property here, Zoom100 never returns null. It returns either the cached
        /// bitmap or a newly decoded one, or else lets the exception from FromBase64 propagate.
        /// </summary>
        public static Bitmap Zoom100 => _iconZoom100 ?? (_iconZoom100 = FromBase64(
            "iVBORw0KGgoAAAANSUhEUgAAAA4AAAANCAYAAACZ3F9/AAAAAXNSR0IArs4c6QAAAARnQU1BAACx" +
            "jwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAABh0RVh0" +
            "U29mdHdhcmUAUGFpbnQuTkVUIHYzLjIyt5EXfQAAAQdJREFUKFOVkS9TAzEQxcMngo9wikGerGsk" +
            "rpE4Is/1ZF1P4rhv0EhkZF1zDsfiqnjdzT86RzvAzryZJDMvv327N6+7A6ZpUqXoWE9K5TOVJ77j" +
            "60PRJ7+stzv8t5pWQ9nBRZ/tB9iOZXsY0ZPIwhgLLXoUGRARmtZ8G3+lHgFihXcxnhO7PtGukLQ2" +
            "aFk+EO4exLhJrV6tTOIOmQb4fcjEzRg9NdcsUyQtinQ0JmKfjD/qnFRoAXA+E0021gnm6ZVMiabR" +
            "8kBkKO4tE003I14iSTah7YHRzYx1V7NMhdRwLtHofMpoeOlSsljiHfkQ4gCqGCXtCUk0vGTj6nkb" +
            "exfJT3/R7f0SJ0UcCgwJ5WBTAAAAAElFTkSuQmCC"));
    }
}
