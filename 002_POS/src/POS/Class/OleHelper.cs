/*
 * Reads and writes a local Access file through the Jet OLE DB provider. Each call opens its own
 * connection and shows any error in a message box instead of throwing it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;

namespace POS.Class
{
	/// <summary>
	/// 本地打印数据库访问类
	/// </summary>
	class OleHelper
	{
        /// <summary>
        /// The file name is appended to SysVar.sPath directly, so that path needs a trailing
        /// separator.
        /// </summary>
        public static string strOleCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SysVar.sPath + "Print.mdb";
        public System.Data.DataSet GetQuery(string strSQL)
        {
            System.Data.DataSet myDs = null;
            try
            {
                using (OleDbConnection myCon = new OleDbConnection(strOleCon))
                using (OleDbDataAdapter cmdUser = new OleDbDataAdapter(strSQL, myCon))
                {
                    myDs = new DataSet();
                    // Fill opens and closes the connection itself; if it throws, the caller still
                    // gets the new, possibly empty DataSet.
                    cmdUser.Fill(myDs);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误");
            }
            return myDs;

        }
       
		
		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSQL"></param>
		/// <returns></returns>
		public int ExecuteSQL(string strSQL)
		{
			OleDbConnection myCon = new OleDbConnection(strOleCon);
		    OleDbCommand myCmd = new OleDbCommand();
			myCmd.Connection = myCon;
		    myCmd.CommandType = CommandType.Text;
			myCmd.CommandText = strSQL;
			try
			{
				myCon.Open();
				myCmd.ExecuteNonQuery();			
                myCon.Close();
				// 1 means success and -1 failure; the count of affected rows is not returned.
				return 1;
			}
			catch(Exception x)
			{		
				MessageBox.Show(x.Message,"错误");
				return -1;
			}
			finally
			{				
				myCmd.Dispose();
				myCon.Dispose();
			}
		}


		#region 保存数据
		/// <summary>
		/// 保存对某一记录的修改，增加，或删除信息
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="strSQL"></param>
		/// <returns></returns>
        public int SaveData(System.Data.DataTable dt, string strSQL)
		{
			OleDbConnection myCon = new OleDbConnection(strOleCon);
			OleDbDataAdapter myCmd = new OleDbDataAdapter(strSQL,myCon);
			// The builder derives insert, update and delete commands from the select in strSQL,
			// which Update runs for each changed row of dt.
			OleDbCommandBuilder myBuilder = new OleDbCommandBuilder(myCmd);

			try
			{
				myCmd.Update(dt);
				return 1;
			}
			catch(Exception x)
			{		
				MessageBox.Show(x.Message,"错误");
				return -1;
			}
			finally
			{				
				myBuilder.Dispose();
				myCmd.Dispose();
				myCon.Dispose();
			}			
		}
		#endregion
	}
}
