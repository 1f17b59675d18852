/*
 * Edits sys_List rows one ListType at a time. On load it fills the type combo with distinct
 * ListType values and attaches a combo editor to the MaMau column. It also fills a side grid from
 * the same two-column table LoadCboMau builds for that editor. Choosing a type reloads the main
 * grid with that type's rows. Save passes the grid's table to Db.QueryUpdateTable together with a
 * select over sys_List, then shows the save message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Dapper;

namespace PrineVo.Forms
{
    public partial class FormSysList : UserControl
    {
        public FormSysList()
        {
            InitializeComponent();
        }

        
        private void FormSysList_Load(object sender, EventArgs e)
        {
            // The combo's items come from LoadCboListType, where Code and Name both hold the
            // ListType text.
            cboListType.WithFetchTable(()=> LoadCboListType());
            // The MaMau cell editor is a combo that fetches the same table that LoadCboMau builds
            // for gColor.
            g.WithEditor("MaMau",(cbo) =>
            {
                cbo.WithFetchTable(() => LoadCboMau());
            });
            // After each cell edit the grid's formatting is applied again.
            g.AfterEdit+= G_AfterEdit;

            gColor.DataSource = LoadCboMau();
            // The Code column's cell colour is taken from the row's Name value, and Name itself is
            // hidden.
            gColor.ColumnOptions.WithCols(new List<ColView>()
            {
                new ColView(){ColName= "Code", CellColor="Name", Title="Color"},
                new ColView(){ColName= "Name", Visible = false },
            });
            gColor.AfterFormat();
        }

        private void G_AfterEdit(object sender, RowColEventArgs e)
        {
            g.AfterFormat();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var sql = "select * from sys_List";
            Db.QueryUpdateTable(sql, g.Table);
            Views.Msg.SaveOk();
        }

        private void cboListType_aaItemChanged(object sender, EventArgs e)
        {
            LoadGrid();
        }

        private void cboListType_Load(object sender, EventArgs e)
        {

        }

        private DataTable LoadCboListType()
        {
            string sql = @"SELECT DISTINCT Code = ListType, Name = ListType FROM sys_list ORDER BY ListType";
            return Db.QueryReturnTable(sql);
        }

        /// <summary>
        /// Builds a table where Code and Name hold the same value for each entry. The
        /// FlatColors.ColorList entries come first, then every KnownColor enum member.
        /// </summary>
        private DataTable LoadCboMau()
        {
            var pg = new DataTable();
            pg.AddColumn("Code");
            pg.AddColumn("Name");

            foreach(var c in PrineVo.Controls.FlatColors.ColorList)
            {
                var row = pg.NewRow();
                // The row is added to the table before its fields are set; those values still land
                // in the table because the row is already part of it.
                pg.Rows.Add(row);
                row["Code"] = c;
                row["Name"] = c;
            }

            foreach(var k in Enum.GetValues(typeof(KnownColor)))
            {
                var row = pg.NewRow();
                pg.Rows.Add(row);
                row["Code"] = k;
                row["Name"] = k;
            }
            return pg;
        }

        /// <summary>
        /// Redraw is off while the data loads. The finally block turns it back on and sets
        /// AllowAddNew even if the query throws.
        /// </summary>
        private void LoadGrid()
        {
            g.Redraw = false;

            // Puts a Color column aliased from MaMau ahead of all the columns; @ListType comes
            // from the combo's SelectedValue.
            string sql = @"select Color=MaMau,* from sys_List where ListType = @ListType";
            try
            {
                g.DataSource = Db.QueryReturnTable(sql, "@ListType", cboListType.SelectedValue);
                g.SetFormatGrid();
            }
            finally
            {
                g.AllowAddNew = true;
                g.Redraw = true;
            }
        }

        private void pnlClientArea_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
