using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using CenterLib;

namespace POS.Class
{
    class LocalBase
    {
        #region 声明属性
        /// <summary>
        /// Server address used by every call. Nothing here changes it, so all requests go to the
        /// local machine.
        /// </summary>
        private string sServer = "127.0.0.1";
        #endregion



        private static Service GetObj(string sServer)
        {
            try
            {

                Service obj;
                ChannelServices.RegisterChannel(new TcpClientChannel());
                obj = (Service)Activator.GetObject(typeof(Service), @"tcp://" + sServer+":"+SysVar.iPort.ToString()+"/ycServer");
                return obj;
            }
            finally
            {
                // Unregistering the tcp channel right after the proxy is built lets the next
                // GetObj call register it again without a duplicate channel-name error.
                System.Runtime.Remoting.Channels.IChannel channel = ChannelServices.GetChannel("tcp");
                ChannelServices.UnregisterChannel(channel);
            }
        }

        public int ExecuteSQL(string strSQL,string sDB)
        {
            Service obj = GetObj(sServer);
            string strErr = obj.ExecuteSQL(sDB,strSQL);
            // An empty error string from the service means success (0); anything else means
            // failure (-1).
            if (strErr.Length > 0)
            {
                MessageBox.Show(strErr, "错误");
                return -1;
            }
            else
                return 0;
        }
        /// <summary>
        /// 执行数据库SQL查询语句,返回数据集
        /// </summary>
        /// <param name="strSQL">要执行的sql查询语句</param>
        /// <returns>结果数据集</returns>
        public DataSet GetDs(string strSQL,string sDB)
        {
            string strErr = "";
            Service obj = GetObj(sServer);
            // The service fills strErr by reference when it fails, and the returned bytes are
            // decompressed only when strErr stays empty.
            byte[] result=obj.GetCompressDataSet(ref strErr, sDB,strSQL);
            if (strErr != "")
            {
                MessageBox.Show(strErr, "错误");
                strErr = "";
                return null;
            }
            else
            {
                DataSet ds=DataSetCompression.DecompressionDataSet(result);
                return ds;
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="ds">要保存的数据集</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>执行的结果</returns>
        public int SaveData(DataSet ds, string strSQL,string sDB)
        {
            Service obj = GetObj(sServer);
            string strErr = obj.SaveData(sDB, ds, strSQL);
            if (strErr.Length > 0)
            {
                MessageBox.Show(strErr, "错误");
                return -1;
            }
            else
                return 0;
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="ds">要保存的数据集</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>执行的结果</returns>
        public int SaveMuteData(DataSet[] ds, string[] strSQL,string sDB)
        {
            Service obj = GetObj(sServer);
            // All DataSets and SQL statements go to the service in one remote call, and a single
            // error string covers the whole batch.
            string strErr = obj.SaveMuteData(sDB,ds, strSQL);
            if (strErr.Length > 0)
            {
                MessageBox.Show(strErr, "错误");
                return -1;
            }
            else
                return 0;
        }

    }
}
