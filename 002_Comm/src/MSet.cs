/*
 * Keeps the local settings file Setting\LocalSet.xml in step with the columns the program expects
 * and writes changes into its single row. createLocalSet makes the folder and, for a new file, a
 * one-row Config table with defaults. For an existing file it adds missing columns and rewrites
 * the file only when it added one. saveLocalSet calls createLocalSet first, reloads the file and
 * copies each dictionary entry into row 0. ModifyConfig adds missing columns to a caller's DataSet
 * in memory and does not save it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Comm;
using System.IO;
using DCS.Common;

namespace Comm
{
    public static class MSet
    {
        public static void createLocalSet()
        {
            // With an empty company id GetPath skips the company folder, giving
            // RootPath\Setting\LocalSet.xml, inside the SettingPath folder checked next.
            string spath = LocalPath.GetPath("Setting", "", "LocalSet");
            if (!Directory.Exists(LocalPath.SettingPath))
            {
                Directory.CreateDirectory(LocalPath.SettingPath);
            }
            if (!File.Exists(spath))
            {
                // Columns are added without a type, so every value is a string; flags are stored
                // as the text "true" and numbers as digit strings.
                DataTable dt = new System.Data.DataTable("Config");
                dt.Columns.Add("ISREFRESH");
                dt.Columns.Add("REFRESHTIME");
                dt.Columns.Add("LOOKANDFEEL");
                dt.Columns.Add("ISAUTORUN");
                dt.Columns.Add("HISTORYDATAKEEP");
                dt.Columns.Add("ISAUTOCOLLECT");
                dt.Columns.Add("ISWARNING");
                dt.Columns.Add("ISWARNINGMAIL");
                dt.Columns.Add("RMAIL");
                dt.Columns.Add("WARNINGTIME");
                dt.Columns.Add("SMAIL");
                dt.Columns.Add("SMAILUSER");
                dt.Columns.Add("SMAILPASSWORD");
                // The file holds one row, and saveLocalSet writes only into row 0.
                DataRow dr = dt.NewRow();
                dr["ISREFRESH"] = "true";
                dr["REFRESHTIME"] = "24";
                dr["LOOKANDFEEL"] = "Blue";
                dr["ISAUTORUN"] = "true";
                dr["HISTORYDATAKEEP"] = "30";
                dr["ISAUTOCOLLECT"] = "true";
                //添加邮箱设置
                dr["ISWARNING"] = "true";
                dr["ISWARNINGMAIL"] = "true";
                dr["RMAIL"] = "";
                dr["WARNINGTIME"] = "360";
                dr["SMAIL"] = "";
                dr["SMAILUSER"] = "";
                dr["SMAILPASSWORD"] = "";
                dt.Rows.Add(dr);

                XMLController.DataTable2XML(spath, dt);
            }
            else
            {
                // A null result, no table or no row skips the upgrade and leaves the file as it
                // is.
                DataSet ds = XMLController.XmlToDataTableByFile(spath);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    bool blIsModify = false;
                    // Each check adds a column only when absent, so older files gain it with an
                    // empty value in the existing row, and repeated calls change nothing.
                    if (!ds.Tables[0].Columns.Contains("ISREFRESH"))
                    {
                        ds.Tables[0].Columns.Add("ISREFRESH");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("REFRESHTIME"))
                    {
                        ds.Tables[0].Columns.Add("REFRESHTIME");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("LOOKANDFEEL"))
                    {
                        ds.Tables[0].Columns.Add("LOOKANDFEEL");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("ISAUTORUN"))
                    {
                        ds.Tables[0].Columns.Add("ISAUTORUN");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("HISTORYDATAKEEP"))
                    {
                        ds.Tables[0].Columns.Add("HISTORYDATAKEEP");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("ISAUTOCOLLECT"))
                    {
                        ds.Tables[0].Columns.Add("ISAUTOCOLLECT");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("ISWARNING"))
                    {
                        ds.Tables[0].Columns.Add("ISWARNING");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("ISWARNINGMAIL"))
                    {
                        ds.Tables[0].Columns.Add("ISWARNINGMAIL");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("RMAIL"))
                    {
                        ds.Tables[0].Columns.Add("RMAIL");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("WARNINGTIME"))
                    {
                        ds.Tables[0].Columns.Add("WARNINGTIME");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("SMAIL"))
                    {
                        ds.Tables[0].Columns.Add("SMAIL");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("SMAILUSER"))
                    {
                        ds.Tables[0].Columns.Add("SMAILUSER");
                        blIsModify = true;
                    }
                    if (!ds.Tables[0].Columns.Contains("SMAILPASSWORD"))
                    {
                        ds.Tables[0].Columns.Add("SMAILPASSWORD");
                        blIsModify = true;
                    }
                    //如果需要更新则直接保存
                    if (blIsModify)
                    {
                        // Saving only on change leaves a file that already has every column
                        // untouched on repeated calls.
                        XMLController.DataTable2XML(spath, ds.Tables[0]);
                    }
                }
            }
        }
        /// <summary>
        /// 兼容老的本地信息，新增字段及默认信息配置
        /// </summary>
        /// <param name="dsXML"></param>
        public static DataSet ModifyConfig(DataSet dsXML)
        {
            //兼容处理
            if (dsXML != null && dsXML.Tables.Count > 0 && dsXML.Tables[0].Rows.Count > 0)
            {
                // Columns are only added, never filled, and the same DataSet object is returned; a
                // null DataSet or one without a row comes back unchanged.
                if (!dsXML.Tables[0].Columns.Contains("DWBH"))
                {
                    dsXML.Tables[0].Columns.Add("DWBH");
                }
                if (!dsXML.Tables[0].Columns.Contains("PZID"))
                {
                    dsXML.Tables[0].Columns.Add("PZID");
                }
                if (!dsXML.Tables[0].Columns.Contains("PZMC"))
                {
                    dsXML.Tables[0].Columns.Add("PZMC");
                }
                if (!dsXML.Tables[0].Columns.Contains("GUID"))
                {
                    dsXML.Tables[0].Columns.Add("GUID");
                }
                if (!dsXML.Tables[0].Columns.Contains("BDNM"))
                {
                    dsXML.Tables[0].Columns.Add("BDNM");
                }
                if (!dsXML.Tables[0].Columns.Contains("URL"))
                {
                    dsXML.Tables[0].Columns.Add("URL");
                }
                if (!dsXML.Tables[0].Columns.Contains("DBID"))
                {
                    dsXML.Tables[0].Columns.Add("DBID");
                }
                if (!dsXML.Tables[0].Columns.Contains("DBIDNAME"))
                {
                    dsXML.Tables[0].Columns.Add("DBIDNAME");
                }
                if (!dsXML.Tables[0].Columns.Contains("DLMM"))
                {
                    dsXML.Tables[0].Columns.Add("DLMM");
                }
                if (!dsXML.Tables[0].Columns.Contains("ISUSE"))
                {
                    dsXML.Tables[0].Columns.Add("ISUSE");
                }
                if (!dsXML.Tables[0].Columns.Contains("COLLECTSTYLE"))
                {
                    dsXML.Tables[0].Columns.Add("COLLECTSTYLE");
                }
                if (!dsXML.Tables[0].Columns.Contains("WTGSMC"))
                {
                    dsXML.Tables[0].Columns.Add("WTGSMC");
                }
            }
            // Nothing is written to disk here; the caller saves the returned DataSet if the new
            // columns should persist.
            return dsXML;
        }

        /// <summary>
        /// 保存本地配置信息
        /// </summary>
        /// <param name="parConfig"></param>
        public static void saveLocalSet(Dictionary<string, string> parConfig)
        {
            // Calling createLocalSet first makes sure the file and every expected column exist
            // before keys are assigned.
            createLocalSet();
            string spath = LocalPath.GetPath("Setting", "", "LocalSet");
            DataTable dt;
            DataSet ds = XMLController.XmlToDataTableByFile(spath);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                dt = ds.Tables[0];
                foreach (string key in parConfig.Keys)
                {
                    // Each key must name an existing column; an unknown key makes the indexer
                    // throw before the save below, so no change from this call reaches the file.
                    dt.Rows[0][key] = parConfig[key];
                }
                XMLController.DataTable2XML(spath, dt);
            }
            else
            {  //提示未配置设置，请使用新建功能配
                // Reached when the reload gives no DataSet, no table or no row.
                throw new Exception("配置信息出错，请重新使用账户名密码配置新增一遍委托单位！");
            }
        }
    }
}
