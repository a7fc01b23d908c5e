/*
 * Assembles one collection plan from local XML setting files, keyed by a company GUID, a
 * delegation ID and a data source ID. The constructor loads the delegation record and the data
 * source record, then reads the plan rows that match both IDs. The first plan row supplies the
 * schedule settings. Each row whose source scheme is known and whose item row exists adds one
 * SDCDCJDX item. The schedule getters replace empty strings with defaults, but fields that were
 * never loaded stay null and are returned as null. SDCDDWWTGS is the delegation record, and only
 * its ID and name are filled from the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace Comm.Tables
{
	/// <summary>
	/// 采集需求方案类
	/// </summary>
	public class SDCDQSFA
	{
		/// <summary>
		/// Null when the delegation ID is empty.
		/// </summary>
		private SDCDDWWTGS _wtgs; //委托关系
		/// <summary>
		/// Null when the data source ID is empty.
		/// </summary>
		private SDCDJXS _jxs; //数据接口
		/// <summary>
		/// Stays null unless the constructor finds plan rows. It holds only items whose scheme is
		/// known and whose item row was found.
		/// </summary>
		private IList<SDCDCJDX> _cjdxlist; //常集单体列表
		public string CompanyLocalGuid;
		public string _wtgsID;
		public string _jxsID;
		/// <summary>
		/// When empty, SDCDQSFN_KSSJ returns today's date as yyyy-MM-dd. When null, because no plan
		/// row was loaded, it returns null.
		/// </summary>
		private string _KSSJ;// 开始时间
		/// <summary>
		/// An empty value reads back as 00:00.
		/// </summary>
		private string _CJSJ;//采集时间
		private string _JXDM;//JXDM
		private string _JXMC;//JXMC
		/// <summary>
		/// Empty ISUSE, ISDAY, ISWEEK and ISMONTH values read back as FALSE.
		/// </summary>
		private string ISUSE;//是否启用
		private string _ISDAY;//是否日启用
		private string _ISWEEK;//是否周启用
		private string _ISMONTH;//是否月启用
		/// <summary>
		/// Empty point and range values read back as 1.
		/// </summary>
		private string _WPOINT;//周定位
		private string _MPOINT;//月定位
		private string _DRANGES;//日范围
		private string _DRANGEE;//日范围
		private string _WRANGES;//周范围
		private string _WRANGEE;//周范围
		private string _MRANGES;//月范围
		private string _MRANGEE;//月范围
		/// <summary>
		/// An empty value reads back as yyyyMMdd. The property has no setter, so only the first
		/// plan row can set it.
		/// </summary>
		private string _DATESTYLE;//日期风格
        //默认值为 false
        public bool _ISIMWork = false;
        //Sql
		private string _SQL;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="companyLocalGuid">单位本地GUID</param>
        /// <param name="strWTGS">委托ID</param>
        /// <param name="strJXS">数据接口ID</param>
		public SDCDQSFA(string companyLocalGuid,string strWTGS,string strJXS)
		{
			// The IDs are stored before any lookup, so they are kept even when the lookups are
			// skipped.
			CompanyLocalGuid = companyLocalGuid;
			_wtgsID = strWTGS;
			_jxsID = strJXS;
			// An empty delegation ID skips this lookup and leaves _wtgs null. The empty ID is
			// still used as a filter for the plan rows below.
			if(strWTGS != "")//委托--单位
			{
                string settingPath = LocalPath.GetSettingPath(companyLocalGuid, "SDCDDWWTGS");
				DataRow WTrow =XMLController.getDatafromXML(settingPath,"SDCDDWWTGS_WTID",_wtgsID );   
				_wtgs = new SDCDDWWTGS(WTrow);
			}
			if(strJXS != "")//数据接口
			{
                // Data source records come from a shared Setting path, not the per-company one.
                string settingPath = LocalPath.GetPath("Setting", "", "SDCDJXS");
				DataRow JXSrow = XMLController.getDatafromXML(settingPath,"SDCDJXS_ID",_jxsID);
				_jxs = new SDCDJXS(JXSrow);
                //////常集数据表----------
                Dictionary<string, string> DataFA = XMLController.GetDict(LocalPath.GetSettingPath(companyLocalGuid, "SDCDSJCJFA"), "SDCDSJCJFA_BH", "SDCDSJCJFA_MC");
                // DataFA, built just above, maps each scheme code to its name. Plan rows whose
                // scheme code is not a key are skipped.
                string QSFNFilePath = LocalPath.GetSettingPath(companyLocalGuid, "SDCDQSFN");
                // Rows must match both the data source ID and the delegation ID.
                DataSet QSFNDataSetList = XMLController.XmlToDataTableByFile(QSFNFilePath, "SDCDQSFN_JXID", _jxsID, "SDCDQSFN_WTID", _wtgsID);
                // If there is no table or no row, _cjdxlist stays null rather than empty, so
                // callers of CJDXLIST must handle null.
                if (QSFNDataSetList != null && QSFNDataSetList.Tables.Count > 0 && QSFNDataSetList.Tables[0].Rows.Count > 0)
                {
                    _cjdxlist = new List<SDCDCJDX>(); // 清空数据！
                    for (int i = 0; i < QSFNDataSetList.Tables[0].Rows.Count; i++)
                    {
                        // Schedule fields come only from the first row, even when that row is
                        // later skipped by the scheme check.
                        if (i == 0)
                        {
                            _JXDM = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_JXDM"].ToString();
                            _JXMC = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_JXMC"].ToString();
                            _KSSJ = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_KSSJ"].ToString();
                            _CJSJ = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_CJSJ"].ToString();
                            ISUSE = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_ISUSE"].ToString();
                            _ISDAY = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_ISDAY"].ToString();
                            _ISWEEK = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_ISWEEK"].ToString();
                            _ISMONTH = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_ISMONTH"].ToString();
                            _WPOINT = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_WPOINT"].ToString();
                            _MPOINT = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_MPOINT"].ToString();
                            _DRANGES = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_DRANGES"].ToString();
                            _DRANGEE = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_DRANGEE"].ToString();
                            _WRANGES = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_WRANGES"].ToString();
                            _WRANGEE = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_WRANGEE"].ToString();
                            _MRANGES = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_MRANGES"].ToString();
                            _MRANGEE = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_MRANGEE"].ToString();
                            _DATESTYLE = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_DATESTYLE"].ToString();
                        }


                        string strFA = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_LYFAID"].ToString();
						if(!DataFA.ContainsKey(strFA))
							continue;

						//数据来源方法分类，默认 0001
						string LYFAFL;
						// A missing SDCDQSFN_LYFAFL column makes the indexer throw, and 0001 is
						// used instead.
						try {LYFAFL = QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_LYFAFL"].ToString();} catch ( System.Exception){ LYFAFL = "0001";}


						string strDX =QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_DXID"].ToString();
						string strSQL =QSFNDataSetList.Tables[0].Rows[i]["SDCDQSFN_SQL"].ToString();
						string schemaPathCj = LocalPath.GetSettingPath(companyLocalGuid, "SDCDCJDX");
						// Looks up the item by scheme code and DXID together in the per-company
						// item file. If there is no match, DXrow is null and this plan row adds
						// nothing.
						DataRow DXrow =XMLController.getDatafromXML(schemaPathCj,"SDCDFADXGL_FA",strFA,"SDCDCJDX_BH",strDX );   
				      
						if(DXrow!=null)
						{
							SDCDCJDX cjxs =new SDCDCJDX(DXrow);
							// The plan row's SQL replaces the QCLNR value read from the item row.
							cjxs.SDCDCJDX_QCLNR = strSQL;
							cjxs.SDCDFADXGL_FA = strFA;
							// strFA passed the ContainsKey check above, so this lookup finds a
							// name.
							cjxs.SDCDFADXGL_FAMC = DataFA[strFA];

							cjxs.LYFAFL = LYFAFL; //加方法类型
							_cjdxlist.Add(cjxs);
						}
                    }
                }
			}
		}
        /// <summary>
        /// 常集单体列表
        /// </summary>
        public IList<SDCDCJDX> CJDXLIST { get { return _cjdxlist; } }

        /// <summary>
        /// 返回一个采集数据对象（闪打库）
        /// </summary>
        public SDCDJXS LocalDataSource { get { return _jxs; } }

        /// <summary>
        /// 返回采集点的对象
        /// </summary>
        public SDCDDWWTGS WTGS { get { return _wtgs; } }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string SDCDQSFN_KSSJ { get { return _KSSJ == "" ? DateTime.Today.ToString("yyyy-MM-dd") : _KSSJ; } set { _KSSJ = value;} }

        /// <summary>
        /// 采集时间
        /// </summary>
        public string SDCDQSFN_CJSJ { get { return _CJSJ == "" ? "00:00" : _CJSJ; } set { _CJSJ = value;} }

        /// <summary>
        /// JXDM
        /// </summary>
        public string SDCDQSFN_JXDM { get { return _JXDM; } set { _JXDM = value;} }

        /// <summary>
        /// JXMC
        /// </summary>
        public string SDCDQSFN_JXMC { get { return _JXMC; } set { _JXMC = value;} }

        /// <summary>
        /// SQL
        /// </summary>
        public string SDCDQSFN_SQL { get { return _SQL ; } set { _SQL = value;} }

        /// <summary>
        /// 是否启用
        /// </summary>
        public string SDCDQSFN_ISUSE  { get { return ISUSE == "" ? "FALSE" : ISUSE; } set {ISUSE = value;} }

        /// <summary>
        /// 是否日启用
        /// </summary>
        public string SDCDQSFN_ISDAY { get { return _ISDAY == "" ? "FALSE" : _ISDAY; } set { _ISDAY = value; } }

        /// <summary>
        /// 是否周启用
        /// </summary>
        public string SDCDQSFN_ISWEEK { get { return _ISWEEK == "" ? "FALSE" : _ISWEEK; } set { _ISWEEK = value;} }

        /// <summary>
        /// 是否月启用
        /// </summary>
        public string SDCDQSFN_ISMONTH { get { return _ISMONTH == "" ? "FALSE" : _ISMONTH; } set { _ISMONTH = value; } }

        /// <summary>
        /// 周定位
        /// </summary>
        public string SDCDQSFN_WPOINT { get { return _WPOINT == "" ? "1" : _WPOINT; } set { _WPOINT = value;} }

        /// <summary>
        /// 月定位
        /// </summary>
        public string SDCDQSFN_MPOINT { get { return _MPOINT == "" ? "1" : _MPOINT; } set { _MPOINT = value; } }

        /// <summary>
        /// 日范围
        /// </summary>
        public string SDCDQSFN_DRANGES { get { return _DRANGES == "" ? "1" : _DRANGES; } set { _DRANGES = value; } }

        /// <summary>
        /// 日范围
        /// </summary>
        public string SDCDQSFN_DRANGEE { get { return _DRANGEE == "" ? "1" : _DRANGEE; } set { _DRANGEE = value;} }

        /// <summary>
        /// 周范围
        /// </summary>
        public string SDCDQSFN_WRANGES { get { return _WRANGES == "" ? "1" : _WRANGES; } set { _WRANGES = value; } }

        /// <summary>
        /// 周范围
        /// </summary>
        public string SDCDQSFN_WRANGEE { get { return _WRANGEE == "" ? "1" : _WRANGEE; } set { _WRANGEE = value; } }

        /// <summary>
        /// 月范围
        /// </summary>
        public string SDCDQSFN_MRANGES { get { return _MRANGES == "" ? "1" : _MRANGES; } set { _MRANGES = value;} }

        /// <summary>
        /// 月范围
        /// </summary>
        public string SDCDQSFN_MRANGEE { get { return _MRANGEE == "" ? "1" : _MRANGEE; } set { _MRANGEE = value; } }

        /// <summary>
        /// 日期风格
        /// </summary>
        public string SDCDQSFN_DATESTYLE { get { return _DATESTYLE == "" ? "yyyyMMdd" : _DATESTYLE; } }
	}

	/// <summary>
	/// 单体委托对象
	/// </summary>
	public  class SDCDDWWTGS
	{
		private string _ID;
		private string _MC;
		private string _IsUse;
		/// <summary>
		/// YH and DLMM are not read from the row, so they stay null until set through their
		/// properties.
		/// </summary>
		private string _YH;
		private string DLMM;
		private string _URL;

		/// <summary>
		/// Only WTID and MC are read, and both columns must exist. A null row leaves every field
		/// null.
		/// </summary>
		public SDCDDWWTGS(System.Data.DataRow parObjectTalbe)
		{
			if(parObjectTalbe!=null)
			{
				this._ID=parObjectTalbe["SDCDDWWTGS_WTID"].ToString().Trim();
				this._MC=parObjectTalbe["SDCDDWWTGS_MC"].ToString().Trim();
			}
		}

		public string SDCDDWWTGS_WTID
		{
			get { return _ID;}
			set { _ID=value;}
		}

		public string SDCDDWWTGS_MC
		{
			get { return _MC;}
			set { _MC=value;}
		}

		public string SDCDDWWTGS_YH
		{
			get { return _YH;}
			set { _YH=value;}
		}

		public string SDCDDWWTGS_DLMM
		{
			get { return DLMM;}
			set { DLMM=value;}
		}
	}
}
