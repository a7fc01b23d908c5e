using System.Data;
using PeldeZo.NETDB;
using Xunit;

namespace Mitara.Tests
{
    /// <summary>Needs the MariaDB of scripts/mariadb.sh (sample database mitara_src).</summary>
    public class DatabaseTests
    {
        internal static Database Open()
        {
            return new Database("MYSQL", "mitara_src", "mitara", "mitara", "localhost", "");
        }

        [Fact]
        public void QueryToReaderAndToDataSetWithParameter()
        {
            using (Database db = Open())
            {
                db.IsSql = true;
                IDataReader reader;
                db.RunProc("select djbh, sl from xsmx order by djbh", out reader);
                DataTable table = db.ConvertDataReaderToDataTable(reader);
                Assert.Equal(4, table.Rows.Count);
                Assert.Equal("XS001", table.Rows[0]["djbh"]);

                IDbDataParameter p;
                db.MakeInParam("@spdm", "SP01", out p);
                DataSet ds;
                db.RunProc("select djbh from xsmx where spdm = @spdm order by djbh", new[] { p }, out ds);
                Assert.Equal(new object[] { "XS001", "XS003" }, new[] { ds.Tables[0].Rows[0][0], ds.Tables[0].Rows[1][0] });
            }
        }

        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            using (Database db = Open())
            {
                db.BeginTransaction();
                db.RunSql("insert into xsmx values ('XSTRANS', CURDATE(), 'SP09', 'x', 1, 1)");
                db.Rollback();
            }
            using (Database db = Open())
            {
                db.IsSql = true;
                DataSet ds;
                db.RunProc("select count(*) from xsmx where djbh = 'XSTRANS'", out ds);
                Assert.Equal(0L, System.Convert.ToInt64(ds.Tables[0].Rows[0][0]));
            }
        }
    }
}
