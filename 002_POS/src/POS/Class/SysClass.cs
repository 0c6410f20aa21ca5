/*
 * Groups system helpers for the till: the current time from the database or the local clock,
 * copying lookup and promotion tables to XML files through PosData.GetPosDataSet, reading settings
 * from t_PosParm.xml, rounding decimals, asking the remote server for new data, and reading the
 * host name and address. The settings readers parse t_PosParm.xml, a file SynData writes, on every
 * call and keep nothing in memory. SysVar.iConnect chooses between Access-style and SQL
 * Server-style SQL.
 */
using System;
using System.Data;
using System.Net;
using System.Windows.Forms;
using System.Data.OleDb;

namespace POS.Class
{
	/// <summary>
	/// 系统资源引用类
	/// </summary>
    class SysClass
	{
		#region 获取系统时间和下载数据
		/// <summary>
		/// 取正确的系统时间
		/// </summary>
		/// <returns></returns>
		public DateTime GetDateTime()
		{
			// With F_ServerTime set, the time comes from the database clock instead of this
			// machine.
			if(GetBoolParm("F_ServerTime"))
			{
                string strSQL = "";
                if (SysVar.iConnect == 1)
                    strSQL = "select Now as FDate";
                else
                    strSQL = "select GetDate() as FDate";

                System.Data.DataSet myDs = PosData.GetPosDataSet(strSQL);
				return Convert.ToDateTime(myDs.Tables[0].Rows[0][0]);
			}
			else
			{
				return System.DateTime.Now;
			}
		}


        /// <summary>
        /// 取系统数据（支持本地和中心）
        /// </summary>
        public void SynData(string strPath)
        {

            // Each block runs one select and overwrites an XML file named after the table. strPath
            // is concatenated directly, so it must end with a separator. An exception ends the
            // method and leaves the files written before it in place.
            string strSQL;
            //下载品牌
            strSQL = "select F_BrandNum,F_BrandName from t_Brand";
            System.Data.DataSet mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_Brand.xml");

            //下载系列
            strSQL = "select F_TypeParentNum,F_TypeParent from t_TypeParent";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_TypeParent.xml");

            //下载分类
            strSQL = "select F_TypeGroupNum,F_TypeGroup from t_TypeGroup";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_TypeGroup.xml");

            //下载类型
            strSQL = "select F_TypeNum,F_TypeName from t_Type";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_Type.xml");

            //下载款式
            strSQL = "select F_StyleNum,F_StyleName from t_Style";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_Style.xml");

            //下载颜色
            strSQL = "select F_ColorNum,F_ColorName from t_Color";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_Color.xml");

            //下载商品促销信息
            if (SysVar.iConnect == 0)
                strSQL = "select b.FAID,a.FPromCon,a.FCon1Flag,b.FGoodsNum,FMode3Dis,isnull(a.FCon1Qty,0) as FCon1Qty,isnull(FMode4Price,0) as FMode4Price " +
                    " from t_PromSale a,t_PromSaleGoods b " +
                    " Where a.FAID = b.FAID Order by FGrad ASC";
            else
                strSQL = "select b.FAID,a.FPromCon,a.FCon1Flag,b.FGoodsNum,FMode3Dis,IIF(isnull(a.FCon1Qty),0,a.FCon1Qty) as FCon1Qty,IIF(isnull(a.FMode4Price),0,a.FMode4Price) as FMode4Price " +
                    " from t_PromSale a,t_PromSaleGoods b " +
                    " Where a.FAID = b.FAID Order by FGrad ASC";

            // The two queries differ only in null handling: SQL Server isnull(x,0) when iConnect
            // is 0, Access IIF(isnull(x),0,x) otherwise. Either way FCon1Qty and FMode4Price are
            // 0, not null, and rows come ordered by FGrad ascending.
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PromGoods.xml");


            //下载促销信息
            if (SysVar.iConnect == 0)
                strSQL = "select c.FShopNum, a.*, b.FGoodsNum from t_PromSale a,t_PromSaleGoods b,t_PromSaleDept c Where a.FAID = b.FAID and a.FAID = c.FAID ";
            else
                strSQL = "Select * from v_PromData";

            // When iConnect is 0 the promotion, goods and shop tables are joined here; otherwise
            // the rows come from v_PromData.
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PromData.xml");

            //下载商店信息
            strSQL = "select * from t_Shop";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_Shop.xml");

            //下载参数信息
            strSQL = "select * from t_PosParm";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PosParm.xml");

            //下载VIP会员类型
            strSQL = "select F_VIPTypeNum,F_VIPType from t_VIPType";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_VIPType.xml");

            //下载其他促销商品信息
            strSQL = "select * from t_PromOtherGoods";

            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PromOtherGoods.xml");

            //下载组合1:指定第N件促销信息
            strSQL = "select * from t_PromSale5Goods";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PromSale5Goods.xml");

            //下载组合2:多品买够件数N件按品牌汇总打折/打折/特价
            strSQL = "select * from t_PromSale6Goods";
            mDS = PosData.GetPosDataSet(strSQL);
            mDS.WriteXml(strPath + "t_PromSale6Goods.xml");
        }

