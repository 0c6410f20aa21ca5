/*
 * Gives the POS screens one entry point for data access that switches on SysVar.iConnect. A value
 * of 1 sends queries, commands and saves to the local OLE DB database from SysVar.LocalConStr; any
 * other value hands them to BaseClass. The local helpers show failures in a message box. The plain
 * query then rethrows, the parameterized query returns null, and the others return the error text,
 * where an empty string means success. GetPosMaxBill builds the next bill number on these calls,
 * and EscapeSql doubles quotes in values put into SQL text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using POS.Class;

namespace POS
{
    public class PosData
    {
        /// <summary>
        /// 应用数据同步
        /// </summary>
        /// <returns></returns>
        public static void ApplyLocalData(string strDataPath)
        {
            //下载商店信息
            string strSQL = "select * from t_Shop";
            // Each table is read through the local database only and then cached as XML under
            // InitData; when the read fails its error is passed on and nothing more is written.
            DataSet mDS = GetLocalDataSet(strSQL);
            // A leading backslash is added to strDataPath, and the InitData folder must already
            // exist for WriteXml to succeed.
            mDS.WriteXml(strDataPath + @"\InitData\t_Shop.xml");

            //下载系统配置
            strSQL = "select * from t_SysParam";
            mDS = GetLocalDataSet(strSQL);
            mDS.WriteXml(strDataPath + @"\InitData\t_SysParam.xml");

            //下载收银机信息表
            strSQL = "select * from t_SysInit";
            mDS = GetLocalDataSet(strSQL);
            mDS.WriteXml(strDataPath + @"\InitData\t_SysInit.xml");

        }

        /// <summary>
        /// 取本地机数据集
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static DataSet GetLocalDataSet(string strSQL)
        {
            string myCon = SysVar.LocalConStr();
            OleDbConnection Con = new OleDbConnection(myCon);
            OleDbDataAdapter myCmd = new OleDbDataAdapter(strSQL, Con);

            DataSet myDS = new DataSet();
            try
            {
                // Fill opens and closes the connection itself.
                myCmd.Fill(myDS);
                return myDS;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // After the error has been shown it is passed on to the caller.
                throw;
            }
            finally
            {
                myCmd.Dispose();
                Con.Close();
            }
        }


        /// <summary>
        /// Each inner array of Params holds a parameter name, its value as text and a type name.
        /// OLE DB text commands bind by position to ? placeholders, so the order of Params must
        /// follow the placeholders in strSQL.
        /// </summary>
        public static DataSet GetLocalDataSet(string strSQL, string[][] Params)
        {
            string myCon = SysVar.LocalConStr();
            try
            {
                // GetLength(0) of the jagged array is the number of entries; each entry needs at
                // least three elements.
                int iLength = Params.GetLength(0);
                OleDbParameter[] prams = new OleDbParameter[iLength];
                for (int i = 0; i < iLength; i++)
                {
                    prams[i] = new OleDbParameter();
                    // Type names match case-sensitively, and an unknown name leaves a bare
                    // parameter that is still added. SmallDateTime maps like DateTime, Float to
                    // Single and Real to Double.
                    switch (Params[i][2])
                    {
                        case "Int":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Integer;
                            prams[i].Value = Convert.ToInt32(Params[i][1]);
                            break;
                        case "Decimal":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Decimal;
                            prams[i].Value = Convert.ToDecimal(Params[i][1]);
                            break;
                        case "VarChar":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.VarChar;
                            // The VarChar size is fixed at 50.
                            prams[i].Size = 50;
                            prams[i].Value = Convert.ToString(Params[i][1]);
                            break;
                        case "DateTime":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Date;
                            prams[i].Value = Convert.ToDateTime(Params[i][1]);
                            break;
                        case "Float":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Single;
                            prams[i].Value = Convert.ToSingle(Params[i][1]);
                            break;
                        case "Real":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Double;
                            prams[i].Value = Convert.ToDouble(Params[i][1]);
                            break;
                        case "SmallDateTime":
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Date;
                            prams[i].Value = Convert.ToDateTime(Params[i][1]);
                            break;
                        case "Variant"://无类型
                            prams[i].ParameterName = Params[i][0];
                            prams[i].OleDbType = System.Data.OleDb.OleDbType.Variant;
                            // Variant passes the value text unconverted.
                            prams[i].Value = Params[i][1];
                            break;
                    }
                }

                // The connection is opened explicitly, so Fill leaves it open and the inner
                // finally closes it.
                OleDbConnection myCon1 = new OleDbConnection(myCon);
                //用OleDbCommand封装查询
                OleDbCommand cmdDs = new OleDbCommand();
                //把命令封闭到连接中
                myCon1.Open();
                cmdDs.Connection = myCon1;
                //设置执行的SQL
                cmdDs.CommandText = strSQL;
                //把参数付给命令
                foreach (OleDbParameter p in prams)
                {
                    cmdDs.Parameters.Add(p);
                }

                OleDbDataAdapter dsAdapter = new OleDbDataAdapter(cmdDs);
                DataSet myDS1 = new DataSet();
                try
                {
                    dsAdapter.Fill(myDS1);
                    return myDS1;
                }
                finally
                {
                    cmdDs.Parameters.Clear();
                    cmdDs.Dispose();
                    dsAdapter.Dispose();
                    myCon1.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure, including a value that does not convert to its declared type, shows
                // a message and returns null instead of throwing.
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 执行指定的查询SQL
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static string ExecuteLocalSQL(string strSQL)
        {

            string myCon = SysVar.LocalConStr();

            OleDbConnection Con = new OleDbConnection(myCon);
            OleDbCommand myCmd = new OleDbCommand(strSQL, Con);
            try
            {
                Con.Open();
                myCmd.ExecuteNonQuery();
                // An empty string signals success; callers test the returned text, not an
                // exception.
                return "";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return e.Message;
            }
            finally
            {
                myCmd.Dispose();
                Con.Close();
            }

        }

        /// <summary>
        /// 保存用户数据
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static string SaveLocalData(DataSet ds, string strSQL)
        {
            string myCon = SysVar.LocalConStr();

            OleDbConnection Con = new OleDbConnection(myCon);
            OleDbDataAdapter myCmd = new OleDbDataAdapter(strSQL, Con);
            // The builder generates insert, update and delete commands from strSQL. It needs a
            // select on one table with a primary key or unique column to produce updates and
            // deletes.
            OleDbCommandBuilder myBuilder = new OleDbCommandBuilder(myCmd);

            try
            {
                myCmd.Update(ds);
                Con.Dispose();
                myCmd.Dispose();
                myBuilder.Dispose();
                return "";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Saves several data sets in one local transaction: ds[i] is written through the select
        /// text strSQL[i], so strSQL needs at least as many entries as ds.
        /// </summary>
        public static string SaveLocalMuteData(DataSet[] ds, string[] strSQL)
        {
            string myCon = SysVar.LocalConStr();

            OleDbConnection Con = new OleDbConnection(myCon);
            int j = ds.Length;
            Con.Open();
            // The connection stays open for the whole loop because the transaction belongs to this
            // one open connection.
            OleDbTransaction myTran = Con.BeginTransaction();

            try
            {
                for (int i = 0; i < j; i++)
                {
                    OleDbCommand sqlSaveCommand = new OleDbCommand();
                    sqlSaveCommand.Connection = Con;
                    // OLE DB rejects commands on a connection with a pending transaction unless
                    // they carry it, so the select command is given myTran.
                    sqlSaveCommand.Transaction = myTran;
                    sqlSaveCommand.CommandText = strSQL[i];

                    OleDbDataAdapter myDataAdapter = new OleDbDataAdapter();
                    myDataAdapter.SelectCommand = sqlSaveCommand;

                    // myBuilder is never read again, but creating it attaches it to the adapter
                    // and so supplies Update with its insert, update and delete commands.
                    OleDbCommandBuilder myBuilder = new OleDbCommandBuilder(myDataAdapter);
                    myDataAdapter.Update(ds[i]);
                }
                // Commit happens only after every data set has been written.
                myTran.Commit();
                return "";
            }
            catch (Exception x)
            {
                // Rollback also undoes the data sets written before the failure; the error text is
                // shown and then returned.
                myTran.Rollback();
                MessageBox.Show(x.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return x.Message;
            }
            finally
            {
                myTran.Dispose();
                Con.Close();
            }

        }

        #region 自动取系统数据
        /// <summary>
        /// 自动选择方式取数据（中心/本地）
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static System.Data.DataSet GetPosDataSet(string strSQL)
        {
            // Only iConnect 1 reads locally; every other value goes to the central path.
            if (SysVar.iConnect == 1)
                return GetLocalDataSet(strSQL);
            else
                return BaseClass.GetDataSet(strSQL);
        }

        /// <summary>
        /// 自动选择方式取数据（中心/本地）
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static string ExecutePosSQL(string strSQL)
        {
            if (SysVar.iConnect == 1)
                return ExecuteLocalSQL(strSQL);
            else
                return BaseClass.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// 取正确的系统时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetPosDateTime()
        {
            // Same logic as SysClass.GetDateTime: Now on the local Access path, GetDate() on the
            // central one.
            SysClass mySysClass = new SysClass();
            if (mySysClass.GetBoolParm("F_ServerTime"))
            {
                string strSQL = "";
                if (SysVar.iConnect == 1)
                    strSQL = "select Now as FDate";
                else
                    strSQL = "select GetDate() as FDate";

                System.Data.DataSet myDs = GetPosDataSet(strSQL);
                return Convert.ToDateTime(myDs.Tables[0].Rows[0][0]);
            }
            else
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// 取单据最大编号
        /// </summary>
        /// <param name="strTag">单据类型</param>
        /// <returns></returns>
        public static string GetPosMaxBill(string strTag)
        {
            System.Data.DataSet myDs;
            string sMaxBill, strYear, strMonth, strDay;
            string strSQL;
            if (SysVar.iConnect == 0)
            {
                // The central path leaves numbering to sp_GetPosMaxBill and returns the first cell
                // of its result as is.
                strSQL = "sp_GetPosMaxBill '" + EscapeSql(SysVar.sShopID) + "','" + EscapeSql(SysVar.sTag) + "','" + EscapeSql(strTag) + "'";
                myDs = GetPosDataSet(strSQL);
                return myDs.Tables[0].Rows[0][0].ToString();
            }
            else
            {
                // The date is fetched once, so year, month and day belong to the same day.
                DateTime dtNow = GetPosDateTime();
                // Substring(2, 2) keeps the last two digits of a four-digit year.
                strYear = dtNow.Year.ToString().Substring(2, 2);
                strMonth = dtNow.Month.ToString();
                if (strMonth.Length == 1)
                    strMonth = "0" + strMonth;
                strDay = dtNow.Day.ToString();
                if (strDay.Length == 1)
                    strDay = "0" + strDay;
                // Bill layout: shop 4 chars, till tag 2, bill type 2, yyMMdd, then a 6-digit
                // serial. The serial is taken from chars 15 to 20, the last six.
                strSQL = "select Max(Right(F_BillNum,6)) AS AID from t_Pos" +
                    " where Mid(F_BillNum,9,2) = '" + strYear + "' and Mid(F_BillNum,11,2) = '" + strMonth +
                    "' and Mid(F_BillNum,13,2) = '" + strDay + "' and left(F_BillNum,4) = '" + EscapeSql(SysVar.sShopID) + "'" +
                    " and Mid(F_BillNum,5,2) = '" + EscapeSql(SysVar.sTag) + "'";
                myDs = GetPosDataSet(strSQL);


                // With no matching bill, Max returns null, whose ToString is empty, so numbering
                // starts at 1.
                sMaxBill = myDs.Tables[0].Rows[0][0].ToString();
                if (sMaxBill.Length == 0)
                    sMaxBill = "1";
                else
                    sMaxBill = Convert.ToString(Convert.ToInt32(sMaxBill) + 1);

                // Padding keeps six digits: 123 becomes "00000123", whose last six are "000123".
                // At 999999 the next value 1000000 keeps only "000000".
                sMaxBill = "00000" + sMaxBill;
                sMaxBill = sMaxBill.Substring(sMaxBill.Length - 6, 6);

                // The query does not filter on the bill-type characters, so all bill types of one
                // shop and till on one day share one serial. The Mid offsets assume sShopID is 4
                // characters and sTag 2.
                return SysVar.sShopID + SysVar.sTag + strTag +
                    strYear + strMonth + strDay + sMaxBill;
            }
        }

        /// <summary>
        /// 保存单据数据
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static string SavePosData(System.Data.DataSet ds, string strSQL)
        {
            if (SysVar.iConnect == 1)
                return SaveLocalData(ds, strSQL);
            else
                return BaseClass.SaveData(ds, strSQL);
        }

        /// <summary>
        /// 保存单据数据
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static string SavePosMuteData(System.Data.DataSet[] ds, string[] strSQL)
        {
            if (SysVar.iConnect == 1)
                return SaveLocalMuteData(ds, strSQL);
            else
                return BaseClass.SaveMuteData(ds, strSQL);
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        internal static string EscapeSql(string value)
        {
            // null passes through; a'b becomes a''b.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
