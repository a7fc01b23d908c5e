/*
 * Integration tests for the Database class against a MariaDB sample database. They cover queries
 * into a reader or a DataSet with parameters, an OUT parameter of a stored procedure, a
 * rolled-back insert, and writing DataSets into a table. IsSql picks between running the text as
 * SQL (true) and calling it as a stored procedure (false). Some tests create and drop their own
 * tables and procedures, so they need rights to do so.
 */
using System.Collections;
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
            // "MYSQL" picks the MySQL provider, and the other arguments are the connection details
            // of the sample database.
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
                // The sample xsmx table has four rows, and the first by djbh is XS001.
                DataTable table = db.ConvertDataReaderToDataTable(reader);
                Assert.Equal(4, table.Rows.Count);
                Assert.Equal("XS001", table.Rows[0]["djbh"]);

                IDbDataParameter p;
                db.MakeInParam("@spdm", "SP01", out p);
                DataSet ds;
                // Of the sample rows, only XS001 and XS003 have spdm SP01.
                db.RunProc("select djbh from xsmx where spdm = @spdm order by djbh", new[] { p }, out ds);
                Assert.Equal(new object[] { "XS001", "XS003" }, new[] { ds.Tables[0].Rows[0][0], ds.Tables[0].Rows[1][0] });

                // a value goes to the server as it is
                db.MakeInParam("@v", "O'Brien || x", out p);
                db.RunProc("select @v", new[] { p }, out ds);
                // The quote and || come back unchanged because the value is sent as a parameter,
                // not placed in the SQL text.
                Assert.Equal("O'Brien || x", ds.Tables[0].Rows[0][0]);
            }
        }

        [Fact]
        public void OutputAndOracleParametersAreBuiltAsAsked()
        {
            using (Database db = Open())
            {
                db.RunSql("drop procedure if exists p_out_name");
                db.RunSql("create procedure p_out_name(OUT s VARCHAR(20)) select 'abc' into s");
                IDbDataParameter p;
                // The type is passed as the int of MySqlDbType.VarChar, which the factory casts
                // back for the MySql provider.
                db.MakeOutParam("@s", (int)MySql.Data.MySqlClient.MySqlDbType.VarChar, out p);
                db.IsSql = false;
                // With IsSql false the name is run as a procedure, and the OUT value is read from
                // p.Value afterwards.
                db.RunProc("p_out_name", new[] { p });
                Assert.Equal("abc", p.Value);
            }
            IDbDataParameter op;
            // This Oracle Database has empty connection details and is used only to build a
            // parameter. The test checks the direction, not a query.
            new Database("ORACLE", "", "", "", "", "").MakeInOutParam("name", System.Data.OracleClient.OracleType.VarChar, 20, null, out op);
            Assert.Equal(ParameterDirection.InputOutput, op.Direction);
        }

        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            using (Database db = Open())
            {
                // A second connection below counts the row, so it sees only committed data.
                db.BeginTransaction();
                db.RunSql("insert into xsmx values ('XSTRANS', CURDATE(), 'SP09', 'x', 1, 1)");
                db.Rollback();
            }
            using (Database db = Open())
            {
                db.IsSql = true;
                DataSet ds;
                db.RunProc("select count(*) from xsmx where djbh = 'XSTRANS'", out ds);
                // count(*) may come back as different integer types, so it is converted to long
                // before comparing.
                Assert.Equal(0L, System.Convert.ToInt64(ds.Tables[0].Rows[0][0]));
            }
        }
    

        [Fact]
        public void DataSetsWrittenToTableAndProcedureReadsThem()
        {
            using (Database db = Open())
            {
                db.RunSql("drop table if exists t_dataset");
                db.RunSql("create table t_dataset (id varchar(10) primary key, name varchar(20), F_BZ varchar(10))");
                db.RunSql("drop procedure if exists p_dataset_count");
                db.RunSql("create procedure p_dataset_count() select count(*) from t_dataset");

                DataTable rows = new DataTable();
                rows.Columns.Add("id");
                rows.Columns.Add("name");
                rows.Rows.Add("1", "one");
                rows.Rows.Add("2", "");
                DataSet ds = new DataSet();
                ds.Tables.Add(rows);
                db.IsSql = true;
                // Rows 1 and 2 are inserted with the columns id and name. The empty name of row 2
                // is checked at the end.
                db.DataSetToTable(ds, "t_dataset", "id, name");

                DataTable more = rows.Clone();
                more.Rows.Add("3", "three");
                DataSet ds2 = new DataSet();
                ds2.Tables.Add(more);
                // UpdateByDataSet adds the status column F_BZ to the rows it writes
                db.UpdateByDataSet(ds2, "t_dataset", "id,name,F_BZ", new ArrayList { 0, 1 });
                DataTable four = rows.Clone();
                four.Rows.Add("4", "four");
                DataSet ds4 = new DataSet();
                ds4.Tables.Add(four);
                db.UpdateByDataSet(ds4, "t_dataset", "id,name", new ArrayList { 0, 1 });
                // With a column list that leaves out F_BZ, the caller's table keeps its two
                // columns.
                Assert.Equal(2, four.Columns.Count);

                // the drop statement is SQL Server's and fails here; later calls run procedures again
                Assert.ThrowsAny<System.Exception>(() => db.DropTempTable("t_temp"));
                // After the failed drop, IsSql reads false.
                Assert.False(db.IsSql);

                DataSet count;
                db.IsSql = false;
                db.RunProc("p_dataset_count", out count);
                // Four rows: 1 and 2 from DataSetToTable, and 3 and 4 from the two UpdateByDataSet
                // calls.
                Assert.Equal(4L, System.Convert.ToInt64(count.Tables[0].Rows[0][0]));
                db.IsSql = true;
                DataSet names;
                db.RunProc("select name from t_dataset order by id", out names);
                // Row 2's name is stored as an empty string, not NULL.
                Assert.Equal(new object[] { "one", "", "three", "four" }, new[] { names.Tables[0].Rows[0][0], names.Tables[0].Rows[1][0], names.Tables[0].Rows[2][0], names.Tables[0].Rows[3][0] });
            }
        }
    }
}