        #endregion

        #region 系统参数
        /// <summary>
        /// 取布尔系统参数
        /// </summary>
        /// <param name="sField"></param>
        /// <returns></returns>
        public bool GetBoolParm(string sField)
        {
            // F_VIPTowDis is first read from the Database section of Set.INI: "1" gives true and
            // any other non-empty value false. An empty value falls through to the XML file.
            if (sField == "F_VIPTowDis")
            {
                string sValue = SysVar.IniReadValue("Database", "VIPTowDis", SysVar.sPath + "Set.INI");
                if (sValue != "")
                {
                    if (sValue == "1")
                        return true;
                    else
                        return false;
                }
            }
            System.Data.DataSet myDs = new System.Data.DataSet();
            // Only the first row of the first table is used. An empty table or a missing column
            // throws, and a DBNull field counts as false.
            myDs.ReadXml(SysVar.sPath + "\\t_PosParm.xml");
            if (myDs.Tables[0].Rows[0][sField] == System.DBNull.Value)
                return false;
            else
                return Convert.ToBoolean(myDs.Tables[0].Rows[0][sField]);
        }
  
   
 
        /// <summary>
		/// 取整数系统参数
		/// </summary>
		/// <param name="sField"></param>
		/// <returns></returns>
		public int GetIntParm(string sField)
		{
            System.Data.DataSet myDs = new System.Data.DataSet();
            myDs.ReadXml(SysVar.sPath + "\\t_PosParm.xml");
			// There is no DBNull check here, so an empty field makes Convert.ToInt32 throw.
			return Convert.ToInt32(myDs.Tables[0].Rows[0][sField]);
		}
   
        
        /// <summary>
        /// 数字舍入处理函数
        /// </summary>
        /// <param name="value">要处理的数据</param>
        /// <param name="iLength">保留小数点后位数</param>
        /// <param name="iFlag">小数点后位数之后的数处理方式，0：四舍五入，1：舍去，2：进位</param>
        /// <returns></returns>
        public decimal GetTiny(decimal value, int iLength, int iFlag)
        {
            string svalue, sdigits, st1, sc, sendvalue, sstep;
            int iPosition, i, isubstringlen;
            decimal outnum = 0;
            //负数按其绝对值取舍，保留负号
            if (value < 0)
                return -GetTiny(-value, iLength, iFlag);
            // Rounding works on the decimal's text: st1 holds the integer digits, sc the fraction
            // digits and sendvalue the first digit after the kept places. Text without a '.' is
            // returned unchanged, and so is a fraction no longer than iLength.
            svalue = value.ToString();

            iPosition = svalue.IndexOf(".");

            if (iPosition == -1)
            {
                outnum = value;
                return outnum;
            }

            st1 = svalue.Substring(0, iPosition);
            sc = svalue.Substring(iPosition + 1);
            sendvalue = "";

            //取保留位数之后的第一位
            if (sc.Length > iLength)
                sendvalue = sc.Substring(iLength, 1);

            // With no places kept, the result is the integer part. iFlag 0 raises it by one when
            // the first dropped digit is 5 or more, and iFlag 2 raises it when any dropped digit
            // is nonzero. Example: 2.6 with iFlag 0 gives 3; 2.0 with iFlag 2 has only zeros after
            // the point and gives 2.
            if (iLength == 0 && sendvalue != "")
            {
                if (iFlag == 0)
                {
                    if (Convert.ToInt32(sendvalue) >= 5 && sendvalue != "0")
                        outnum = Convert.ToInt32(st1) + 1;
                    else
                        outnum = Convert.ToInt32(st1);
                }
                if (iFlag == 1)
                {
                    outnum = Convert.ToInt32(st1);
                }
                // This if/else covers iFlag 1 and 2 together. Its else branch truncates for every
                // flag except 0, so an unlisted flag such as 3 also truncates, while iFlag 0 keeps
                // the result set above.
                if (iFlag == 2 && sc.Substring(iLength).Trim('0') != "")
                    outnum = Convert.ToInt32(st1) + 1;
                else
                    if (iFlag != 0)
                        outnum = Convert.ToInt32(st1);
                return outnum;
            }
            else
                if (sendvalue == "")
                    return value;
                else
                    if (iLength > 0 && sendvalue != "")
                    {

                        // sdigits keeps the first iLength fraction digits, and sstep is one unit
                        // in the last kept place (0.01 for iLength 2). Example: 2.345 with iLength
                        // 2 gives sdigits "34" and sendvalue "5", so iFlag 0 returns 2.34 + 0.01 =
                        // 2.35 and iFlag 1 returns 2.34.
                        sdigits = sc.Substring(0, iLength);
                        isubstringlen = sdigits.Length - 1;
                        sstep = "0.";
                        for (i = 0; i < isubstringlen; i++)
                        {
                            sstep = sstep + "0";
                        }
                        sstep = sstep + "1";
                        if (iFlag == 0)
                        {
                            if (Convert.ToInt32(sendvalue) >= 5 && sendvalue != "0")
                                outnum = Convert.ToDecimal(st1 + "." + sdigits) + Convert.ToDecimal(sstep);
                            else
                                outnum = Convert.ToDecimal(st1 + "." + sdigits);
                        }
                        if (iFlag == 1)
                        {

                            outnum = Convert.ToDecimal(st1 + "." + sdigits);
                        }
                        // Rounding up checks every dropped digit: 2.3401 with iLength 2 drops
                        // "01", which trims to "1", so the result is 2.35.
                        if (iFlag == 2 && sc.Substring(iLength).Trim('0') != "")
                            outnum = Convert.ToDecimal(st1 + "." + sdigits) + Convert.ToDecimal(sstep);
                        else
                            if (iFlag != 0)
                                outnum = Convert.ToDecimal(st1 + "." + sdigits);
                        return outnum;
                    }
                    else
                        return outnum;
        }

