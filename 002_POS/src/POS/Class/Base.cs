/*
 * Wraps every database operation of the POS client in a call to a remote Service object reached
 * over .NET Remoting TCP. The target is SysVar.sServer on SysVar.iPort, or a server the caller
 * names. Each public method gets a fresh proxy through GetObj and forwards SQL text, DataSets or a
 * database name. It then turns the outcome into a plain return value: 0 or -1 for commands and
 * saves, and a DataSet or null for queries. Server-side failures come back as a non-empty result
 * string, which is shown in an error message box unless the method is one of the silent variants.
 * Query results travel as compressed bytes and are expanded by DataSetCompression before being
 * returned.
 */
using System;
using System.Data;
using CenterLib;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace POS.Class
{
    /// <summary>
    /// Holds no state of its own. Every method reads connection settings from SysVar or from its
    /// parameters, so any instance behaves the same as any other.
    /// </summary>
    class Base
    {
        public Base()
        {
        }

        /// <summary>
        /// Returns whatever path string the server reports through GetPath, or null when no proxy
        /// could be made.
        /// </summary>
        public string GetConStr()
        {
            Service obj = GetObj(SysVar.sServer);
            if (obj == null) return null;
            return obj.GetPath();
        }

        public static Service GetObj(string sServer)
        {
            try
            {

                // A client channel is registered under the default name "tcp" on every call.
                // Registering a second channel with the same name throws, so the finally block
                // must remove it before the next GetObj can succeed.
                ChannelServices.RegisterChannel(new TcpClientChannel());
                Service obj = (Service)Activator.GetObject(typeof(Service), "tcp://" + sServer +
                    ":" + SysVar.iPort + "/ycServer");

                return obj;
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                // Runs on both success and failure, so the channel never stays registered between
                // calls.
                IChannel ic = ChannelServices.GetChannel("tcp");
                ChannelServices.UnregisterChannel(ic);
            }
        }

        /// <summary>
        /// Reports whether the server accepts the login. When SysVar.iConnect is 1, the check is
        /// skipped and success is assumed without any network call. Any exception from the remote
        /// call is shown and treated as a failed login.
        /// </summary>
        public bool TestLogin()
        {
            if (SysVar.iConnect == 1)
            { 
                return true;
            }
            try
            {
                Service obj = GetObj(SysVar.sServer);
                if(obj==null)return false;
                // Only the exact reply "success" counts as a login; any other string returns false
                // without a message.
                if (obj.Login("YOUR_USER", "YOUR_PASSWORD") == "success")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Asks the server to switch to the named database. Exceptions are shown and then
        /// swallowed, and the method returns nothing either way.
        /// </summary>
        public void ChangeDB(string strDB)
        {
            try
            {
                Service obj = GetObj(SysVar.sServer);
                obj.ChangeDB(strDB);
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
            }
        }

        #region 执行SQL语句

        /// <summary>
        /// Runs a non-query statement on the given server and database. The server returns an empty
        /// string on success and an error text otherwise, which maps to 0 or -1. Exceptions also
        /// yield -1 via ShowErr. ExecuteRemoteSQL has the same body.
        /// </summary>
        public int ExecuteLocalSQL(string strSQL, string sServer, string sDB)
        {
            try
            {
                Service obj = GetObj(sServer);
                string strRes = obj.ExecuteSQL(sDB, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);
            }
        }

        /// <summary>
        /// Same contract as ExecuteLocalSQL, but it always targets SysVar.sServer and SysVar.sDB.
        /// </summary>
        public int ExecuteSQL(string strSQL)
        {
            try
            {
                Service obj = GetObj(SysVar.sServer);
                string strRes = obj.ExecuteSQL(SysVar.sDB, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);
            }
        }

        public int ExecuteRemoteSQL(string strSQL, string sServer, string sDB)
        {
            try
            {
                Service obj = GetObj(sServer);
                string strRes = obj.ExecuteSQL(sDB, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);
            }
        }
        #endregion

        #region 本地DataSet提交
        /// <summary>
        /// Passes a DataSet and SQL text to the server's SaveData for SysVar.sDB. An empty reply
        /// means success and gives 0; a non-empty reply is shown and gives -1.
        /// </summary>
        public int SaveData(DataSet ds, string strSQL)
        {
            try
            {
                Service obj = GetObj(SysVar.sServer);
                // A null proxy means GetObj has already shown its error, so -1 is returned without
                // a second message.
                if (obj == null) return -1;
                string strRes =  obj.SaveData(SysVar.sDB, ds, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);

            }
        }

        /// <summary>
        /// Same as SaveData, but against a caller-chosen server and database. SaveRemoteData below
        /// behaves identically.
        /// </summary>
        public int SaveLocalData(DataSet ds, string strSQL, string sServer, string sDB)
        {
            try
            {
                Service obj = GetObj(sServer);
                if (obj == null) return -1;
                string strRes = obj.SaveData(sDB, ds, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);

            }
        }
        #endregion

        #region 远程DataSet提交
        public int SaveRemoteData(DataSet ds, string strSQL, string sServer, string sDB)
        {
            try
            {
                Service obj = GetObj(sServer);
                if (obj == null) return -1;
                string strRes = obj.SaveData(sDB, ds, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);

            }
        }
        #endregion
        #region 多个Dataset同时提交

        /// <summary>
        /// Passes all DataSets and SQL strings to the server's SaveMuteData in a single remote call
        /// for SysVar.sDB. The reply is mapped to 0 or -1 the same way as in SaveData.
        /// </summary>
        public int SaveMuteData(DataSet[] ds, string[] strSQL)
        {
            try
            {
                Service obj = GetObj(SysVar.sServer);
                if (obj == null) return -1;
                string strRes = obj.SaveMuteData(SysVar.sDB, ds, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);

            }
        }

        /// <summary>
        /// Multi-DataSet save against a caller-chosen server and database, with the same return
        /// rules as SaveMuteData.
        /// </summary>
        public int SaveRemoteMuteData(DataSet[] ds, string[] strSQL, string sServer, string sDB)
        {
            try
            {
                Service obj = GetObj(sServer);
                if (obj == null) return -1;
                string strRes = obj.SaveMuteData(sDB, ds, strSQL);
                if (strRes.Length > 0)
                {
                    MessageBox.Show(strRes, "错误");
                    return -1;
                }
                else
                { return 0; }
            }
            catch (Exception ex)
            {
                return ShowErr(ex.Message);

            }
        }
        #endregion

        #region SQL语句获取DataSet

        /// <summary>
        /// Runs a query on SysVar.sDB and returns the result as a DataSet. The server fills sRes
        /// through the ref parameter and returns compressed bytes. A non-empty sRes means the query
        /// failed, so the text is shown and null is returned; otherwise the bytes are expanded with
        /// DataSetCompression.
        /// </summary>
        public DataSet GetDs(string strSQL)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(SysVar.sServer);
                if (obj == null) return null;
                byte[] ds = obj.GetCompressDataSet(ref sRes, SysVar.sDB, strSQL);
                if(sRes!="")
                {
                    MessageBox.Show(sRes,"错误");
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);

                return ds1;
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same query path as GetDs, but silent: server errors and exceptions both give null with
        /// no message, for callers that handle a missing result themselves.
        /// </summary>
        public DataSet GetDsEx(string strSQL)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(SysVar.sServer);
                if (obj == null) return null;
                byte[] ds = obj.GetCompressDataSet(ref sRes, SysVar.sDB, strSQL);
                if (sRes != "")
                {
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);

                return ds1;
            }
            catch (Exception)
            {
                return null;
            }
        }


        //获取本地数据库数据
        public DataSet GetLocalDs(string strSQL, string sServer, string sDB)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(sServer);
                if (obj == null) return null;
                // Uses the caller's server and database instead of SysVar; error handling matches
                // GetDs.
                byte[] ds = obj.GetCompressDataSet(ref sRes, sDB, strSQL);
                if (sRes != "")
                {
                    MessageBox.Show(sRes, "错误");
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);
                return ds1;
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
                return null;
            }
        }

        //获取远程数据库数据
        public DataSet GetRemoteDs(string strSQL, string sServer, string sDB)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(sServer);
                if (obj == null) return null;
                // Same body as GetLocalDs: server errors are shown, and null is returned.
                byte[] ds = obj.GetCompressDataSet(ref sRes, sDB, strSQL);
                if (sRes != "")
                {
                    MessageBox.Show(sRes, "错误");
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);
                return ds1;
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Silent counterpart of GetRemoteDs; it returns null on any failure without showing
        /// anything.
        /// </summary>
        public DataSet GetRemoteDsEx(string strSQL, string sServer, string sDB)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(sServer);
                if (obj == null) return null;
                byte[] ds = obj.GetCompressDataSet(ref sRes, sDB, strSQL);
                if (sRes != "")
                {
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);
                return ds1;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Like GetRemoteDsEx, but hands the failure text back through sErr instead of showing it.
        /// On a failed query sErr holds the server's message, and on an exception it holds the
        /// exception message. If GetObj fails, GetObj still shows its own message box and sErr is
        /// left unchanged. sErr is also left unchanged on success, so callers should reset it
        /// before the call.
        /// </summary>
        public DataSet GetRemoteDsWithNoTip(string strSQL, string sServer, string sDB, ref string sErr)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(sServer);
                if (obj == null) return null;
                byte[] ds = obj.GetCompressDataSet(ref sRes, sDB, strSQL);
                if (sRes != "")
                {
                    sErr = sRes;
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);
                return ds1;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return null;
            }
        }
        #endregion

        #region SQL语句获取数据集 特定数据集中不受约束
        /// <summary>
        /// Fetches an uncompressed DataSet through the server's GetDs and turns off constraint
        /// checking on it. Rows can then be added or edited without primary-key, unique or
        /// foreign-key rules throwing, until EnforceConstraints is set back to true.
        /// </summary>
        public DataSet GetDs1(string strSQL)
        {
            try
            {
                Service obj = GetObj(SysVar.sServer);
                if (obj == null) return null;
                DataSet ds = obj.GetDs(SysVar.sDB, strSQL);
                ds.EnforceConstraints = false;
                return ds;
            }
            catch (Exception ex)
            {
                ShowErr(ex.Message);
                return null;
            }
        }
        #endregion

        #region 返回数据集

        /// <summary>
        /// Static form of GetDs for callers without a Base instance. It shows errors with
        /// MessageBox directly because ShowErr is an instance method.
        /// </summary>
        public static DataSet GetDataSet(string strSQL)
        {
            try
            {
                string sRes = "";
                Service obj = GetObj(SysVar.sServer);
                if (obj == null) return null;
                byte[] ds = obj.GetCompressDataSet(ref sRes, SysVar.sDB,strSQL);
                if (sRes != "")
                {
                    MessageBox.Show(sRes, "错误");
                    sRes = "";
                    return null;
                }
                DataSet ds1 = DataSetCompression.DecompressionDataSet(ds);

                return ds1;
            }
            catch (Exception ex)
            {
                 MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 return null;
            }
        }
        #endregion

        #region 错误信息显示
        /// <summary>
        /// Shows the text as an error dialog and returns -1, so catch blocks can report and fail in
        /// one step with return ShowErr(...).
        /// </summary>
        public int ShowErr(string sErr)
        {
            MessageBox.Show(sErr, "错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
            return -1;
        }
        #endregion
    }
}
