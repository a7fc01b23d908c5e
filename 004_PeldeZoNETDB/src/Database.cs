/*
 * Wraps one ADO.NET connection and an optional transaction for SQL Server, Oracle, Sybase, MySQL
 * or OLE DB, chosen from a type string given to the constructor. The connection is opened lazily:
 * CreateCommand calls Open whenever the connection is missing or not open, and Open builds a
 * connection string from the stored server, database, user and password unless ConnectionString
 * was set first. Each RunProc or RunSql overload goes through CreateCommand, which runs the text
 * as a stored procedure unless IsSql is true and attaches the current transaction, the caller's
 * parameters and, for Oracle, any requested cursor outputs. The MakeParam family builds provider
 * parameters whose names are adjusted for the active type, with an "@" prefix for SQL Server and
 * "p_" for Oracle. UpdateByDataSet and DataSetToTable copy rows from a caller's DataSet into a
 * filled adapter table and write them back through a command builder.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Collections;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;
using System.Data.Common;

namespace PeldeZo.NETDB
{
    /// <summary>
    /// 完成数据库操作和返回DataSet的C#类
    /// </summary>
    [Serializable]
    public class Database : IDisposable
    {
        #region Members

        /// <summary>
        /// The single connection used by every command. Open creates it when it is null, and only
        /// Dispose sets it back to null, so after Close or Rollback the same object is reopened on
        /// the next command.
        /// </summary>
        private IDbConnection _DBConn = null;
        /// <summary>
        /// Non-null only between BeginTransaction and Commit or Rollback; while set, CreateCommand
        /// attaches it to every command this object builds.
        /// </summary>
        private IDbTransaction _Trans = null;
        /// <summary>
        /// Connection details stored by the constructors and read only by Open, and only when no
        /// connection string has been supplied.
        /// </summary>
        private string DBNAME = "";
        private string DBUSERID = "";
        private string DBPASS = "";
        /// <summary>
        /// Stored upper-cased but not trimmed. Open tests this string, not _Type: "MSSQL", "SYBASE"
        /// and "MYSQL" each get their own connection string, and every other value takes the Oracle
        /// branch, which also resets _Type to Oracle.
        /// </summary>
        private string DBtype = "";
        private string servername = "";
        /// <summary>
        /// When set through ConnectionString before the first Open, it is used as given and the
        /// type-specific branches in Open are skipped, so _Type keeps the value the constructor
        /// chose.
        /// </summary>
        private string ConnString;
        /// <summary>
        /// Drives parameter naming in HandleParamName, the Oracle cursor outputs in CreateCommand,
        /// the command-builder choice and the Oracle empty-string handling in the update methods.
        /// </summary>
        private DBTypes _Type;
        private bool bolSQLDataBase = true;
        /// <summary>
        /// Chooses between text and stored procedure in CreateCommand. RunSql and RunSqlReturndR
        /// set it to true for their own call and back to false afterwards, whatever it was before.
        /// </summary>
        private bool bolIsSQL = false;
        /// <summary>
        /// Timeout in seconds copied onto every command CreateCommand builds; 180 unless a
        /// constructor overload passes another value.
        /// </summary>
        private int _CommandTimeout = 180;
        /// <summary>
        /// Only the eight-argument constructor changes it, and only the Sybase connection string in
        /// Open reads it.
        /// </summary>
        private string SybasePort = "5000";

        /// <summary>
        /// Built from _Type in each constructor and rebuilt by Open whenever it builds a connection
        /// string; exposed through ComDBType.
        /// </summary>
        private CommonDBTypes comDBType;
        /// <summary>
        /// When greater than zero and the type is Oracle, CreateCommand appends this many output
        /// cursor parameters to each stored-procedure command; the default -1 adds none.
        /// </summary>
        private int resultNum = -1;
        /// <summary>
        /// Name stem for those cursor parameters; blank or null falls back to "p_ReCursor" inside
        /// CreateCommand.
        /// </summary>
        private string rtnCurPrefix = "";

        #endregion
        #region Constructor
        /// <summary>
        /// Records the connection details and maps the type string, upper-cased and trimmed, to a
        /// DBTypes value: "MSSQL", "ORACLE", "SYBASE", "ODBC" and "MYSQL" have their own cases and
        /// anything else becomes SQL Server. No connection is opened here; AProductLine is not
        /// stored.
        /// </summary>
        public Database(string ADBtype, string ADBNAME, string ADBUSERID, string ADBPASS, string Aservername, string AProductLine)
        {
            DBNAME = ADBNAME;
            DBUSERID = ADBUSERID;
            DBPASS = ADBPASS;
            DBtype = ADBtype.ToUpper();
            servername = Aservername;
            switch (DBtype.ToUpper().Trim())
            {
                case "MSSQL":
                    _Type = DBTypes.SQLServer;
                    break;
                case "ORACLE":
                    _Type = DBTypes.Oracle;
                    break;
                case "SYBASE":
                    _Type = DBTypes.Sybase;
                    break;
                case "ODBC":
                    _Type = DBTypes.OleDB;
                    break;
                case "MYSQL":
                    _Type = DBTypes.MySql;
                    break;
                default:
                    _Type = DBTypes.SQLServer;
                    break;
            }

            // Passes the chosen type to DBFactory, whose GetDBFactory() later supplies the
            // connection, commands, generic parameters and adapters this object uses.
            lock (this)
            {
                DBFactory.SetDBType(_Type);
            }

            // The same type seeds comDBType; Open replaces it when it builds the connection string
            // from the stored fields.
            comDBType = new CommonDBTypes(_Type);
            // No transaction at start, so commands run outside a transaction until
            // BeginTransaction is called.
            _Trans = null;           

        }
        /// <summary>
        /// Same mapping as the first constructor, plus a command timeout in seconds that
        /// CreateCommand applies to every command.
        /// </summary>
        public Database(string ADBtype, string ADBNAME, string ADBUSERID, string ADBPASS, string Aservername, string AProductLine, int CommandTimeout)
        {
            _CommandTimeout = CommandTimeout;
            DBNAME = ADBNAME;
            DBUSERID = ADBUSERID;
            DBPASS = ADBPASS;
            DBtype = ADBtype.ToUpper();
            servername = Aservername;
            switch (DBtype.ToUpper().Trim())
            {
                case "MSSQL":
                    _Type = DBTypes.SQLServer;
                    break;
                case "ORACLE":
                    _Type = DBTypes.Oracle;
                    break;
                case "SYBASE":
                    _Type = DBTypes.Sybase;
                    break;
                case "ODBC":
                    _Type = DBTypes.OleDB;
                    break;
                case "MYSQL":
                    _Type = DBTypes.MySql;
                    break;
                default:
                    _Type = DBTypes.SQLServer;
                    break;
            }
            lock (this)
            {
                DBFactory.SetDBType(_Type);

            }
            comDBType = new CommonDBTypes(_Type);

            _Trans = null;
        }
        /// <summary>
        /// Adds the port used in the Sybase connection string. This switch has no "ODBC" case, so
        /// with this overload that string falls to the default and maps to SQL Server.
        /// </summary>
        public Database(string ADBtype, string ADBNAME, string ADBUSERID, string ADBPASS, string Aservername,
            string AProductLine, int CommandTimeout, string Port)
        {
            SybasePort = Port;
            _CommandTimeout = CommandTimeout;
            DBNAME = ADBNAME;
            DBUSERID = ADBUSERID;
            DBPASS = ADBPASS;
            DBtype = ADBtype.ToUpper();
            servername = Aservername;
            switch (DBtype.ToUpper().Trim())
            {
                case "MSSQL":
                    _Type = DBTypes.SQLServer;
                    break;
                case "ORACLE":
                    _Type = DBTypes.Oracle;
                    break;
                case "SYBASE":
                    _Type = DBTypes.Sybase;
                    break;
                case "MYSQL":
                    _Type = DBTypes.MySql;
                    break;
                default:
                    _Type = DBTypes.SQLServer;
                    break;
            }
            lock (this)
            {
                DBFactory.SetDBType(_Type);

            }
            comDBType = new CommonDBTypes(_Type);

            _Trans = null;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Assigning a non-blank string before the first command bypasses the string building in
        /// Open. Once the connection object exists, a new value does not reach it, because Open
        /// only creates the connection while _DBConn is null.
        /// </summary>
        public string ConnectionString
        {
            get { return ConnString; }
            set { ConnString = value; }
        }
        /// <summary>
        /// True makes CreateCommand treat the text as plain SQL; false runs it as a stored
        /// procedure. Set it before calling a RunProc overload to send SQL text through that
        /// overload.
        /// </summary>
        public bool IsSql
        {
            get { return bolIsSQL; }
            set { bolIsSQL = value; }
        }
        /// <summary>
        /// The getter is computed from _Type alone and reports true only for SQL Server, whatever
        /// value the setter last stored.
        /// </summary>
        public bool IsSqlDataBase
        {
            get { return _Type == DBTypes.SQLServer; }
            set { bolSQLDataBase = value; }
        }
        public DBTypes DBType
        {
            get { return _Type; }
        }
        /// <summary>
        /// Stays in effect for every later Oracle stored-procedure call on this object until it is
        /// set again; for example, 2 adds two output cursors to each such command.
        /// </summary>
        public int ResultNum
        {
            set { resultNum = value; }
            get { return resultNum; }
        }
        public CommonDBTypes ComDBType
        {
            set { comDBType = value; }
            get { return comDBType; }
        }
        /// <summary>
        /// With "p_Cur", two requested cursors are named p_Cur0 and p_Cur1.
        /// </summary>
        public string RtnCurPrefix
        {
            set { rtnCurPrefix = value; }
            get { return rtnCurPrefix; }
        }
        #endregion
        #region Attach Methods
        /// <summary>
        /// 打开数据库连接
        /// </summary>
        private void Open()
        {
            // Any failure while building or opening is rethrown as a plain Exception that carries
            // only the message, so the SqlException and OracleException handlers in the Run
            // methods do not see connection failures.
            try
            {
                // The replacement is written back to the stored field, so "." becomes "localhost"
                // for this and every later connection string.
                if (servername == ".")
                {
                    servername = "localhost";
                }

                lock (this)
                {
                    // The string is built only while ConnString is blank; after the first
                    // successful build these branches are skipped on every reopen.
                    if (ConnString == null || ConnString.Trim() == "")
                    {
                        // Each branch sets the factory type, _Type and comDBType again so that all
                        // three match the connection string being built.
                        if (DBtype == "MSSQL")
                        {
                            IsSqlDataBase = true;
                            DBFactory.SetDBType(DBTypes.SQLServer);
                            _Type = DBTypes.SQLServer;
                            comDBType = new CommonDBTypes(_Type);

                            // SQL Server string with pooling enabled, a pool of 0 to 300
                            // connections, a 300-second connection lifetime, a packet size of 1000
                            // and enlistment in ambient transactions. The user id is trimmed; the
                            // password is used as given.
                            ConnString = "server=" + servername + ";database=" + DBNAME + ";User Id=" + DBUSERID.Trim() + ";pwd=" + DBPASS
                                 + ";Enlist=true;Pooling=true;Max Pool Size=300;Min Pool Size=0;Connection Lifetime=300;packet size=1000";

                        }
                        else if (DBtype == "SYBASE")
                        {
                            IsSqlDataBase = true;
                            DBFactory.SetDBType(DBTypes.Sybase);
                            _Type = DBTypes.Sybase;
                            comDBType = new CommonDBTypes(_Type);
                            
                            // Sybase goes through the OLE DB provider named in the string, with
                            // the configured port and a fixed charset.
                            ConnString = "PROVIDER=ASEOLEDBProvider;Data Source=" + servername + ";Port=" + SybasePort + ";charset=eucgb;User Id=" + DBUSERID.Trim()
                                + ";Password=" + DBPASS + ";Initial Catalog=" + DBNAME ?? "";
                        }
                        else if (DBtype == "MYSQL")
                        {
                            IsSqlDataBase = true;
                            DBFactory.SetDBType(DBTypes.MySql);
                            _Type = DBTypes.MySql;
                            ComDBType = new CommonDBTypes(_Type);

                            // MySQL connector keywords, written with spaces around each "=".
                            ConnString = "server =" + servername + ";userid =" + DBUSERID.Trim() + " ;password =" + DBPASS + ";database =" + DBNAME + " ";
                        }
                        else
                        {
                            // Fallback for every other DBtype value: an Oracle string whose Data
                            // Source is the server name.
                            IsSqlDataBase = false;
                            DBFactory.SetDBType(DBTypes.Oracle);
                            _Type = DBTypes.Oracle;
                            comDBType = new CommonDBTypes(_Type);
                            ConnString = "Data Source=" + servername + ";User Id=" + DBUSERID.Trim() + ";Password=" + DBPASS + ";";
                        }
                    }

                    // The connection object is created once and reused; only Dispose clears it so
                    // that a new one can be made.
                    if (_DBConn == null)
                    {
                        _DBConn = DBFactory.GetDBFactory().CreateDBConnection(ConnString);
                    }

                    // Reopens a connection that was closed, for example by Close or Rollback; an
                    // already open connection is left alone.
                    if (_DBConn != null && _DBConn.State != ConnectionState.Open)
                    {
                        _DBConn.Open();
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用于关闭数据库连接
        /// </summary>
        public void Close()
        {
            // Only closes the connection. The object is kept, so the next command reopens it
            // through CreateCommand and Open.
            if (_DBConn != null)
            {
                _DBConn.Close();
            }
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            // Closes the connection unless it is already Broken or Closed, disposes it and clears
            // the field. A later command creates a fresh connection from the stored ConnString.
            if (_DBConn != null)
            {
                if (_DBConn.State != ConnectionState.Broken && _DBConn.State != ConnectionState.Closed)
                {
                    _DBConn.Close();
                }
                _DBConn.Dispose();

                _DBConn = null;
            }
        }

        /// <summary>
        /// 处理参数名称，添加必要的前缀
        /// </summary>
        /// <param name="ParamName"></param>
        private void HandleParamName(ref string ParamName)
        {
            // SQL Server: adds "@" only when the name contains no "@" at all. Oracle: strips one
            // leading "@" and always prefixes "p_", so "@Id" and "Id" both become "p_Id" and
            // "p_Id" becomes "p_p_Id". Every other type leaves the name unchanged.
            switch (_Type)
            {
                case DBTypes.SQLServer:
                    if (ParamName.IndexOf("@") < 0)
                    {
                        ParamName = "@" + ParamName;
                    }
                    break;
                case DBTypes.Oracle:
                    if (ParamName.IndexOf("@") == 0)
                    {
                        ParamName = ParamName.Remove(0, 1);
                    }
                    ParamName = "p_" + ParamName;
                    break;
            }
        }

        /// <summary>
        /// 处理参数名称，添加必要的前缀
        /// </summary>
        /// <param name="ParamName"></param>
        private void HandleParamName(ref string ParamName, ref object Value)
        {
            // Same naming rules as the one-argument overload; in addition, for Oracle an empty
            // string value becomes a single space, while null and non-string values pass through
            // unchanged.
            switch (_Type)
            {
                case DBTypes.SQLServer:
                    if (ParamName.IndexOf("@") < 0)
                    {
                        ParamName = "@" + ParamName;
                    }                    
                    break;
                case DBTypes.Oracle:
                    if (ParamName.IndexOf("@") == 0)
                    {
                        ParamName = ParamName.Remove(0, 1);
                    }
                    ParamName = "p_" + ParamName;

                    if (Value != null && Value.GetType() == typeof(string) && Convert.ToString(Value) == "")
                    {
                        Value = " ";
                    }

                    break;
            }

        }
        #region Parameter Method
        /// <summary>
        /// 生成一个输入Invalue参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeInParam(string ParamName, object Value, out IDbDataParameter param)
        {
            // Goes through the generic MakeParam, so the parameter's concrete type comes from the
            // factory for the active database type.
            MakeParam(ParamName, ParameterDirection.Input, Value, out param);
            return param;
        }

        /// <summary>
        /// 生成一个输入Invalue参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeInParam(string ParamName, int DbType, int Size, object Value, out IDbDataParameter param)
        {
            // DbType is an int passed to the factory as it stands; a Size of 0 or less creates the
            // parameter without a size.
            MakeParam(ParamName, ParameterDirection.Input, DbType, Size, Value, out param);
            return param;
        }

        /// <summary>
        /// 生成一个Output-oraParameter-out参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeOutParam(string ParamName, OracleType DbType, int Size, out IDbDataParameter param)
        {
            // Builds an OracleParameter directly, whatever the active type; only the name prefix
            // depends on _Type.
            MakeParam(ParamName, ParameterDirection.Output, DbType, Size, out param);
            return param;
        }

        /// <summary>
        /// 生成一个Output-oraParameter-out参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeOutParam(string ParamName, OracleType DbType, out IDbDataParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Output, DbType, out param);
            return param;
        }

        /// <summary>
        /// 生成一个Output-SqlParameter-out参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeOutParam(string ParamName, SqlDbType DbType, int Size, out IDbDataParameter param)
        {
            // Builds a SqlParameter directly, whatever the active type; with _Type set to Oracle
            // its name would get the "p_" prefix instead of "@".
            MakeParam(ParamName, ParameterDirection.Output, DbType, Size, out param);
            return param;
        }

        /// <summary>
        /// 生成一个Output-SqlParameter-out参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeOutParam(string ParamName, SqlDbType DbType, out IDbDataParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Output, DbType, out param);
            return param;
        }

        /// <summary>
        /// Output parameter created through the factory with an int type code; the null value means
        /// MakeParam leaves param.Value unset.
        /// </summary>
        public IDbDataParameter MakeOutParam(string ParamName, int DbType, int Size, out IDbDataParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Output, DbType, Size, null, out param);
            return param;
        }

        public IDbDataParameter MakeOutParam(string ParamName, int DbType, out IDbDataParameter param)
        {
            // Size 0 makes MakeParam take the unsized factory overload.
            MakeParam(ParamName, ParameterDirection.Output, DbType, 0, null, out param);
            return param;
        }


        /// <summary>
        /// 生成一个Input/Output-oraParameter参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeInOutParam(string ParamName, OracleType DbType, int Size, object Value, out IDbDataParameter param)
        {
            MakeParam(ParamName, ParameterDirection.InputOutput, DbType, Size, Value, out param);
            return param;
        }

        /// <summary>
        /// 生成一个Input/Output-SqlParameter参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <returns>生成好的参数对象</returns>
        public IDbDataParameter MakeInOutParam(string ParamName, object Value, out IDbDataParameter param)
        {
            MakeParam(ParamName, ParameterDirection.InputOutput, Value, out param);
            return param;
        }

        /// <summary>
        /// The name and value are normalised first, then the factory creates a parameter of the
        /// active provider type from them.
        /// </summary>
        public void MakeParam(string ParamName, ParameterDirection Direction, object Value, out IDbDataParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            param = DBFactory.GetDBFactory().CreateDBDataParameter(ParamName, Value);
            param.Direction = Direction;

            // The value is assigned for every direction except Output with a null value: an Input
            // parameter with null gets Value = null, while an Output parameter with null keeps
            // whatever the factory set.
            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, int DbType, int Size, object Value, out IDbDataParameter param)
        {
            HandleParamName(ref ParamName, ref Value);
            // Size 0 or less, as passed by the unsized MakeOutParam, selects the factory overload
            // without a size.
            if (Size > 0)
            {
                param = DBFactory.GetDBFactory().CreateDBDataParameter(ParamName, DbType, Size);
            }
            else
            {
                param = DBFactory.GetDBFactory().CreateDBDataParameter(ParamName, DbType);
            }
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }
        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, OracleType DbType, out IDbDataParameter param)
        {
            // Uses the one-argument HandleParamName, so no value is set and no empty-string
            // substitution happens; the caller reads the value after execution.
            HandleParamName(ref ParamName);

            param = new OracleParameter(ParamName, DbType);
            param.Direction = Direction;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, OracleType DbType, int Size, out IDbDataParameter param)
        {
            HandleParamName(ref ParamName);

            // Size here is the provider's size argument; unlike the int-typed overload, no check
            // for a positive Size is made.
            param = new OracleParameter(ParamName, DbType, Size);
            param.Direction = Direction;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, SqlDbType DbType, out IDbDataParameter param)
        {
            HandleParamName(ref ParamName);

            param = new SqlParameter(ParamName, DbType);
            param.Direction = Direction;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, SqlDbType DbType, int Size, out IDbDataParameter param)
        {
            // As with the Oracle variants, a SqlParameter is created regardless of _Type and only
            // the name follows the active type.
            HandleParamName(ref ParamName);

            param = new SqlParameter(ParamName, DbType, Size);
            param.Direction = Direction;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, OracleType DbType, int Size, object Value, out IDbDataParameter param)
        {
            // For Oracle the value is already turned from "" into " " by HandleParamName;
            // OracleNullString below applies the same rule again when the value is assigned.
            HandleParamName(ref ParamName, ref Value);

            param = new OracleParameter(ParamName, DbType, Size);
            param.Direction = Direction;
            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = OracleNullString(Value);
            }
        }
        /// <summary>
        /// Only for the Oracle type and only for a string equal to "": the result is " ". Null,
        /// non-strings and every other type are returned unchanged.
        /// </summary>
        private object OracleNullString(object Value)
        {
            if (_Type == DBTypes.Oracle && Value != null && Value.GetType() == typeof(string) && Convert.ToString(Value) == "")
            {
                Value = " ";
            }

            return Value;
        }
        /// <summary>
        /// Concrete SqlParameter overloads, for callers that pass SqlParameter arrays to the
        /// SqlParameter RunProc overloads.
        /// </summary>
        public SqlParameter MakeInParam(string ParamName, SqlDbType DbType, int Size, object Value, out SqlParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value, out param);

            return param;
        }

        public SqlParameter MakeInParam(string ParamName, object Value, out SqlParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Input, Value, out param);

            return param;
        }

        public SqlParameter MakeOutParam(string ParamName, SqlDbType DbType, int Size, out SqlParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null, out param);

            return param;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, SqlDbType DbType, int Size, ParameterDirection Direction, object Value, out SqlParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            // Size 0 or less builds the parameter without a size, so the provider takes it from
            // the type or the value.
            if (Size > 0)
            {
                param = new SqlParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new SqlParameter(ParamName, DbType);
            }
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, object Value, out SqlParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            // The constructor infers the SQL type from Value; the later assignment applies the
            // same value again except for Output with null.
            param = new SqlParameter(ParamName, Value);
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// MySQL overloads. HandleParamName has no MySQL branch, so names reach the MySqlParameter
        /// exactly as the caller wrote them.
        /// </summary>
        public MySqlParameter MakeInParam(string ParamName, MySqlDbType DbType, int Size, object Value, out MySqlParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value, out param);

            return param;
        }

        public MySqlParameter MakeInParam(string ParamName, object Value, out MySqlParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Input, Value, out param);

            return param;
        }

        public MySqlParameter MakeOutParam(string ParamName, MySqlDbType DbType, int Size, out MySqlParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null, out param);

            return param;
        }
        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, MySqlDbType DbType, int Size, ParameterDirection Direction, object Value, out MySqlParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            if (Size > 0)
            {
                // Size 0 or less selects the unsized constructor, as in the other typed overloads.
                param = new MySqlParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new MySqlParameter(ParamName, DbType);
            }
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, object Value, out MySqlParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            param = new MySqlParameter(ParamName, Value);
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }
        /// <summary>
        /// Concrete OracleParameter overloads. With _Type set to Oracle, the name gets "p_" and an
        /// empty string value becomes " ".
        /// </summary>
        public OracleParameter MakeInParam(string ParamName, OracleType DbType, int Size, object Value, out OracleParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value, out param);

            return param;
        }

        public OracleParameter MakeInParam(string ParamName, object Value, out OracleParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Input, Value, out param);

            return param;
        }

        public OracleParameter MakeOutParam(string ParamName, OracleType DbType, int Size, out OracleParameter param)
        {
            // Output with a null value, so MakeParam leaves the value unset and only name, type,
            // size and direction are set.
            MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null, out param);

            return param;
        }

        public OracleParameter MakeOutParam(string ParamName, OracleType DbType, out OracleParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Output, DbType, out param);

            return param;
        }
        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, OracleType DbType, int Size, ParameterDirection Direction, object Value, out OracleParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            if (Size > 0)
            {
                // A positive Size is passed to the provider; otherwise the provider default for
                // the type applies.
                param = new OracleParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new OracleParameter(ParamName, DbType);
            }
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, object Value, out OracleParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            // The constructor infers the Oracle type from Value, which for Oracle is already " "
            // when the caller passed "".
            param = new OracleParameter(ParamName, Value);
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, OracleType DbType, out OracleParameter param)
        {
            // No value is set; the caller reads it after execution.
            HandleParamName(ref ParamName);

            param = new OracleParameter(ParamName, DbType);
            param.Direction = Direction;
        }

        /// <summary>
        /// OLE DB overloads. HandleParamName leaves names unchanged for the OleDB type.
        /// </summary>
        public OleDbParameter MakeInParam(string ParamName, OleDbType DbType, int Size, object Value, out OleDbParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value, out param);

            return param;
        }

        public OleDbParameter MakeInParam(string ParamName, object Value, out OleDbParameter param)
        {
            MakeParam(ParamName, ParameterDirection.Input, Value, out param);

            return param;
        }

        public OleDbParameter MakeOutParam(string ParamName, OleDbType DbType, int Size, out OleDbParameter param)
        {
            MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null, out param);

            return param;
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, OleDbType DbType, int Size, ParameterDirection Direction, object Value, out OleDbParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            if (Size > 0)
            {
                // Same Size rule as the other typed overloads: only a positive size is passed on.
                param = new OleDbParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new OleDbParameter(ParamName, DbType);
            }
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
        }

        /// <summary>
        /// 生成一个参数对象
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <param name="Direction">参数类型（input/output等）</param>
        /// <param name="DbType">数据类型</param>
        /// <param name="Size">参数大小</param>
        /// <param name="Value">参数值</param>
        /// <returns>生成好的参数对象</returns>
        public void MakeParam(string ParamName, ParameterDirection Direction, object Value, out OleDbParameter param)
        {
            HandleParamName(ref ParamName, ref Value);

            // The type is inferred from Value through the OleDbParameter constructor.
            param = new OleDbParameter(ParamName, Value);
            param.Direction = Direction;

            if (Direction != ParameterDirection.Output || Value != null)
            {
                param.Value = Value;
            }
            else
            {
                // Unlike the other overloads, an Output parameter with a null value gets an empty
                // string as its value instead of being left unset.
                param.Value = "";
            }
        }
        #endregion

        /// <summary>
        /// 创建一个通用命令对象
        /// </summary>
        /// <param name="procName">查询语句或者存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <returns>IDbCommand通用命令对象</returns>
        private void CreateCommand(string procName, IDbDataParameter[] prams, out IDbCommand cmd)
        {
            // Assigned first so the out parameter is set before Open can throw.
            cmd = null;

            // The first check covers a connection not yet created, the second a closed one; Open
            // handles both and leaves an open connection untouched.
            if (_DBConn == null)
            {
                Open();
            }
            if (_DBConn.State != ConnectionState.Open)
            {
                Open();
            }

            // Text mode: the statement is run as written, after rewriting for non-Oracle types.
            if (bolIsSQL)
            {
                string strSQLProc = procName;

                if (_Type != DBTypes.Oracle)
                {
                    // GetSql replaces "||" with "+" outside quoted literals, so "a || b" becomes
                    // "a + b" while '||' inside quotes is kept. Oracle text is not rewritten here.
                    strSQLProc = GetSql(strSQLProc);

                }

                cmd = DBFactory.GetDBFactory().CreateDBCommand(strSQLProc, _DBConn);

                cmd.CommandType = CommandType.Text;
            }
            else
            {
                // Stored-procedure mode: procName must be the procedure name only, with arguments
                // supplied as parameters.
                cmd = DBFactory.GetDBFactory().CreateDBCommand(procName, _DBConn);
                cmd.CommandType = CommandType.StoredProcedure;
            }

            // Every command built while a transaction is open joins it, including the commands
            // behind the DataSet and temporary-table methods.
            if (_Trans != null)
            {
                cmd.Transaction = _Trans;
            }

            cmd.CommandTimeout = _CommandTimeout;

            // Parameters are added in array order and a null array adds none; a parameter already
            // attached to another command's collection is not removed from it here.
            if (prams != null)
            {
                //参数值原样传递，不做SQL语句的转换
                foreach (IDbDataParameter parameter in prams)
                {
                    cmd.Parameters.Add(parameter);
                }
            }

            // Only for Oracle stored-procedure calls with ResultNum above zero. The cursors are
            // appended after the caller's parameters, so with ResultNum 2 and no prefix the
            // command gets p_ReCursor0 and p_ReCursor1 as output cursor parameters.
            if (_Type == DBTypes.Oracle && resultNum > 0 && (!IsSql))
            {
                string rtnCurName = RtnCurPrefix;
                if (rtnCurName == null || rtnCurName.Trim() == "")
                {
                    rtnCurName = "p_ReCursor";
                }
                for (int i = 0; i < resultNum; i++)
                {
                    // Created directly as OracleParameter with the Cursor type, independent of the
                    // parameter factory.
                    OracleParameter parm = new OracleParameter(rtnCurName + Convert.ToString(i), OracleType.Cursor);
                    parm.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(parm);
                }
            }
        }

        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunProc(string procName)
        {
            // Provider exceptions from SQL Server and Oracle are wrapped in DBCustomException; any
            // other exception, including connection failures from Open, is rethrown.
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, null, out cmd);
                // The number of affected rows returned by ExecuteNonQuery is not passed back to
                // the caller.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        ///执行Sql语句 w
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunSql(string sql)
        {
            // Text mode for this call only: IsSql is set, the command runs, and IsSql goes back to
            // false on success and on every caught failure.
            try
            {
                IsSql = true;
                IDbCommand cmd = null;
                CreateCommand(sql, null, out cmd);
                // The command joins the open transaction if there is one, so the change is
                // committed or rolled back with it.
                cmd.ExecuteNonQuery();
                IsSql = false;
            }
            catch (SqlException ex)
            {
                IsSql = false;
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                IsSql = false;
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                IsSql = false;
                throw ex;
            }
        }

        /// <summary>
        /// 执行带参数的存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunProc(string procName, IDbDataParameter[] prams)
        {
            // Same handling as the parameterless overload, with the caller's parameters attached
            // first; output values can be read from those parameter objects afterwards.
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行返回DataReader的存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="dataReader">返回的DataReader结果集</param>
        public void RunProc(string procName, out IDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, null, out cmd);
                // The reader stays open on the shared connection and reads only the first result
                // set. Providers that allow one open reader per connection need it closed before
                // the next command on this object.
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult);
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 执行带参数的返回DataReader的存储过程
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="dataReader">返回的DataReader结果集</param>
        public void RunProc(string procName, IDbDataParameter[] prams, out IDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                // With Oracle cursor outputs requested through ResultNum, the cursors are also
                // attached here, but SingleResult limits the reader to the first result.
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult);
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                // Only the generic path clears the out value here; the provider-specific paths
                // leave it unassigned when they throw.
                dataReader = null;
                throw ex;
            }
        }

        /// <summary>
        /// 执行存储过程，返回DataSed结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="seter">返回的DataSet结果集</param>
        public void RunProc(string procName, out DataSet seter)
        {
            // The DataSet is created before the try so the out parameter is assigned before any
            // failure.
            seter = new DataSet();
            try
            {
                // The adapter comes from the factory for the active type; Fill adds one table per
                // result set, named Table, Table1 and so on.
                IDbDataAdapter da = DBFactory.GetDBFactory().CreateDbDataAdapter();
                IDbCommand cmd = null;
                CreateCommand(procName, null, out cmd);
                da.SelectCommand = cmd;
                da.Fill(seter);
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行带参数的存储过程，返回一个DataSet结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="seter">返回的DataSet结果集</param>
        public void RunProc(string procName, IDbDataParameter[] prams, out DataSet seter)
        {
            // Same as the parameterless DataSet overload, with caller parameters and any Oracle
            // cursor outputs attached.
            seter = new DataSet();
            try
            {
                IDbDataAdapter da = DBFactory.GetDBFactory().CreateDbDataAdapter();
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                da.SelectCommand = cmd;
                da.Fill(seter);
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                seter = null;
                throw ex;
            }
        }

        /// <summary>
        /// 执行带参数的Sql
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunProc(string procName, SqlParameter[] prams)
        {
            // The SqlParameter array is passed to CreateCommand as IDbDataParameter[] by array
            // covariance. This overload has no provider-specific handling: every exception is
            // rethrown as it is.
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行带参数的存储过程返回SqlDataReader结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="dataReader">参数数组</param>
        public void RunProc(string procName, out SqlDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, null, out cmd);
                // The "as" cast yields null instead of throwing when the active provider's reader
                // is not a SqlDataReader.
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult) as SqlDataReader;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行存储过程，返回SqlDataReader结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="dataReader">返回的SqlDataReader结果集</param>
        public void RunProc(string procName, SqlParameter[] prams, out SqlDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                // As above, the result is null unless the connection is a SQL Server one.
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult) as SqlDataReader;
            }
            catch (Exception ex)
            {
                dataReader = null;
                throw ex;
            }
        }

        /// <summary>
        /// Runs text SQL and returns the open reader. The finally block resets IsSql after
        /// ExecuteReader returns, while the reader is still open for the caller, who must close it.
        /// </summary>
        public IDataReader RunSqlReturndR(string sql)
        {
            try
            {
                IsSql = true;
                IDbCommand cmd = null;
                CreateCommand(sql, null, out cmd);
                return cmd.ExecuteReader(CommandBehavior.SingleResult);
            }
            catch (SqlException ex)
            {
                IsSql = false;
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                IsSql = false;
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                IsSql = false;
                throw ex;
            }
            finally
            {
                IsSql = false;
            }
        }

        /// <summary>
        /// 执行静态Sql
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunProc(string procName, OleDbParameter[] prams)
        {
            // OLE DB counterpart of the SqlParameter overload; every exception is rethrown
            // unchanged.
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行静态Sql
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        public void RunProc(string procName, out OleDbDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, null, out cmd);
                // Null unless the active provider's reader is an OleDbDataReader.
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult) as OleDbDataReader;
            }
            catch (Exception ex)
            {
                dataReader = null;
                throw ex;
            }
        }

        /// <summary>
        /// 执行静态Sql
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="dataReader">返回的结果集</param>
        public void RunProc(string procName, OleDbParameter[] prams, out OleDbDataReader dataReader)
        {
            try
            {
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult) as OleDbDataReader;
            }
            catch (Exception ex)
            {
                dataReader = null;
                throw ex;
            }
        }

        /// <summary>
        /// 执行静态Sql，返回结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="seter">返回的结果集</param>
        public void RunProc(string procName, SqlParameter[] prams, out DataSet seter)
        {
            seter = new DataSet();
            try
            {
                // A SqlDataAdapter is created directly; the "as" cast gives a null SelectCommand
                // when the command is not a SqlCommand, and Fill then throws.
                SqlDataAdapter da = new SqlDataAdapter();
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                da.SelectCommand = cmd as SqlCommand;
                da.Fill(seter);
            }
            catch (Exception ex)
            {
                seter = null;
                throw ex;
            }
        }

        /// <summary>
        /// 执行静态Sql，返回结果集
        /// </summary>
        /// <param name="procName">存储过程名称</param>
        /// <param name="prams">参数数组</param>
        /// <param name="seter">返回的结果集</param>
        public void RunProc(string procName, OleDbParameter[] prams, out DataSet seter)
        {
            try
            {
                // The DataSet is created inside the try here, unlike the SqlParameter overload; on
                // failure the out value is set to null before rethrowing.
                seter = new DataSet();
                OleDbDataAdapter da = new OleDbDataAdapter();
                IDbCommand cmd = null;
                CreateCommand(procName, prams, out cmd);
                da.SelectCommand = cmd as OleDbCommand;
                da.Fill(seter);
            }
            catch (Exception ex)
            {
                seter = null;
                throw ex;
            }
        }

        /// <summary>
        /// 开始一个事务
        /// </summary>
        public void BeginTransaction()
        {
            // Open ensures the connection exists and is open before the transaction is started on
            // it; a second call replaces the stored transaction reference.
            Open();
            _Trans = _DBConn.BeginTransaction();

        }

        /// <summary>
        /// 开始一个具有指定事务隔离级别的事务
        /// </summary>
        public void BeginTransaction(IsolationLevel TransFlag)
        {
            Open();

            // Same as above with an explicit isolation level passed to the provider.
            _Trans = _DBConn.BeginTransaction(TransFlag);

        }

        /// <summary>
        /// 提交一个事务
        /// </summary>
        public void Commit()
        {
            // No-op when no transaction is open. Clearing the field makes later commands run
            // outside a transaction; the connection stays open.
            if (_Trans != null)
            {
                _Trans.Commit();
                _Trans = null;
            }
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback()
        {
            // Also closes the connection after rolling back; the next command reopens it through
            // CreateCommand. No-op when no transaction is open.
            if (_Trans != null)
            {
                _Trans.Rollback();
                _DBConn.Close();
                _Trans = null;
            }
        }

        /// <summary>
        /// 更新，插入，删除操作
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strTblName">Table名称</param>
        /// <param name="QueryString">选择数据的SQL语句</param>
        /// <param name="al">需要验证重复KEY的列的数组</param>
        public DataSet UpdateByDataSet(DataSet ds, string strTblName, string QueryString, ArrayList al)
        {
            // The returned DataSet holds the rows read from the target table plus the rows copied
            // in, after Update has written the new rows.
            DataSet dsReturn = new DataSet();
            try
            {
                IDbDataAdapter da = DBFactory.GetDBFactory().CreateDbDataAdapter();
                IDbCommand cmd = null;
                // The select on QueryString and strTblName gives both the target schema and the
                // row shape; the command builder derives its insert, update and delete commands
                // from it.
                string strSql = "select " + QueryString + "  from " + strTblName;
                CreateCommand(strSql, null, out cmd);
                da.SelectCommand = cmd;

                // Creating the builder is enough: it attaches to the adapter and supplies the
                // write commands when Update runs. The cast expects the factory adapter to be of
                // that provider's type; Sybase and OLE DB get no builder here.
                if (_Type == DBTypes.Oracle)
                {
                    OracleCommandBuilder scb = new OracleCommandBuilder((OracleDataAdapter)da);
                }
                else if (_Type == DBTypes.SQLServer)
                {
                    SqlCommandBuilder scb = new SqlCommandBuilder((SqlDataAdapter)da);
                }
                else if (_Type == DBTypes.MySql)
                {
                    MySqlCommandBuilder scb = new MySqlCommandBuilder((MySqlDataAdapter)da);

                }

                // Fills dsReturn.Tables[0] with the current table contents; these rows stay
                // Unchanged and Update does not write them.
                da.Fill(dsReturn);

                //在副本上处理，调用者的DataSet保持不变
                DataTable dtSource = ds.Tables[0].Copy();
                //-----------------删除多余数据列----------------
                for (int i = dtSource.Columns.Count - 1; i >= 0; i--)
                {
                    // al holds the column indexes to keep, compared with Contains, so the entries
                    // must be boxed ints. The loop runs backwards so RemoveAt does not shift
                    // columns not yet visited: with four columns and al = {0, 2}, columns 3 and 1
                    // are removed and the original 0 and 2 remain in order.
                    if (!al.Contains(i))
                    {
                        dtSource.Columns.RemoveAt(i);
                    }
                }

                //-------增加操作状态标志列（目标表查询含此列时）-----------------------
                if (dsReturn.Tables[0].Columns.Contains("F_BZ"))
                {
                    // Added as the last column and left empty, only when the target query returns
                    // an F_BZ column, so that the copied rows line up with it.
                    DataColumn dc = new DataColumn("F_BZ");
                    dc.DataType = System.Type.GetType("System.String");
                    dtSource.Columns.Add(dc);
                }

                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    DataRow dr = dsReturn.Tables[0].NewRow();
                    // Values are copied by position: the kept columns, in order, must match the
                    // target table's column order from QueryString. More values than target
                    // columns throws; fewer set only the leading columns.
                    dr.ItemArray = dtSource.Rows[i].ItemArray;
                    if (_Type == DBTypes.Oracle)
                    {
                        // For Oracle every empty value becomes DBNull; an existing DBNull also
                        // converts to "" and simply stays null.
                        for (int j = dr.ItemArray.Length - 1; j >= 0; j--)
                        {
                            if (Convert.ToString(dr[j]) == "")
                            {
                                dr[j] = System.DBNull.Value;
                            }
                        }
                    }
                    // Added rows have state Added, so the Update below inserts each of them.
                    dsReturn.Tables[0].Rows.Add(dr);
                }
                // Writes only the added rows through the builder's insert command; a duplicate key
                // raises the provider's exception, wrapped as in the other methods.
                da.Update(dsReturn);

                return dsReturn;
            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                dsReturn = null;
                throw ex;
            }
        }

        /// <summary>
        /// 更新，插入，删除操作
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strTblName">Table名称</param>
        /// <param name="QueryString">选择数据的SQL语句</param>
        public void DataSetToTable(DataSet ds, string strTblName, string QueryString)
        {

            // Insert-only counterpart of UpdateByDataSet that matches columns by name instead of
            // by position and returns nothing.
            DataSet dsReturn = new DataSet();
            try
            {
                IDbDataAdapter da = DBFactory.GetDBFactory().CreateDbDataAdapter();
                IDbCommand cmd = null;
                string strSql = "select " + QueryString + "  from " + strTblName;
                CreateCommand(strSql, null, out cmd);
                da.SelectCommand = cmd;

                if (_Type == DBTypes.Oracle)
                {
                    OracleCommandBuilder scb = new OracleCommandBuilder((OracleDataAdapter)da);
                }
                else if (_Type == DBTypes.SQLServer)
                {
                    SqlCommandBuilder scb = new SqlCommandBuilder((SqlDataAdapter)da);
                }
                else if (_Type == DBTypes.MySql)
                {
                    MySqlCommandBuilder scb = new MySqlCommandBuilder((MySqlDataAdapter)da);

                }

                da.Fill(dsReturn);

                string[] strFieldArray;
                // QueryString is split on commas and trimmed, so "ID, NAME" gives "ID" and "NAME".
                // Each entry must be a plain column name present in both the source and the target
                // table; aliases or expressions would not match.
                strFieldArray = Array.ConvertAll(QueryString.Split(','), f => f.Trim());
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr = dsReturn.Tables[0].NewRow();
                    for (int j = 0; j < strFieldArray.Length; j++)
                    {
                        // An empty string or DBNull in the source becomes DBNull for Oracle and an
                        // empty string for every other type.
                        if (Convert.ToString(ds.Tables[0].Rows[i][strFieldArray[j]]) == "")
                        {
                            if (_Type == DBTypes.Oracle)
                            {
                                dr[strFieldArray[j]] = System.DBNull.Value;
                            }
                            else
                            {
                                dr[strFieldArray[j]] = "";
                            }

                        }
                        else
                        {
                            // Non-empty values are copied as they are; column type conversion is
                            // left to the DataRow assignment.
                            dr[strFieldArray[j]] = ds.Tables[0].Rows[i][strFieldArray[j]];
                        }

                    }

                    dsReturn.Tables[0].Rows.Add(dr);
                }
                // Only the appended rows are inserted; the rows read by Fill stay Unchanged.
                da.Update(dsReturn);


            }
            catch (SqlException ex)
            {
                throw (new DBCustomException(ex));
            }
            catch (OracleException oex)
            {
                throw (new DBCustomException(oex));
            }
            catch (Exception ex)
            {
                dsReturn = null;
                throw ex;
            }
        }
        /// <summary>
        /// 删除已经存在临时表，新建临时表，支持SQLSERVER和ORACLE
        /// 如无索引，可以参数传入 " "即可
        /// 如无需要唯一性索引，参数表达为 null 即可。
        /// </summary>
        /// <param name="psname">表名</param>
        /// <param name="pssql">创建表的SQL语句</param>
        /// <param name="psunique">是否有一定是唯一性约束</param>
        /// <param name="psindex">临时表索引</param>
        public void CreaTempTable(string psname, string pssql, string psunique, string psindex)
        {
            // pssql supplies the column list, and psunique and psindex are inserted into the index
            // statement as written, so a table "#t" with pssql "(id int)" produces " create table
            // #t (id int)".
            string tbname = psname;
            string tbsql = pssql;
            string isunion = psunique;
            string isindex = psindex;
            string sql;
            IsSql = true;
            // Dropping first lets the same name be recreated without a "table exists" error;
            // DropTempTable checks for the table before dropping it.
            DropTempTable(tbname);   //先删除临时表，若已经存在

            // Both branches build the same statement apart from spacing.
            if (DBtype.ToUpper() != "ORACLE")
            {
                sql = " create table " + tbname + " " + tbsql;
            }
            else
            {
                sql = " create  table " + tbname + " " + tbsql;
            }
            // RunSql switches to text mode for this statement and resets IsSql afterwards.
            RunSql(sql);

            //建立临时表索引
            if (isindex.Trim().Length > 0)
            {
                // The index takes the table's name. With psunique "unique" and psindex "id" the
                // statement is " create unique index #t on #t ( id ) "; a null psunique
                // concatenates as empty, giving a plain index.
                sql = " create " + isunion + " index " + tbname + " on " + tbname + " ( " + isindex + " ) ";
                RunSql(sql);
            }

        }

        /// <summary>
        /// 删除已经存在表存在，支持SQLSERVER和ORACLE
        /// </summary>
        /// <param name="psname"></param>
        public void DropTempTable(string psname)
        {

            // Builds a check-then-drop statement so that a missing table is not an error on either
            // database.
            string tbname = psname;
            IsSql = true;
            string sql;


            // Non-Oracle branch uses T-SQL object_id. Substring(0, 1) throws for an empty name.
            if (DBtype.ToUpper() != "ORACLE")
            {
                if (tbname.Substring(0, 1) == "#")
                {
                    // A name starting with "#" is looked up in tempdb. Single quotes are doubled
                    // inside the literal; the drop statement uses the name as given.
                    sql = " If object_id('tempdb.." + tbname.Replace("'", "''") + "') is  not null drop table " + tbname;
                }
                else
                {
                    sql = " If object_id('" + tbname.Replace("'", "''") + "') is  not null drop table " + tbname;
                }

                RunSql(sql);
            }
            else
            {
                // Oracle branch: looks the upper-cased name up among the current user's tables and
                // drops it only if a row is found.
                sql = "select OBJECT_NAME from USER_OBJECTS where OBJECT_TYPE='TABLE' and OBJECT_NAME='" + tbname.ToUpper().Replace("'", "''") + "'";
                // RunSqlReturndR resets IsSql when it returns; RunSql then sets it again for the
                // drop.
                IDataReader danni = RunSqlReturndR(sql);

                if (danni.Read())
                {
                    sql = " drop  table " + tbname.ToUpper();
                    RunSql(sql);
                }
                // Closes the reader before returning; the drop runs while it is still open.
                danni.Close();
            }
        }

        /// <summary>
        /// 判断字段值是否为数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNumeric(string value)
        {

            // Accepts an optional sign followed by digits with an optional dot and more digits, or
            // a dot and digits: "12", "-3.5", "7." and ".5" match, while "", ".", "1e5" and " 1"
            // do not. A null value throws from Regex.IsMatch.
            return Regex.IsMatch(value, @"^[+-]?(\d+[.]?\d*|[.]\d+)$");

        }

        /// <summary>
        /// 人工在SQL中，对Sybase 和 Oracle 数据库的比对函数进行转换
        /// </summary>
        /// <returns></returns>
        public string GetSql(string SQL)
        {
            //先做转换
            string tmpSQL = SQL;
            // Splitting on single quotes puts text outside literals at even indexes and literal
            // contents at odd ones. "a||'x||y'" splits into "a||", "x||y" and "", so only the
            // first part is rewritten.
            string[] SQLArr = tmpSQL.Split('\'');

            string sTmp = "";
            for (int i = 0; i < SQLArr.Length; i++)
            {
                // Odd segments are wrapped back in quotes unchanged. For 'it''s' the pieces "",
                // "it", "", "s", "" rejoin as 'it''s', because the empty even segment between the
                // doubled quotes contains no text to rewrite.
                if (i % 2 != 0)
                {
                    SQLArr[i] = "'" + SQLArr[i] + "'";
                }
                else
                {
                    sTmp = SQLArr[i];
                    sTmp.IndexOf("||");
                    sTmp.IndexOf("ISNULL");
                    // Oracle text gets ISNULL replaced by NVL; every other type gets "||" replaced
                    // by "+". CreateCommand calls this only for non-Oracle types, so the NVL
                    // branch runs only when callers call GetSql directly.
                    if (DBtype.ToUpper() == "ORACLE")
                    {
                        sTmp = sTmp.Replace("ISNULL", "NVL");
                    }
                    else
                    {
                        sTmp = sTmp.Replace("||", "+");
                    }
                    SQLArr[i] = sTmp;
                }
            }

            // Concatenating the segments restores the statement with only the outside-literal
            // parts changed.
            sTmp = "";
            for (int i = 0; i < SQLArr.Length; i++)
            {
                sTmp = sTmp + SQLArr[i];
            }
            return sTmp;
        }

        /// <summary>
        /// 将DataReader转化为DataTable
        /// </summary>
        public DataTable ConvertDataReaderToDataTable(IDataReader dataReader)
        {
            // Copies every row of the reader's current result set into a new table and closes the
            // reader.
            DataTable objDataTable = new DataTable();
            System.Data.DataTable objDataTableSchema = dataReader.GetSchemaTable();
            try
            {
                int intFieldCount = dataReader.FieldCount;
                for (int intCounter = 0; intCounter <= intFieldCount - 1; intCounter++)
                {
                    // Columns take the reader's names and field types; two columns with the same
                    // name make Add throw.
                    objDataTable.Columns.Add(dataReader.GetName(intCounter), dataReader.GetFieldType(intCounter));
                }
                // BeginLoadData suspends notifications and constraint checks during the load;
                // EndLoadData below turns them back on.
                objDataTable.BeginLoadData();
                object[] objValues = new object[intFieldCount];
                while (dataReader.Read())
                {
                    // One buffer is reused for every row; LoadDataRow copies the values into the
                    // row, and with no primary key each call appends a new row marked Unchanged.
                    dataReader.GetValues(objValues);
                    objDataTable.LoadDataRow(objValues, true);
                }
                // The reader is closed only on success; when reading fails the caller's reader is
                // left open.
                dataReader.Close();
                objValues = null;
                objDataTable.EndLoadData();
                return objDataTable;
            }
            catch (Exception ex)
            {
                // Rethrown with the original exception kept as the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 数据库人工兼容语句
        /// </summary>
        /// <param name="vsQXBZ">修改后的权限语句</param>
        /// <returns></returns>
        public string GetQXBZtoSQL(string vsQXBZ)
        {
            // Returns the text unchanged for every database type.
            string vsTemp = vsQXBZ;

            return vsTemp;
        }

        /// <summary>
        /// 数据库人工兼容语句
        /// </summary>
        /// <param name="vsQXBZ">修改后的权限语句</param>
        /// <returns></returns>
        public string GetQXBZtoSQL(string vsQXBZ, string Type)
        {
            // The Type argument is not used; the text is returned unchanged.
            string vsTemp = vsQXBZ;

            return vsTemp;
        }
        #endregion
    }
}
