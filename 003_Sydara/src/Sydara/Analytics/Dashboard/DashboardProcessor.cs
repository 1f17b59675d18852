/*
 * Builds the in-memory dashboard model from the sys_Dashboard, sys_Chart and sys_ChartSerie
 * tables. LoadAll runs three queries, groups charts by FormID and series by ChartID into lookups,
 * then walks each dashboard row and copies its chart and series rows into ChartConfig and
 * ChartSerieItem objects. Init calls Start, which only checks the schema and logs a failure
 * instead of throwing. GetDashboards returns the bare dashboard rows, without charts or filters.
 */
using Sydara.Analytics.Charts;
using Sydara.Analytics.Dashboard;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydara.Analytics.Dashboard {

    public class DashboardProcessor {
        public static void Init() {
            // Start runs through TalriRo.Utils.Run, so schema errors are handled inside Start
            // and never reach the caller.
            TalriRo.Utils.Run(() => {
                Start();
            });
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public static void Start() {
            try {
                // Only the exception message is logged. The stack trace is dropped and Start
                // returns normally.
                DashboardMigrator.EnsureSchema();
            } catch (Exception ex) {
                log.Error("Failed to check schema: {0}", ex.Message);
            }
        }

        public static List<RowDashboard> GetDashboards() {
            return PrineVo.Db.Query<RowDashboard>("select * from sys_Dashboard");
        }

        public static List<DashboardConfig> LoadAll() {
            var _dashboards = PrineVo.Db.Query<RowDashboard>("select * from sys_Dashboard");
            
            // A chart belongs to a dashboard when its FormID equals that dashboard's ID, so charts
            // that point anywhere else are never loaded.
            var qchart = "select c.* from sys_Chart c where c.FormID in (select ID from sys_Dashboard)";
            var qseries = @"select cs.* from sys_ChartSerie cs 
inner join sys_Chart c on cs.ChartID=c.ID
inner join sys_Dashboard d on c.FormID=d.ID";

            // The lookups group every chart and series up front, so the loops below run no further
            // queries. Indexing a lookup with a missing key yields an empty sequence, so a
            // dashboard without charts ends up with an empty Charts list.
            var charts = PrineVo.Db.Query<RowChart>(qchart).ToLookup(c => c.FormID);
            var series = PrineVo.Db.Query<RowChartSerie>(qseries).ToLookup(c => c.ChartID);

            var procDashboard = new List<DashboardConfig>();

            foreach (var d in _dashboards) {
                var procChart = new List<ChartConfig>();
                var c = charts[d.ID];
                if (c != null) {

                    foreach (var cc in c) {
                        var conf = new ChartConfig() {
                            Title = cc.Title,
                            Query = cc.Query,
                            Type = cc.ChartType,
                            Legend = cc.Legend,
                            Zoom = cc.Zoom
                        };

                        if (!string.IsNullOrEmpty(cc.BindFilters)) {
                            // BindFilters is a '|'-separated list: "Region|Year" binds the two
                            // filters Region and Year.
                            var filters = cc.BindFilters.Split('|');
                            conf.WithBind(filters);
                        }
                    
                        var s = series[cc.ID];
                        if (s != null) {
                            foreach (var serie in s) {
                                var item = new ChartSerieItem() {
                                    Title = serie.Title,
                                    XAxis = serie.XAxis,
                                    Column = serie.ColumnBy,
                                    Aggregate = serie.AggregateBy,
                                    GroupBy = serie.GroupBy,
                                    SerieType = serie.SerieType,
                                    CustomFormat = serie.CustomFormat
                                };
                                conf.AddSerie(item);
                            }
                        }

                        procChart.Add(conf);
                    }
                }

                var filterFields = d.GetConfig().Filters;

                // A filter without a Name takes its Column as the name, so Column "Region" gives
                // Name "Region". This changes the filter objects returned by GetConfig.
                foreach (var itm in filterFields) {
                    if (itm.Name == null) {
                        itm.Name = itm.Column;
                    }
                }

                var dashboard = new DashboardConfig() {
                    ID = d.ID,    
                    Title = d.Title,
                    FilterFields = filterFields,
                    Charts = procChart
                };

                procDashboard.Add(dashboard);
            }

            return procDashboard;
        }
    }
}
