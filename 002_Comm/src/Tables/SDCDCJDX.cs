/*
 * Holds one collection item and its column details as string-only objects built from DataRow
 * records. SDCDCJDX copies trimmed column values from one row into its fields, and SDCDCJDXZD does
 * the same for a detail row. The detail list on SDCDCJDX starts empty and is filled only when
 * other code uses ObjectDetail. SDCDQSFA builds SDCDCJDX items and then assigns QCLNR, FA, FAMC
 * and LYFAFL after construction, so those values can differ from the source row. Two read-only
 * properties combine stored fields into a display string and a flow-and-value string.
 */
using System;
using System.Collections.Generic;

namespace Comm.Tables
{
	/// <summary>
	/// 周期计划(全部)单体类
	/// </summary>
    public class SDCDCJDX
    {
        #region 闪打库 常集单体数据字段
        /// <summary>
        /// With a null row the constructor sets none of these, so they stay null. FLAG1, FLAG2 and
        /// GXQCL are never filled by the constructor and stay null until set through their
        /// properties.
        /// </summary>
        private string _SDCDFADXGL_FA;
        private string _SDCDCJDX_CANMISS;
        private string _XH;
        private string _BH;
        private string _MC;
        private string _LYBM;
        private string _BFBM;
        private string _MBDX;
        private string _FLAG1;
        private string _FLAG2;
        private string _BZ;
        private string _LYTJ;

        private string _QCL;//清册列
        private string _SDCDCJDX_GXQCL;//改下清册列
        private string _SDCDCJDX_QCLNR;//清册列内容
        private string _SDCDDWDXSP_TJ;//单位串条件
        private string _SDCDDWDXSP_SP;//单位串视频
        private string _SDCDCJDX_TYPE;//采集单体类型
        private string _SDCDCJDX_SQL;//sql
        private string _SDCDCJDX_FJTJ;//附加条件
        /// <summary>
        /// Not read from the row. SDCDQSFA assigns it after construction and uses 0001 when its
        /// plan row lacks the source column.
        /// </summary>
        public string LYFAFL;//来源方法分类
        /// <summary>
        /// Filled only by the constructor from SDCDCJDX_WEEK. WEEKObject exposes it read-only, so
        /// it cannot be changed after construction.
        /// </summary>
        private string _WEEKObject;
        /// <summary>
        /// Filled from the column spelled SDCDCJDX_MOUNTH. MONTHObject has no setter, so this is
        /// the only place the value is set.
        /// </summary>
        private string _MONTHObject;

        /// <summary>
        /// Created together with the object, so ObjectDetail returns an empty list, not null, until
        /// a caller assigns something else.
        /// </summary>
        private List<SDCDCJDXZD> _DetailList = new List<SDCDCJDXZD>();
        #endregion

