/*
 * Loads one company's settings from the local XML configuration by its local GUID, and holds the
 * proxy that talks to that company's remote service. The constructor reads the Config row for that
 * GUID, writes default values back for columns the file lacks, and decrypts the stored login
 * password. Collection schemes are rebuilt from the SDCDQSFN file. DataDistinct merges duplicate
 * WTID/JXID pairs and drops pairs unknown to the local lookup files, and each remaining pair
 * becomes an SDCDQSFA. Every remote call first goes through login, which caches a token in _token
 * and asks for a new one only when the cached token is empty or rejected.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

using System.Data;
using System.IO;
using System.Threading;
using DCS.Common;
using Comm.DataDeal;


namespace Comm.Tables
{
    public class Company
    {
        public string PZID;
        public string PZMC;
        public string DWBH;
        public string CompanyGuid;
        public string CompanyLocalGuid;
        public string DLMM;
        public string CompanyURL;
        public string DBID;
        public string ISUSE;

        public string CollectStyle;//采集样式 ，0内网采集单个 ，1定时采集 ，2 连网采集

        public string WTGSMC;

        private static string _localAESKey = "LOCAL-AES-KEY-PLACEHOLDER";
        /// <summary>
        /// Shared by all instances and also used by LocalSet to decrypt stored passwords; here it
        /// decrypts the DLMM column in the constructor.
        /// </summary>
        public static AES LocalAES = new AES(_localAESKey);

        public string MohDay ="";//每月采集日
        public string Days = "";//每天采集时间（小时）
        public string MonStart = "";//开始月
        public string MonEnd = "";//截至月

        /// <summary>
        /// Stays null when the constructor gets an empty GUID; otherwise it starts as an empty
        /// list, and each getCollectScheme call with a local GUID replaces it with a new list.
        /// </summary>
        public IList<SDCDQSFA> CollectScheme = null;

        /// <summary>
        /// Remote service proxy; its Url comes from the Config row's URL column, and its Timeout is
        /// set again before every online check and login.
        /// </summary>
        public DSCSClientDataDeal DataDealProxy = new DSCSClientDataDeal();
 
        /// <summary>
        /// Token from the last successful Login; empty until then and reset to empty whenever login
        /// fails.
        /// </summary>
        private string _token = "";
        /// <summary>
        /// With an empty GUID nothing is loaded and every field keeps its default. Otherwise the
        /// collect schedule is read first, then the BDNM row looked up for localGuid; if no row is
        /// found the company fields stay null, but CollectScheme still becomes an empty list.
        /// </summary>
        public Company(string localGuid)
        {
            this.DataDealProxy.Timeout = 1500000;

            if (!string.IsNullOrEmpty(localGuid))
            {
                string strFile = LocalPath.GetPath("Setting", "", "Config");
                //获取单位的发布采集时间信息
                GetSDCDDWXXInfo(localGuid);

                DataRow drBDNM = XMLController.getDatafromXML(strFile, "BDNM", localGuid);
                if (drBDNM != null)
                {
                    this.DWBH = drBDNM["DWBH"].ToString();
                    this.PZID = drBDNM["PZID"].ToString();
                    this.PZMC = drBDNM["PZMC"].ToString();
                    this.CompanyGuid = drBDNM["GUID"].ToString();
                    this.CompanyURL = drBDNM["URL"].ToString();
                    // DealUrl turns the stored URL into the proxy address; the timeout is then
                    // raised above the value set at the start of the constructor.
                    this.DataDealProxy.Url = PubFunc.DealUrl(this.CompanyURL);
                    this.DataDealProxy.Timeout = 15000000;
                    this.DBID = drBDNM["DBID"].ToString();

                    #region 本地GUID
                    // Reading a column the file lacks throws, so each block below falls back to a
                    // default and adds that column to the Config file, and later loads read the
                    // stored value. Here the default is a freshly generated GUID.
                    try
                    { this.CompanyLocalGuid = drBDNM["BDNM"].ToString(); }
                    catch
                    {
                        this.CompanyLocalGuid = Guid.NewGuid().ToString();
                        XMLController.addColByFile(strFile, "BDNM", this.CompanyLocalGuid);
                    }
                    #endregion

                    #region 是否使用
                    try
                    { this.ISUSE = drBDNM["ISUSE"].ToString(); }
                    catch
                    {
                        this.ISUSE = "yes";
                        XMLController.addColByFile(strFile, "ISUSE", this.ISUSE);
                    }
                    #endregion

                    #region 采集样式
                    try
                    { this.CollectStyle = drBDNM["COLLECTSTYLE"].ToString(); }
                    catch
                    {
                        this.CollectStyle = "0";
                        XMLController.addColByFile(strFile, "COLLECTSTYLE", this.CollectStyle);
                    }
                    #endregion

                    #region 委托管理机构名称
                    // This default is taken from DataDealProxy.GetConfig("WTGS") rather than from
                    // a constant like the other fallbacks.
                    try
                    { this.WTGSMC = drBDNM["WTGSMC"].ToString(); }
                    catch
                    {
                        this.WTGSMC = this.DataDealProxy.GetConfig("WTGS");
                        XMLController.addColByFile(strFile, "WTGSMC", this.WTGSMC);
                    }
                    #endregion

                    #region 登陆密码

                    // DLMM is stored encrypted with LocalAES; if the column is missing or cannot
                    // be decrypted the password becomes empty and, unlike the blocks above,
                    // nothing is written back.
                    try
                    {
                        this.DLMM = LocalAES.AESDecrypt(drBDNM["DLMM"].ToString());
                    }
                    catch
                    {
                        this.DLMM = "";
                    }

                    #endregion
                }

                CollectScheme = new List<SDCDQSFA>();

            }
        }


        /// <summary>
        /// 获取发布单位表数据
        /// </summary>
        /// <param name="localID">本地guid</param>
        public void GetSDCDDWXXInfo(string localID)
        {
            // Only the first row of this company's SDCDDWXX file is used. Days, MonStart and
            // MonEnd are copied only when all three columns exist, so a file with just two of them
            // leaves all three unchanged; MohDay is checked on its own.
            string strFile = LocalPath.GetPath("Setting", localID, "SDCDDWXX");
            DataSet localDWXXDataSet = XMLController.XmlToDataTableByFile(strFile);
            if (localDWXXDataSet != null && localDWXXDataSet.Tables[0].Rows.Count > 0)
            {
                DataTable localDWXXDataSetTable = localDWXXDataSet.Tables[0];
                if (
 localDWXXDataSetTable.Columns.Contains("SDCDDWXX_DAYS") && localDWXXDataSetTable.Columns.Contains("SDCDDWXX_MONTHSTART")
                && localDWXXDataSetTable.Columns.Contains("SDCDDWXX_MONTHEND"))
                {
                    this.Days = localDWXXDataSetTable.Rows[0]["SDCDDWXX_DAYS"].ToString();
                    this.MonStart = localDWXXDataSetTable.Rows[0]["SDCDDWXX_MONTHSTART"].ToString();
                    this.MonEnd = localDWXXDataSetTable.Rows[0]["SDCDDWXX_MONTHEND"].ToString();
                }
                if (localDWXXDataSetTable.Columns.Contains("SDCDDWXX_MONTHDAY"))
                    this.MohDay = localDWXXDataSetTable.Rows[0]["SDCDDWXX_MONTHDAY"].ToString();
            
            }
        }

        /// <summary>
        /// 处理采集方案中，JXDM与JXMC不对应的问题
        /// </summary>
        public bool DealBeforeVersionData()
        {
            #region get 信息
            // Name-to-code and code-to-name maps are built from SDCDJXSMX. Their empty keys are
            // removed, so a row with a blank name or code never matches a map entry.
            Dictionary<string, string> localJXMapMC_JXDM = XMLController.GetDict(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDJXSMX"), "SDCDJXSMX_MC", "SDCDJXSMX_BH");
            if (localJXMapMC_JXDM.ContainsKey("")) localJXMapMC_JXDM.Remove("");
            Dictionary<string, string> localJXMapDM_JXMC = XMLController.GetDict(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDJXSMX"), "SDCDJXSMX_BH", "SDCDJXSMX_MC");
            if (localJXMapDM_JXMC.ContainsKey("")) localJXMapDM_JXMC.Remove("");
            // Lookup tables for refreshing the WTMC and JXSMC display names; the SDCDJXS path uses
            // an empty GUID, so every company reads the same file.
            Dictionary<string, string> localWtJXS = XMLController.GetDict(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDDWWTGS"), "SDCDDWWTGS_WTID", "SDCDDWWTGS_MC");
            Dictionary<string, string> localJXS = XMLController.GetDict(LocalPath.GetPath("Setting", "", "SDCDJXS"), "SDCDJXS_ID", "SDCDJXS_MC");
            #endregion
            DataSet SDCDQSFNds = XMLController.XmlToDataTableByFile(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDQSFN"));

            // Set when any row changes, so the file is rewritten only when there is something to
            // save.
            bool flag = false;
            if (SDCDQSFNds != null && SDCDQSFNds.Tables.Count > 0 && SDCDQSFNds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in SDCDQSFNds.Tables[0].Rows)
                {
                    #region JXDM JXMC 处理
                    // The three repairs below run in order, and each updates localJXDM or
                    // localJXMC so the next repair sees the repaired value. Example: with the map
                    // A↔01, a row with code "" and name "A" gets code 01 from the first repair;
                    // the second then finds 01 and keeps the name, which is already A.
                    string localJXDM = dr["SDCDQSFN_JXDM"].ToString().Trim();
                    string localJXMC = dr["SDCDQSFN_JXMC"].ToString().Trim();
                    //当JXDM为空 并且 本地信息中包含JXMC
                    if (string.IsNullOrEmpty(localJXDM.Trim())
                        && localJXMapMC_JXDM.ContainsKey(localJXMC)
                        && !string.IsNullOrEmpty(localJXMapMC_JXDM[localJXMC].Trim()))
                    {
                        dr["SDCDQSFN_JXDM"] = localJXMapMC_JXDM[localJXMC];
                        localJXDM = localJXMapMC_JXDM[localJXMC];
                        flag = true;
                    }
                    //当JXDM不为空，并且 本地包含JXDM 并且本名称与 本DM对应名称不一致，则以本地为准
                    if (!string.IsNullOrEmpty(localJXDM) && localJXMapDM_JXMC.ContainsKey(localJXDM))
                    {
                        if (localJXMC != localJXMapDM_JXMC[localJXDM])
                        {
                            dr["SDCDQSFN_JXMC"] = localJXMapDM_JXMC[localJXDM];
                            localJXMC = localJXMapDM_JXMC[localJXDM];
                            flag = true;
                        }
                    }
                    //当JXDM不在本地获取的所有对应中
                    //     且JXMC在本地能找到对应，则以本地为准得到DM
                    if (!string.IsNullOrEmpty(localJXDM) && !localJXMapDM_JXMC.ContainsKey(localJXDM))
                    {
                        if (localJXMapMC_JXDM.ContainsKey(localJXMC) && localJXMapMC_JXDM[localJXMC] != "")
                        {
                            dr["SDCDQSFN_JXDM"] = localJXMapMC_JXDM[localJXMC];
                            localJXDM = localJXMapMC_JXDM[localJXMC];
                            flag = true;
                        }
                    }

                    // Display names are refreshed from the lookup tables whenever the stored ID is
                    // known and its stored name differs.
                    if (localWtJXS.ContainsKey(dr["SDCDQSFN_WTID"].ToString()))
                        if (localWtJXS[dr["SDCDQSFN_WTID"].ToString()] != dr["SDCDQSFN_WTMC"].ToString())
                        {
                            dr["SDCDQSFN_WTMC"] = localWtJXS[dr["SDCDQSFN_WTID"].ToString()];
                            flag = true;
                        }
                    if (localJXS.ContainsKey(dr["SDCDQSFN_JXID"].ToString()))
                        if (localJXS[dr["SDCDQSFN_JXID"].ToString()] != dr["SDCDQSFN_JXSMC"].ToString())
                        {
                            dr["SDCDQSFN_JXSMC"] = localJXS[dr["SDCDQSFN_JXID"].ToString()];
                            flag = true;
                        }

                    #endregion
                }

                // Returns true only after writing the repaired table back; false means the file
                // was missing, empty or already consistent.
                if (flag)
                {
                    XMLController.DataTable2XML(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDQSFN"), SDCDQSFNds.Tables[0]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取采集方案
        /// </summary>
        /// <param name="controlIsUse"> true 时只取出 ISUSE为true的数据,否则不控制 </param>
        public void getCollectScheme(bool controlIsUse)
        {
            // Without a local GUID the current list is left untouched. Otherwise the list is
            // rebuilt from scratch, with one SDCDQSFA for each distinct WTID/JXID pair that passes
            // DataDistinct's check against the local lookup files.
            if (CompanyLocalGuid != null && CompanyLocalGuid.Length > 0)
            {
                CollectScheme = new List<SDCDQSFA>();
                DataSet SDCDQSFNds = XMLController.XmlToDataTableByFile(LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDQSFN"));
                if (SDCDQSFNds != null && SDCDQSFNds.Tables.Count > 0 && SDCDQSFNds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtCollect = DataDistinct(SDCDQSFNds.Tables[0], true);
                    for (int i = 0; i < dtCollect.Rows.Count; i++)
                    {
                        DataRow dr = dtCollect.Rows[i];
                        SDCDQSFA sDCDQSFA = new SDCDQSFA(this.CompanyLocalGuid, dr["SDCDQSFN_WTID"].ToString(),
                            dr["SDCDQSFN_JXID"].ToString());
                        // Schemes with no collect time (CJSJ) are dropped in every case. ISUSE is
                        // compared case-insensitively with "true", so when controlIsUse is set,
                        // any other value, including empty, counts as not in use.
                        if (sDCDQSFA != null && sDCDQSFA.SDCDQSFN_CJSJ != null && sDCDQSFA.SDCDQSFN_CJSJ.Length > 0)
                        {
                            if (controlIsUse && !sDCDQSFA.SDCDQSFN_ISUSE.ToLower().Equals("true"))
                            { continue; }
                            CollectScheme.Add(sDCDQSFA);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取采集方案
        /// </summary>
        /// <param name="wtidlist">委托Id列表</param>
        /// <param name="jxidlist"> 机构ID列表 </param>
        public void getCollectScheme(List<string> wtidlist, List<string> jxidlist)
        {
            #region 控制条件 委托机构，机构

            // Loads every scheme regardless of ISUSE, then keeps only those whose WTID is in
            // wtidlist and whose data source ID is in jxidlist; both conditions must hold, so an
            // empty list leaves no schemes.
            getCollectScheme(false);

            IList<SDCDQSFA> tempCollect = new List<SDCDQSFA>();
            foreach (SDCDQSFA s in CollectScheme)
            {
                if (!wtidlist.Contains(s.WTGS.SDCDDWWTGS_WTID))
                { continue; }
                if (!jxidlist.Contains(s.LocalDataSource.SDCDJXS_ID))
                { continue; }
                tempCollect.Add(s);
            }
            // The old list is emptied before the field points at the filtered one, so a caller
            // still holding the old list sees it empty.
            CollectScheme.Clear();
            CollectScheme = tempCollect;

            #endregion
        }


        /// <summary>
        /// 发布方案数据去重
        /// </summary>
        /// <param name="dtSource"></param>
        /// <param name="isCheckInvalid"></param>
        /// <returns></returns>
        public DataTable DataDistinct(DataTable dtSource, bool isCheckInvalid)
        {
            // Rows are keyed by WTID and JXID joined with " -- ", and only the first row for each
            // key is copied. Example: rows (W1,J1), (W1,J1), (W1,J2) give two rows. With
            // isCheckInvalid, a row is skipped when its WTID is absent from SDCDDWWTGS or its JXID
            // is absent from SDCDJXS.
            Dictionary<string, string> localWtJXS = XMLController.GetDict(LocalPath.GetPath("Setting",this.CompanyLocalGuid, "SDCDDWWTGS"), "SDCDDWWTGS_WTID", "SDCDDWWTGS_MC");
            Dictionary<string, string> localJXS = XMLController.GetDict(LocalPath.GetPath("Setting", "", "SDCDJXS"), "SDCDJXS_ID", "SDCDJXS_MC");//作为监测采集服务器，所有的发布机构都与分布机构在一起 ""给的固定值，代表当前机构+""
            Dictionary<string, string> addedKeys = new Dictionary<string, string>();
            // Clone copies only the schema, so the result starts with the same columns and no
            // rows; values are then copied by column index.
            DataTable dtResult = dtSource.Clone();
            foreach (DataRow dr in dtSource.Rows)
            {
                if (isCheckInvalid)
                {
                    if (!localWtJXS.ContainsKey(dr["SDCDQSFN_WTID"].ToString()))
                    {
                        continue;
                    }
                    if (!localJXS.ContainsKey(dr["SDCDQSFN_JXID"].ToString()))
                    {
                        continue;
                    }
                }
                string str = dr["SDCDQSFN_WTID"].ToString() + " -- " + dr["SDCDQSFN_JXID"].ToString();
                if (!addedKeys.ContainsKey(str))
                {
                    addedKeys.Add(str, "");
                    DataRow drAdd = dtResult.NewRow();
                    for (int i = 0; i < dtResult.Columns.Count; i++)
                    {
                        drAdd[i] = dr[i];
                    }
                    // Copied rows take their WTMC and JXSMC names from the lookup tables when the
                    // IDs are known; dtSource itself is not changed.
                    if (localWtJXS.ContainsKey(dr["SDCDQSFN_WTID"].ToString())) drAdd["SDCDQSFN_WTMC"] = localWtJXS[dr["SDCDQSFN_WTID"].ToString()];
                    if (localJXS.ContainsKey(dr["SDCDQSFN_JXID"].ToString())) drAdd["SDCDQSFN_JXSMC"] = localJXS[dr["SDCDQSFN_JXID"].ToString()];
                    dtResult.Rows.Add(drAdd);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// 判断本地配置文件中是否包含某基础数据源列表
        /// </summary>
        /// <param name="datasourecode"></param>
        /// <returns></returns>
        public bool UseDataSource(string datasourecode)
        {
            bool flag = false;
            // Returns true as soon as any SDCDQSFN row has exactly this JXID; the comparison is
            // case-sensitive and untrimmed, and a missing or empty file gives false. Rows are
            // neither de-duplicated nor checked against lookup tables here.
            string strFile = LocalPath.GetPath("Setting", this.CompanyLocalGuid, "SDCDQSFN");
            DataSet SDCDQSFNds = XMLController.XmlToDataTableByFile(strFile);
            if (SDCDQSFNds != null && SDCDQSFNds.Tables.Count > 0 && SDCDQSFNds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in SDCDQSFNds.Tables[0].Rows)
                {

                    if (dr["SDCDQSFN_JXID"].ToString() == datasourecode)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 判断单位是否在线
        /// </summary>
        /// <param name="isUpdateLocalInfo">变量为true时，如果验证可用，则把本地基础数据信息更新</param>
        /// <returns></returns>
        public bool CheckIsOnLine(bool isUpdateLocalInfo)
        {
            // The server counts as online when GetServerVersion returns a non-empty string; any
            // exception is logged and gives false. Failures inside _updateCollectInfo are caught
            // there, so they never change the result.
            bool isOnLine = false;
            try
            {
                this.DataDealProxy.Timeout = 15000000;
                string r = this.DataDealProxy.GetServerVersion();//获取服务器版本号
                if (r.Length > 0)
                {
                    isOnLine = true;
                    if (isUpdateLocalInfo) _updateCollectInfo();
                }
            }
            catch (Exception ex)
            {
                TxtLogBuffer.BufferObj.Write("目前网络不通，或者单位" + WTGSMC + "的远端服务器 "
+ CompanyURL + " 无法正常连接。", ex.ToString());
            }
            return isOnLine;
        }

        public void login()
        {
            this.DataDealProxy.Timeout = 15000000;//连接超时时间15000秒
            try
            {
                // Because of short-circuit evaluation, the cached token is checked with the server
                // only when it is non-empty; a new Login is made when it is empty or rejected.
                // Errors are logged rather than thrown, so callers continue with an empty token.
                if (_token == "" || !DataDealProxy.CheckToken(_token))
                    _token = DataDealProxy.Login(this.PZID, this.DLMM);
            }
            catch (Exception ex)
            {
                _token = "";
                TxtLogBuffer.BufferObj.Write(ToString() + " 登录时出错：详细信息：", ex.ToString());
            }
        }

        /// <summary>
        /// 从服务器获取采集信息并更新本地配置文件
        /// </summary>
        private void _updateCollectInfo()
        {
            try
            {
                // Nothing is written unless the first returned table has rows. Each table is then
                // saved to the file named after its TableName under this company's folder; a
                // failed write is logged, and the remaining tables are still written.
                login();
                DataSet ds = this.DataDealProxy.GetCollectInfo(_token, this.PZID);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Both the Setting folder and the company subfolder are created if missing;
                    // the subfolder path is built by plain concatenation, so SettingPath must end
                    // with a separator.
                    if (!Directory.Exists(LocalPath.SettingPath))
                    {
                        TxtLogBuffer.BufferObj.Write(LocalPath.SettingPath, "创建文件夹");
                        Directory.CreateDirectory(LocalPath.SettingPath);
                    }
                    if (!Directory.Exists(LocalPath.SettingPath + this.CompanyLocalGuid))
                    {
                        Directory.CreateDirectory(LocalPath.SettingPath + this.CompanyLocalGuid);
                    }
                    for (int i = 0; i < ds.Tables.Count; ++i)
                    {
                        DataTable nTable = ds.Tables[i];
                        #region 获取配置文件路径
                        string localFile = LocalPath.GetPath("Setting", this.CompanyLocalGuid, nTable.TableName);
                        #endregion

                        #region 更新本地信息
                        try
                        {
                            XMLController.DataTable2XML(localFile, nTable);
                        }
                        catch (Exception ex)
                        {
                            TxtLogBuffer.BufferObj.Write("写入文件【" + localFile + "】出错，详细信息：", ex.ToString());
                        }
                        #endregion
                    }
                }

            }
            catch (Exception ex)
            {
                TxtLogBuffer.BufferObj.Write("从 " + this.CompanyURL + " 上更新本地数据时出错，详细信息："
                    , ex.ToString());
            }

        }

        /// <summary>
        /// 获取已配置的单位的列表
        /// </summary>
        /// <returns></returns>
        public static List<Company> getCompanyList(bool needgetscheme)
        {
            // A Config row is skipped when its ISUSE is not "yes" (case-insensitive) or its BDNM
            // is empty. With needgetscheme, each company also loads only schemes whose ISUSE is
            // true.
            List<Company> companies = new List<Company>();
            DataSet companyList = XMLController.XmlToDataTableByFile(LocalPath.GetPath("Setting", "", "Config"));
            if (companyList != null && companyList.Tables.Count > 0 && companyList.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < companyList.Tables[0].Rows.Count; i++)
                {
                    if (companyList.Tables[0].Rows[i]["ISUSE"].ToString().ToLower() != "yes")
                    { continue; }
                    string strBDNM = companyList.Tables[0].Rows[i]["BDNM"].ToString();
                    if (strBDNM != null && strBDNM.Length > 0)
                    {
                        Company c = new Company(strBDNM);
                        if (needgetscheme) c.getCollectScheme(true);
                        companies.Add(c);
                    }
                }
            }
            return companies;
        }

        public override string ToString()
        {
            // Used as the company label in login error logs.
            return this.WTGSMC + " - " + this.PZID + " (" + this.CompanyURL + ")";
        }

        public void UpdateClientVersion(string version)
        {
            // Each remote call below runs login first, so a token is cached before the request
            // when the login succeeds.
            login();
            this.DataDealProxy.UpdateClientVersion(_token, this.PZID, version);
        }

        public void UpdateDistributorCollectTime()
        {
            login();
            // Sends one update per loaded scheme, so getCollectScheme must have filled
            // CollectScheme beforehand; an empty list sends nothing.
            foreach (SDCDQSFA c in CollectScheme)
                this.DataDealProxy.UpdateDistributorCollectTime(_token,
                    this.PZID, c.SDCDQSFN_JXDM, c.SDCDQSFN_JXMC, c.SDCDQSFN_CJSJ);
        }

        public DataSet GetImmediateTaskInfo()
        {
            login();
            return this.DataDealProxy.GetImmediateTaskInfo(_token, this.PZID);
        }

        public void UpdateTaskStatus(string fabh, string status)
        {
            login();
            this.DataDealProxy.UpdateTaskStatus(_token, this.PZID, fabh, status);
        }
    }
}