        #endregion

        #region 搜寻新数据
        /// <summary>
        /// 搜寻新数据
        /// </summary>
        /// <param name="dtStart">开始日期</param>
        /// <returns></returns>
        public string[] GetNewData(System.DateTime dtStart)
        {
            string[] strAry;
            string strMessage = "";
            strAry = new string[2];

            try
            {
                Base myBase = new Base();
                // The start date goes in its current-culture ToString form, and the shop ID has
                // its quotes doubled. strMessage is passed by ref and becomes the failure text
                // when null comes back.
                System.Data.DataSet myDs = myBase.GetRemoteDsWithNoTip("exec sp_TestNewData '" + dtStart.ToString() +
                    "','" + PosData.EscapeSql(SysVar.sShopID) + "'", SysVar.sRemotServer, SysVar.sRemotDB, ref strMessage);

                if (myDs == null)
                {

                    strAry[0] = strMessage;
                    strAry[1] = "fail";
                    return strAry;
                }
                else
                {
                    // On success the first row's F_Data is stored in SysVar.sData as a side
                    // effect, and the second element is the literal "sucess".
                    SysVar.sData = myDs.Tables[0].Rows[0]["F_Data"].ToString();
                    strAry[0] = myDs.Tables[0].Rows[0]["F_Flag"].ToString();
                    strAry[1] = "sucess";
                    return strAry;
                }
            }
            catch (Exception x)
            {
                // Any exception, including an empty result table, is turned into a "fail" result
                // carrying its message.
                strAry[0] = x.Message;
                strAry[1] = "fail";
                return strAry;
            }


        }
        #endregion

        #region 取本机机器名和IP地址
        /// <summary>
        /// 取本机机器名和IP地址
        /// </summary>
        /// <returns>返回机器名和IP地址</returns>
        public string[] GetIP()
        {
            // The first resolved address is taken, IPv4 or IPv6 as the resolver orders them; an
            // empty list throws.
            IPHostEntry localhost = Dns.GetHostEntry(Dns.GetHostName());
            string[] mystring;
            mystring = new string[2];
            mystring[0] = localhost.HostName;
            mystring[1] = localhost.AddressList[0].ToString();
            return mystring;
        }
        #endregion
	}
}