        //声明子属性
        public string SDCDFADXGL_FAMC = "";
        /// <summary>
        /// Public fields read straight from the row. Both feed SDCDCJDX_myvalue.
        /// </summary>
        public string _SDCDDWZTXXPZ_FLLS;
        public string _SDCDCJDX_value;
        #region 构造
        /// <summary>
        /// Copies each named column into its property with ToString and Trim, so a DBNull value
        /// becomes an empty string. Every column except SDCDCJDX_CANMISS must exist in the row's
        /// table, or the indexer throws and construction fails. A null row skips all assignments.
        /// </summary>
        public SDCDCJDX(System.Data.DataRow parObjectTalbe)
        {
            if (parObjectTalbe != null)
            {
                // SDCDQSFA later sets this again to the FA code it searched with, which is the
                // same value the lookup matched.
                this.SDCDFADXGL_FA = parObjectTalbe["SDCDFADXGL_FA"].ToString().Trim();
                // 0 is the value kept when the table has no CANMISS column. The Contains check
                // makes this the only column the constructor treats as optional.
                this.SDCDCJDX_CANMISS = "0";
                if (parObjectTalbe.Table.Columns.Contains("SDCDCJDX_CANMISS"))
                {
                    this.SDCDCJDX_CANMISS = parObjectTalbe["SDCDCJDX_CANMISS"].ToString().Trim();
                }
                this.SDCDFADXGL_XH = parObjectTalbe["SDCDFADXGL_XH"].ToString().Trim();
                this.SDCDCJDX_BH = parObjectTalbe["SDCDCJDX_BH"].ToString().Trim();
                this.SDCDCJDX_MC = parObjectTalbe["SDCDCJDX_MC"].ToString().Trim();
                this.SDCDCJDX_LYBM = parObjectTalbe["SDCDCJDX_LYBM"].ToString().Trim();
                this.SDCDCJDX_BFBM = parObjectTalbe["SDCDCJDX_BFBM"].ToString().Trim(); 
                this.SDCDCJDX_MBDX = parObjectTalbe["SDCDCJDX_MBDX"].ToString().Trim(); 
                this.SDCDCJDX_BZ = parObjectTalbe["SDCDCJDX_BZ"].ToString().Trim(); 
                this.SDCDCJDX_LYTJ = parObjectTalbe["SDCDCJDX_LYTJ"].ToString().Trim(); 
                this.SDCDCJDX_QCL = parObjectTalbe["SDCDCJDX_QCL"].ToString().Trim();
                // SDCDQSFA overwrites this value with the SQL from its plan row after
                // construction.
                this.SDCDCJDX_QCLNR = parObjectTalbe["SDCDCJDX_QCLNR"].ToString().Trim();
                this.SDCDDWDXSP_TJ = parObjectTalbe["SDCDDWDXSP_TJ"].ToString().Trim();
                this.SDCDDWDXSP_SP = parObjectTalbe["SDCDDWDXSP_SP"].ToString().Trim();
                this.SDCDCJDX_TYPE = parObjectTalbe["SDCDCJDX_TYPE"].ToString().Trim();
                this.SDCDCJDX_SQL = parObjectTalbe["SDCDCJDX_SQL"].ToString().Trim();
				this.SDCDCJDX_FJTJ = parObjectTalbe["SDCDCJDX_FJTJ"].ToString().Trim();
                // Week and month go straight to the backing fields because their properties have
                // no setters.
                this._WEEKObject = parObjectTalbe["SDCDCJDX_WEEK"].ToString().Trim();
                this._MONTHObject = parObjectTalbe["SDCDCJDX_MOUNTH"].ToString().Trim();
                this._SDCDCJDX_value =  parObjectTalbe["SDCDCJDX_value"].ToString().Trim();

				this._SDCDDWZTXXPZ_FLLS = parObjectTalbe["SDCDDWZTXXPZ_FLLS"].ToString().Trim();
            }
        }
        #endregion

        /// <summary>
        /// 序号
        /// </summary>
        public string SDCDFADXGL_XH { get { return _XH; } set { _XH = value; } }

        /// <summary>
        /// 方案
        /// </summary>
        public string SDCDFADXGL_FA { get { return _SDCDFADXGL_FA; } set { _SDCDFADXGL_FA = value; } }

        /// <summary>
        /// 是否可缺失
        /// </summary>
        public string SDCDCJDX_CANMISS { get { return _SDCDCJDX_CANMISS; } set { _SDCDCJDX_CANMISS = value; } }

        /// <summary>
        /// 编号
        /// </summary>
        public string SDCDCJDX_BH { get { return _BH; } set { _BH = value; } }

        /// <summary>
        /// 名称
        /// </summary>
        public string SDCDCJDX_MC { get { return _MC; } set { _MC = value; } }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string SDCDCJDX_Display
        {
            get
            {
                // BH and MC must both be non-null and non-empty, while FA may be empty. Example:
                // FA 01, BH A3 and MC Stock give 01-A3-Stock. If MC is empty, the result is an
                // empty string.
                if (this._BH != null && this._MC != null && this._BH.Length > 0 && this._MC.Length > 0)
                    return this._SDCDFADXGL_FA + "-" + this._BH + "-" + this._MC;
                else
                    return "";
            }
        }
        /// <summary>
        /// 流水与值组合
        /// </summary>
        public string SDCDCJDX_myvalue
        {
            get
            {
                // Joins FLLS and value with an underscore: 12 and 5 give 12_5. A null part is
                // concatenated as nothing, so two nulls give just _.
                return this._SDCDDWZTXXPZ_FLLS + "_" + _SDCDCJDX_value;
            }
        }

