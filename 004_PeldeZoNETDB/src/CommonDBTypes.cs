using System;

namespace PeldeZo.NETDB
{
    /// <summary>
    /// Maps a few common column types to the provider-specific type code for one engine, chosen
    /// once at construction.
    /// </summary>
    [Serializable()]
    public class CommonDBTypes
    {
        private DBTypes _dbType;

        /// <summary>
        /// The engine is fixed for the instance's lifetime; there is no setter to switch it later.
        /// </summary>
        public CommonDBTypes(DBTypes dbType)
        {
            _dbType = dbType;
        }

        //SQL Server, Sybase, Oracle, OleDB, MySql
        public int Image
        {
            get
            {
                // Every property returns -1 for an engine not listed, so callers should check for
                // -1 before passing the code to a provider.
                switch (_dbType)
                {
                    case DBTypes.SQLServer:
                    case DBTypes.Sybase:
                        // SQL Server and Sybase always share one code per property, so changing
                        // one changes both.
                        return 7;

                    case DBTypes.Oracle:
                    case DBTypes.MySql:
                        // Oracle and MySql share the image code here, but no other property keeps
                        // that pairing.
                        return 2;

                    case DBTypes.OleDB:
                        return 128;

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
                        return 8;

                    case DBTypes.Oracle:
                        return 13;

                    case DBTypes.OleDB:
                        return 3;

                    case DBTypes.MySql:
                        return 16;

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
                        return 3;

                    case DBTypes.Oracle:
                        return 3;

                    case DBTypes.OleDB:
                        return 129;

                    case DBTypes.MySql:
                        // MySql returns 253 for both Char and VarChar, so the two types cannot be
                        // told apart by code on that engine.
                        return 253;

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
                        return 22;

                    case DBTypes.Oracle:
                        return 22;

                    case DBTypes.OleDB:
                        return 200;

                    case DBTypes.MySql:
                        return 253;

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
                        return 5;

                    case DBTypes.Oracle:
                        return 29;

                    case DBTypes.OleDB:
                        return 14;

                    case DBTypes.MySql:
                        // On MySql, Float and Double both yield 5, and on OleDB, Double also
                        // yields 5; the codes only mean something together with the engine.
                        return 5;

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
                        return 6;

                    case DBTypes.Oracle:
                        return 30;

                    case DBTypes.OleDB:
                        return 5;

                    case DBTypes.MySql:
                        return 5;

                    default:
                        return -1;
                }
            }
        }
    }
}
