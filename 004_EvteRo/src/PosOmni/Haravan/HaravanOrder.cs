/*
 * Shape of one Haravan order as read by Newtonsoft.Json. Mapped JSON fields go into the
 * properties, and every unmapped field is kept in ExtData, so serializing the object writes those
 * fields back out too.
 */
using PrineVo;
using EvteRo.PosOmni.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace EvteRo.PosOmni.Haravan {
    class HaravanOrder {
        [JsonProperty("customer")]
        public IDictionary<string, string> Customer { get; set; }
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("note")]
        public string Note { get; set; }
        [JsonProperty("total_price")]
        public double TongTien { get; set; }
        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; set; }
        [JsonExtensionData]
        public IDictionary<string, object> ExtData { get; set; }
    }
}
