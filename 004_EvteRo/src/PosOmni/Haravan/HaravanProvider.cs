/*
 * Holds a Haravan shop's settings and copies its open orders into the sys_OmniOrder table.
 * FetchOrders gets raw JSON through HaravanFactory.GetOrders and deserializes it into HaravanOrder
 * items. It then merges them into the rows already stored for this configuration and writes the
 * table back.
 */
using PrineVo;
using EvteRo.PosOmni.Service;
using EvteRo.PosOmni.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;

namespace EvteRo.PosOmni.Haravan {
    class HaravanProvider : OmniProvider {
        public HaravanProvider(){
            ProviderType = OmniProviderType.Haravan;
        }
        public string ShopName { get; set; }
        public string HaravanAppKey { get; set; }
        public string HaravanAppSecret { get; set; }
        public string HaravanAppAuthUrl { get; set; }


        public override void FetchOrders() {
            var orderData = HaravanFactory.GetOrders(this);
            var items = StringUtils.Deserialize<List<HaravanOrder>>(orderData);
            var table = Db.QueryReturnTable("select * from sys_OmniOrder where OmniConfigID=@ID", "@ID", SqlDbType.BigInt, this.ID);
            foreach (var item in items) {
                // Finds the stored row by order ID. Single quotes are doubled so an ID such as a'b
                // stays inside the filter's string literal, and a null ID is matched as an empty
                // string.
                var row = DataUtil.SelectOne(table, "MaOrder='" + (item.ID ?? "").Replace("'", "''") + "'");
                // These fields are set only when an order is first seen, so later fetches keep the
                // original NgayHT, NgayTao and MaKH.
                if (row == null) {
                    row = table.NewRow();
                    table.Rows.Add(row);
                    row["OmniConfigID"] = this.ID;
                    row["KenhBanHang"] = this.ProviderType;
                    row["NgayHT"] = DateTime.Now;
                    row["MaOrder"] = item.ID;
                    row["TenOrder"] = item.Name;
                    row["NgayTao"] = item.CreatedAt;
                    row["MaKH"] = CustomerField(item, "id");
                }
                row["NgaySua"] = item.UpdatedAt;
                // Every fetch rewrites the fields from here on. Name parts are joined with no
                // separator: last_name Nguyen and first_name An give NguyenAn. A missing part is
                // DBNull, which adds nothing to the result.
                row["TenKH"] = string.Concat(CustomerField(item, "last_name"), CustomerField(item, "first_name"));
                row["MaTrangThai"] = "";
                row["TrangThai"] = "";
                row["MaThanhToan"] = "";
                row["ThanhToan"] = "";
                row["TienCOD"] = "";
                row["TongTien"] = item.TongTien;
                row["ExtData"] = StringUtils.Serialize(item);

            }
            Db.QueryUpdateTable("select * from sys_OmniOrder", table);
        }
        /// <summary>
        /// Returns DBNull.Value when the order has no customer, the key is absent, or its value is
        /// null, so the row column gets a database null.
        /// </summary>
        private static object CustomerField(HaravanOrder item, string key) {
            if (item.Customer == null || !item.Customer.ContainsKey(key)) return DBNull.Value;
            return (object)item.Customer[key] ?? DBNull.Value;
        }
        public override IOmniConfigView NewView() {
            return new HaravanConfigView() { Provider = this };
        }
    }
}
