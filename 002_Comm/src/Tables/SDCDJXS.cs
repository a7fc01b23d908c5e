/*
 * Loads one data source connection record from a DataRow into string properties. All eight columns
 * are required and trimmed. A non-empty DLMM value is passed through Company.LocalAES.AESDecrypt,
 * so the property returns the decrypted form. SDCDJXS_DBType maps the stored type code to a
 * database kind name.
 */
using System;
using System.Data;

namespace Comm.Tables
{
	/// <summary>
	/// 单位数据接口源
	/// </summary>
	public  class SDCDJXS
	{
		private string _ID;
		private string _MC;
		private string _DBFWM;
		private string _DBLX;
		private string _PORT;
		private string _DBMC;
		private string _YHM;
		private string DLMM;

		public SDCDJXS(System.Data.DataRow parObjectTalbe)
		{
			if(parObjectTalbe!=null)
			{
				this._ID=parObjectTalbe["SDCDJXS_ID"].ToString().Trim();
				this._MC=parObjectTalbe["SDCDJXS_MC"].ToString().Trim();
				this._DBFWM=parObjectTalbe["SDCDJXS_DBFWM"].ToString().Trim();
				this._DBLX=parObjectTalbe["SDCDJXS_DBLX"].ToString().Trim();
				this._PORT=parObjectTalbe["SDCDJXS_PORT"].ToString().Trim();
				this._DBMC=parObjectTalbe["SDCDJXS_DBMC"].ToString().Trim();
				this._YHM=parObjectTalbe["SDCDJXS_YHM"].ToString().Trim();
				this.DLMM=parObjectTalbe["SDCDJXS_DLMM"].ToString().Trim();
                // An empty value is not sent to decryption and stays empty.
                if (!string.IsNullOrEmpty(DLMM)) DLMM = Company.LocalAES.AESDecrypt(DLMM);
				
			}
		}

		public string SDCDJXS_ID
		{
			get { return _ID;}
			set { _ID=value;}
		}

		public string SDCDJXS_MC
		{
			get { return _MC;}
			set { _MC=value;}
		}

		public string SDCDJXS_DBFWM
		{
			get { return _DBFWM;}
			set { _DBFWM=value;}
		}

		public string SDCDJXS_DBLX
		{
			get { return _DBLX;}
			set { _DBLX=value;}
		}

        public string SDCDJXS_DBType
        {
            // Exact match on the trimmed code: 1 gives ORACLE, 2 ODBC, 3 SYBASE and 4 MYSQL.
            // Anything else, including empty or null, gives MSSQL.
            get
            {
                string t;
                if (_DBLX == "1")
                {
                    t = "ORACLE";
                }
                else if (_DBLX == "2")
                {
                    t = "ODBC";
                }
                else if (_DBLX == "3")
                {
                    t = "SYBASE";
                }
                else if (_DBLX == "4")
                {
                    t = "MYSQL";
                }
                else
                {
                    t = "MSSQL";
                }
                return t;
            }
        }
		public string SDCDJXS_PORT
		{
			get { return _PORT;}
			set { _PORT=value;}
		}

		public string SDCDJXS_DBMC
		{
			get { return _DBMC;}
			set { _DBMC=value;}
		}

		public string SDCDJXS_YHM
		{
			get { return _YHM;}
			set { _YHM=value;}
		}

		/// <summary>
		/// The setter stores the value as given. Only the constructor runs decryption.
		/// </summary>
		public string SDCDJXS_DLMM
		{
			get { return DLMM;}
			set { DLMM=value;}
		}
	}
}
