/*
 * Wraps database errors in one serializable exception that keeps the message plus either a SQL
 * Server error number or an Oracle error code.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;

namespace PeldeZo.NETDB
{
    [Serializable()]
    public class DBCustomException : Exception
    {
        /// <summary>
        /// -1 means "not supplied". Only the SqlException constructor sets Number and only the
        /// OracleException constructor sets Code, so the other one stays -1.
        /// </summary>
        private int number = -1;
        private int code = -1;
        private string msg = "";

        public int Number
        {
            get { return number; }
            set { number = value; }
        }
        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        /// <summary>
        /// The message comes from the stored field because the provider constructors pass no text
        /// to the base class.
        /// </summary>
        public override string Message
        {
            get { return msg; }
        }

        public DBCustomException(string s)
            : base(s)
        {
            msg = s;
        }

        public DBCustomException(SqlException ex)
        {
            number = ex.Number;
            msg = ex.Message;
        }

        public DBCustomException(OracleException ex)
        {
            code = ex.Code;
            msg = ex.Message;
        }

    }
}
