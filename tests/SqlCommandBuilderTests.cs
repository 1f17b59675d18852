/*
 * Checks that an UPDATE sets only the non-key columns and matches its row on the key's original
 * value, and that BuildAll refuses a table with neither a key nor a unique column.
 */
using System.Data;
using System.Data.SqlClient;
using WelteRex;
using Xunit;

namespace AppManager.Tests
{
    public class SqlCommandBuilderTests
    {
        [Fact]
        public void UpdateFindsTheRowByItsOldKeysAndSetsTheOtherColumns()
        {
            var cmd = SQLCommandBuilder.BuildCommand(SQLCommandBuilder.SqlCommandType.Update, new SqlConnection(), "T", new[] { "Ma HD", "Don Gia" }, new[] { "Ma HD" });
            // Parameter names drop the spaces ("Don Gia" gives @DonGia), and the key's parameter
            // gets an "old" prefix.
            Assert.Equal("UPDATE [dbo].[T]\nSET [Don Gia] = @DonGia\nWHERE [Ma HD] = @oldMaHD", cmd.CommandText);
            Assert.Equal(DataRowVersion.Original, cmd.Parameters["@oldMaHD"].SourceVersion);
        }

        [Fact]
        public void BuildAllWithoutKeysNeedsAUniqueColumn()
        {
            var table = new DataTable();
            table.Columns.Add("A");
            Assert.Throws<System.Exception>(() => SQLCommandBuilder.BuildAll(new SqlDataAdapter(), new SqlConnection(), table));
        }
    }
}
