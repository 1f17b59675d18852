using TalriRo;
using TalriRoCore;
using WelteRex;
using PrineVo.Controls;
using PrineVo.Core.CoreControler;
using PrineVo.DbExtensions;
using PrineVo.ExportExcel;
using PrineVo.Warehouse;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using Dapper;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System.Data.SqlClient;
using System.Dynamic;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace PrineVo.DbSql
{
}
