/*
 * Holds local program settings in two forms. LocalConfig exposes read-only strings taken from a
 * row the caller passes in. LocalSet reads the first row of the LocalSet settings file itself and
 * falls back to fixed defaults. Most of LocalSet's flag values are lowercased, so they read as
 * "true" rather than "True". The mail password is stored encrypted and is decrypted with
 * Company.LocalAES.
 */
using System;
using System.Windows.Forms;
using System.Data;
using ICSharpCode.SharpZipLib.Zip;
using DCS.Common;

namespace Comm.Tables
{
    public class LocalConfig
    {
        private string _ISAUTORUN;
        private string _ISREFRESH;
        private string _ISAUTOSELECT;
        private string _CHECKUPDATEHOUR;
        private string _HISTORYDATAKEEP;
        private string _LOOKANDFEEL;
        /// <summary>
        /// With a null row every property stays null; otherwise all six columns must exist, because
        /// reading a missing column throws.
        /// </summary>
        public LocalConfig(DataRow drConfig)
        {
            if (drConfig != null)
            {
                _ISAUTORUN = drConfig["ISAUTORUN"].ToString();
                _ISREFRESH = drConfig["ISREFRESH"].ToString();
                _ISAUTOSELECT = drConfig["ISAUTOSELECT"].ToString();
                _CHECKUPDATEHOUR = drConfig["CHECKUPDATEHOUR"].ToString();
                _HISTORYDATAKEEP = drConfig["HISTORYDATAKEEP"].ToString();
                _LOOKANDFEEL = drConfig["LOOKANDFEEL"].ToString();
            }
        }

        public string ISAUTORUN
        {
            get { return _ISAUTORUN; }
        }

        public string ISREFRESH
        {
            get { return _ISREFRESH; }
        }

        public string ISAUTOSELECT
        {
            get { return _ISAUTOSELECT; }
        }

        public string CHECKUPDATEHOUR
        {
            get { return _CHECKUPDATEHOUR; }
        }

        public string HISTORYDATAKEEP
        {
            get { return _HISTORYDATAKEEP; }
        }

        public string LOOKANDFEEL
        {
            get { return _LOOKANDFEEL; }
        }
    }


    public class LocalSet
    {
        public string _ISREFRESH = "true";
        public string _REFRESHTIME = "";
        public string _LOOKANDFEEL = "Blue";
        public string _ISAUTORUN = "true";
        public string _HISTORYDATAKEEP = "";
        public string _ISAUTOCOLLECT = "true";


        public string _ISWARNING = "true";
        public string _ISWARNINGMAIL = "false";
        public string _RMAIL = "";
        public string _SMAIL = "";
        public string _SMAILUSER = "";
        public string _SMAILPASSWORD = "";
        public string _WARNINGTIME = "360";

        /// <summary>
        /// The first six columns are required, and a missing one throws out of the constructor; the
        /// later columns are optional and fall back to defaults. When the file is missing or has no
        /// rows, the else branch sets the defaults, and the refresh time and history-keep values
        /// stay empty.
        /// </summary>
        public LocalSet()
        {
            DataSet ds = XMLController.XmlToDataTableByFile(LocalPath.GetPath("Setting", "", "LocalSet"));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                _ISREFRESH = dr["ISREFRESH"].ToString().ToLower();
                _REFRESHTIME = dr["REFRESHTIME"].ToString().ToLower();
                _LOOKANDFEEL = dr["LOOKANDFEEL"].ToString();
                _ISAUTORUN = dr["ISAUTORUN"].ToString().ToLower();
                _HISTORYDATAKEEP = dr["HISTORYDATAKEEP"].ToString().ToLower();
                _ISAUTOCOLLECT = dr["ISAUTOCOLLECT"].ToString().ToLower();
                try
                {
                    _ISWARNING = dr["ISWARNING"].ToString().ToLower();
                }
                catch { _ISWARNING = "true"; }
                try
                {
                    // A missing column turns mail warnings on, just as a missing file does.
                    _ISWARNINGMAIL = dr["ISWARNINGMAIL"].ToString().ToLower();
                }
                catch { _ISWARNINGMAIL = "true"; }
                try
                {
                    _RMAIL = dr["RMAIL"].ToString();
                }
                catch { }
                try
                {
                    _SMAIL = dr["SMAIL"].ToString();
                }
                catch { }
                try
                {
                    _SMAILUSER = dr["SMAILUSER"].ToString();
                }
                catch { }
                try
                {
                    // A missing column or a failed decryption leaves the password empty.
                    _SMAILPASSWORD = Company.LocalAES.AESDecrypt(dr["SMAILPASSWORD"].ToString());
                }
                catch { }
                try
                {
                    // A missing WARNINGTIME gives 720, the same value used when the file has no
                    // rows.
                    _WARNINGTIME = dr["WARNINGTIME"].ToString().ToLower();
                }
                catch
                {
                    _WARNINGTIME = "720";
                }
            }
            else
            {
                _ISREFRESH = "true";
                _LOOKANDFEEL = "Blue";
                _ISAUTORUN = "true";
                _ISAUTOCOLLECT = "true";
                _ISWARNING = "true";
                _ISWARNINGMAIL = "true";
                _WARNINGTIME = "720";
            }
        }
    }
}
