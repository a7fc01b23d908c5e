/*
 * Turns one database kind, chosen when the object is built, into the matching provider-specific
 * parameter type values, so callers can ask for "VarChar" or "Double" without knowing which
 * provider is in use. Each property switches on the stored kind and returns the matching enum
 * member as an int. That int only has meaning against the enum of the matching provider: SqlDbType
 * for SQL Server and Sybase, OracleType, OleDbType or MySqlDbType. Any kind without a case yields
 * -1.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using MySql.Data.MySqlClient;

namespace PeldeZo.NETDB
{
    [Serializable()]
    public class CommonDBTypes
    {
        /// <summary>
        /// This is only assigned in the constructor, so each instance answers for a single provider
        /// throughout its life.
        /// </summary>
        private DBTypes _dbType;

        public CommonDBTypes(DBTypes dbType)
        {
            _dbType = dbType;
        }

        //SQL Server, Sybase, Oracle, OleDB, MySql
        public int Image
        {
            get
            {
                // The result is the enum's underlying value, so a caller must cast it back to the
                // same provider's enum before use. Comparing results across providers means
                // nothing, because equal ints name different types in different enums.
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    // Sybase has no cases of its own and falls through to the SQL Server values,
                    // so both get SqlDbType members.
                    case DBTypes.Sybase:
                        return (int)SqlDbType.Image;

                    case DBTypes.Oracle:
                        return (int)OracleType.Blob;

                    case DBTypes.MySql:
                        return (int)MySqlDbType.Int16;

                    case DBTypes.OleDB:
                        return (int)OleDbType.Binary;

                    // -1 is the sentinel for an unhandled DBTypes value, and callers should check
                    // for it before casting to a provider enum.
                    default:
                        return -1;
                }
            }
        }
        public int Int
        {
            get
            {
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        return (int)SqlDbType.Int;

                    case DBTypes.Oracle:
                        // Oracle is given its general Number type for integers rather than a
                        // fixed-width integer type.
                        return (int)OracleType.Number;

                    case DBTypes.OleDB:
                        return (int)OleDbType.Integer;

                    case DBTypes.MySql:
                        return (int)MySqlDbType.Bit;

                    default:
                        return -1;
                }
            }
        }
        public int Char
        {
            get
            {
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        return (int)SqlDbType.Char;

                    case DBTypes.Oracle:
                        return (int)OracleType.Char;

                    case DBTypes.OleDB:
                        return (int)OleDbType.Char;

                    case DBTypes.MySql:
                        // MySql returns VarChar for both Char and VarChar, so the two types cannot be
                        // told apart by code on that engine.
                        return (int)MySqlDbType.VarChar;

                    default:
                        return -1;
                }
            }
        }
        public int VarChar
        {
            get
            {
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        return (int)SqlDbType.VarChar;

                    case DBTypes.Oracle:
                        return (int)OracleType.VarChar;

                    case DBTypes.OleDB:
                        return (int)OleDbType.VarChar;

                    case DBTypes.MySql:
                        return (int)MySqlDbType.VarChar;

                    default:
                        return -1;
                }
            }
        }
        public int Float
        {
            get
            {
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        return (int)SqlDbType.Decimal;

                    case DBTypes.Oracle:
                        // Oracle keeps Float and Double as separate types, unlike MySql, where
                        // both properties give the same value.
                        return (int)OracleType.Float;

                    case DBTypes.OleDB:
                        return (int)OleDbType.Decimal;

                    case DBTypes.MySql:
                        // On MySql, Float and Double both yield Double.
                        return (int)MySqlDbType.Double;

                    default:
                        return -1;
                }
            }
        }
        public int Double
        {
            get
            {
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        // SQL Server's float is its double-precision type, which is why Double
                        // maps to SqlDbType.Float here.
                        return (int)SqlDbType.Float;

                    case DBTypes.Oracle:
                        return (int)OracleType.Double;

                    case DBTypes.OleDB:
                        return (int)OleDbType.Double;

                    case DBTypes.MySql:
                        return (int)MySqlDbType.Double;

                    default:
                        return -1;
                }
            }
        }
    }
}
