/*
 * Pairs a string Id with a string-to-string Mapping dictionary.
 */
using System.Collections.Generic;

namespace TalriRo.Forms
{
    internal class ImportColumnMappingDoc
    {
        public string Id { get; set; }
        /// <summary>
        /// Starts null; nothing creates a dictionary by default.
        /// </summary>
        public Dictionary<string, string> Mapping { get; set; }
    }
}
