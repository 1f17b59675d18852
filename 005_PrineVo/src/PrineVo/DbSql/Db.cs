using TalriRo;
using WelteRex;
using PrineVo.Controls;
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
