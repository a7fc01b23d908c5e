/*
 * Maps a DBTypes value to the matching ADO.NET provider classes for connections, parameters and
 * adapters. SetDBType stores the type in a static field shared by the whole process. GetDBFactory
 * copies it into a new factory, so a later SetDBType does not change factories already made.
 * Sybase and OleDB both use the OLE DB classes, and SQLServer, or any value not listed, falls to
 * SqlClient. Every switch here follows that same mapping, so adding a type means updating all four
 * switches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.OracleClient;
using MySql.Data.MySqlClient;

namespace PeldeZo.NETDB
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DBTypes
    {
        SQLServer,
        Sybase,
        Oracle,
        OleDB,
        MySql
    }

    /// <summary>
    /// 按数据库类型创建对应的ADO.NET对象（连接、命令、参数、适配器）
    /// </summary>
    public class DBFactory
    {
        /// <summary>
        /// This value is shared by all threads and has no lock. The default is SQLServer until
        /// SetDBType is called.
        /// </summary>
        private static DBTypes _curType = DBTypes.SQLServer;
        private readonly DBTypes _type;

        /// <summary>
        /// The constructor is private, so factories come only from GetDBFactory with the type
        /// current at that moment.
        /// </summary>
        private DBFactory(DBTypes type)
        {
            _type = type;
        }

        /// <summary>
        /// 设置之后GetDBFactory所用的数据库类型
        /// </summary>
        public static void SetDBType(DBTypes type)
        {
            _curType = type;
        }

        /// <summary>
        /// 取得当前数据库类型的工厂
        /// </summary>
        public static DBFactory GetDBFactory()
        {
            return new DBFactory(_curType);
        }

        public IDbConnection CreateDBConnection(string connString)
        {
            switch (_type)
            {
                case DBTypes.Oracle: return new OracleConnection(connString);
                case DBTypes.Sybase:
                case DBTypes.OleDB: return new OleDbConnection(connString);
                case DBTypes.MySql: return new MySqlConnection(connString);
                default: return new SqlConnection(connString);
            }
        }

        public IDbCommand CreateDBCommand(string commandText, IDbConnection conn)
        {
            // The connection creates the command, so it has the connection's provider type. No
            // transaction is set on it.
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = commandText;
            return cmd;
        }

        public IDbDataParameter CreateDBDataParameter(string name, object value)
        {
            IDbDataParameter param = CreateParameter();
            param.ParameterName = name;
            // A null value is turned into DBNull.Value so it is sent as SQL NULL.
            param.Value = value ?? DBNull.Value;
            return param;
        }

        /// <param name="dbType">数据库自身的类型编码（见CommonDBTypes）</param>
        public IDbDataParameter CreateDBDataParameter(string name, int dbType)
        {
            // The int is cast straight to the provider's own type enum, so one number means
            // different types for different providers. Callers pass values such as
            // (int)MySqlDbType.VarChar for MySql.
            switch (_type)
            {
                case DBTypes.Oracle: return new OracleParameter(name, (OracleType)dbType);
                case DBTypes.Sybase:
                case DBTypes.OleDB: return new OleDbParameter(name, (OleDbType)dbType);
                case DBTypes.MySql: return new MySqlParameter(name, (MySqlDbType)dbType);
                default: return new SqlParameter(name, (SqlDbType)dbType);
            }
        }

        public IDbDataParameter CreateDBDataParameter(string name, int dbType, int size)
        {
            IDbDataParameter param = CreateDBDataParameter(name, dbType);
            // The size is set after the typed parameter is built, for example the length of a
            // VarChar.
            param.Size = size;
            return param;
        }

        /// <summary>
        /// The adapter is returned without a command. Callers set SelectCommand themselves.
        /// </summary>
        public IDbDataAdapter CreateDbDataAdapter()
        {
            switch (_type)
            {
                case DBTypes.Oracle: return new OracleDataAdapter();
                case DBTypes.Sybase:
                case DBTypes.OleDB: return new OleDbDataAdapter();
                case DBTypes.MySql: return new MySqlDataAdapter();
                default: return new SqlDataAdapter();
            }
        }

        /// <summary>
        /// This builds an untyped parameter. The provider infers its type from the value set
        /// afterwards.
        /// </summary>
        private IDbDataParameter CreateParameter()
        {
            switch (_type)
            {
                case DBTypes.Oracle: return new OracleParameter();
                case DBTypes.Sybase:
                case DBTypes.OleDB: return new OleDbParameter();
                case DBTypes.MySql: return new MySqlParameter();
                default: return new SqlParameter();
            }
        }
    }
}