        /// <summary>
		/// 来源表名
		/// </summary>
		public string SDCDCJDX_LYBM { get { return _LYBM; } set { _LYBM = value; } }
        /// <summary>
        /// 对应表名
        /// </summary>
        public string SDCDCJDX_BFBM { get { return _BFBM; } set { _BFBM = value; } }
        /// <summary>
        /// 对应表名
        /// </summary>
        public string SDCDCJDX_MBDX { get { return _MBDX; } set { _MBDX = value; } }
        /// <summary>
        /// FLAG1
        /// </summary>
        public string SDCDCJDX_FLAG1 { get { return _FLAG1; } set { _FLAG1 = value; } }
        /// <summary>
        /// FLAG2
        /// </summary>
        public string SDCDCJDX_FLAG2 { get { return _FLAG2; } set { _FLAG2 = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        public string SDCDCJDX_BZ { get { return _BZ; } set { _BZ = value; } }
        /// <summary>
        /// 来源条件
        /// </summary>
        public string SDCDCJDX_LYTJ { get { return _LYTJ; } set { _LYTJ = value; } }
       
        /// <summary>
        /// 单体明细列表
        /// </summary>
        public List<SDCDCJDXZD> ObjectDetail { get { return this._DetailList; } set { this._DetailList = value; } }

        /// <summary>
        /// 清册列
        /// </summary>
        public string SDCDCJDX_QCL { get { return _QCL; } set { _QCL = value; } }

        /// <summary>
        /// 改下清册列
        /// </summary>
        public string SDCDCJDX_GXQCL { get { return _SDCDCJDX_GXQCL; } set { _SDCDCJDX_GXQCL = value; } }

        /// <summary>
        /// 清册列内容
        /// </summary>
        public string SDCDCJDX_QCLNR { get { return _SDCDCJDX_QCLNR; } set { _SDCDCJDX_QCLNR = value; } }

        /// <summary>
        /// 单位串条件
        /// </summary>
        public string SDCDDWDXSP_TJ { get { return _SDCDDWDXSP_TJ; } set { _SDCDDWDXSP_TJ = value; } }

        /// <summary>
        /// 单位串视频
        /// </summary>
        public string SDCDDWDXSP_SP { get { return _SDCDDWDXSP_SP; } set { _SDCDDWDXSP_SP = value; } }

        /// <summary>
        /// 采集单体类型
        /// </summary>
        public string SDCDCJDX_TYPE { get { return _SDCDCJDX_TYPE; } set { _SDCDCJDX_TYPE = value; } }

        /// <summary>
        /// SQL
        /// </summary>
        public string SDCDCJDX_SQL { get { return _SDCDCJDX_SQL;  } set { _SDCDCJDX_SQL = value; } }

		/// <summary>
		/// 附加条件
		/// </summary>
		public string SDCDCJDX_FJTJ { get { return _SDCDCJDX_FJTJ; } set { _SDCDCJDX_FJTJ = value; } }
        /// <summary>
        /// 每周的
        /// </summary>
        public string WEEKObject { get { return _WEEKObject;  } }
        /// <summary>
        /// 每月的
        /// </summary>
        public string MONTHObject {  get { return this._MONTHObject; }  }
    }

    /// <summary>
    /// 周期计划(全部)单体明细类
    /// </summary>
    public class SDCDCJDXZD
    {
        /// <summary>
        /// The empty-string defaults mean a null row leaves every detail property empty rather than
        /// null.
        /// </summary>
        private string _DXBH = "";
        private string _MXBH = "";
        private string _LYLM = "";
        private string _MBLM = "";
        /// <summary>
        /// MBLSM is not read by the constructor, so it stays empty until set.
        /// </summary>
        private string _MBLSM = "";
        private string _LYZJ = "";
        private string _BFLM = "";
        private string _BFLX = "";
        private string _BFCD = "";
        private string _BFMRZ = "";
        private string _BFZJ = "";
        private string _ZDLX = "";
        private string _XGYJ = "";


        #region 构造
        /// <summary>
        /// Reads twelve named columns, all of them required, and trims each one. A missing column
        /// makes the indexer throw. A null row keeps the empty defaults.
        /// </summary>
        public SDCDCJDXZD(System.Data.DataRow drDetails)
        {
            if (drDetails != null)
            {
                this.SDCDCJDXZD_DXBH = drDetails["SDCDCJDXZD_DXBH"].ToString().Trim();
                this.SDCDCJDXZD_MXBH = drDetails["SDCDCJDXZD_MXBH"].ToString().Trim();
                this.SDCDCJDXZD_LYLM = drDetails["SDCDCJDXZD_LYLM"].ToString().Trim();
                this.SDCDCJDXZD_MBLM = drDetails["SDCDCJDXZD_MBLM"].ToString().Trim();
                this.SDCDCJDXZD_LYZJ = drDetails["SDCDCJDXZD_LYZJ"].ToString().Trim();
                this.SDCDCJDXZD_BFLM = drDetails["SDCDCJDXZD_BFLM"].ToString().Trim();
                this.SDCDCJDXZD_BFLX = drDetails["SDCDCJDXZD_BFLX"].ToString().Trim();
                this.SDCDCJDXZD_BFCD = drDetails["SDCDCJDXZD_BFCD"].ToString().Trim();
                this.SDCDCJDXZD_BFMRZ = drDetails["SDCDCJDXZD_BFMRZ"].ToString().Trim();
                this.SDCDCJDXZD_BFZJ = drDetails["SDCDCJDXZD_BFZJ"].ToString().Trim();
                this.SDCDCJDXZD_ZDLX = drDetails["SDCDCJDXZD_ZDLX"].ToString().Trim();
                this.SDCDCJDXZD_XGYJ = drDetails["SDCDCJDXZD_XGYJ"].ToString().Trim();
            }
        }
        #endregion
        /// <summary>
        /// 对象编号
        /// </summary>
        public string SDCDCJDXZD_DXBH { get { return _DXBH; } set { _DXBH = value; } }

        /// <summary>
        /// 明细编号
        /// </summary>
        public string SDCDCJDXZD_MXBH { get { return _MXBH; } set { _MXBH = value; } }

        /// <summary>
        /// 来源字段名称
        /// </summary>
        public string SDCDCJDXZD_LYLM { get { return _LYLM; } set { _LYLM = value; } }

        /// <summary>
        /// 目标字段名称
        /// </summary>
        public string SDCDCJDXZD_MBLM { get { return _MBLM; } set { _MBLM = value; } }

        /// <summary>
        /// 目标字段名称说明
        /// </summary>
        public string SDCDCJDXZD_MBLSM { get { return _MBLSM; } set { _MBLSM = value; } }

        /// <summary>
        /// 来源字段值
        /// </summary>
        public string SDCDCJDXZD_LYZJ { get { return _LYZJ; } set { _LYZJ = value; } }

        /// <summary>
        /// 缓存字段名称
        /// </summary>
        public string SDCDCJDXZD_BFLM { get { return _BFLM; } set { _BFLM = value; } }

        /// <summary>
        /// 缓存字段类型
        /// </summary>
        public string SDCDCJDXZD_BFLX { get { return _BFLX; } set { _BFLX = value; } }

        /// <summary>
        /// 缓存字段长度
        /// </summary>
        public string SDCDCJDXZD_BFCD { get { return _BFCD; } set { _BFCD = value; } }

        /// <summary>
        /// 缓存字段默认值
        /// </summary>
        public string SDCDCJDXZD_BFMRZ { get { return _BFMRZ; } set { _BFMRZ = value; } }

        /// <summary>
        /// 缓存字段值
        /// </summary>
        public string SDCDCJDXZD_BFZJ { get { return _BFZJ; } set { _BFZJ = value; } }

        /// <summary>
        /// 字段类型
        /// </summary>
        public string SDCDCJDXZD_ZDLX { get { return _ZDLX; } set { _ZDLX = value; } }

        /// <summary>
        /// 是否修改
        /// </summary>
        public string SDCDCJDXZD_XGYJ { get { return _XGYJ; } set { _XGYJ = value; } }

    }

    
}
