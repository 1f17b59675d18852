/*
 * Pairs a language code with its display name.
 */
using PrineVo.Properties;
using Newtonsoft.Json;

namespace TalriRo.Setting
{
    class Language
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
