/*
 * Thin static wrappers that send SQL and datasets to the center server object picked by
 * SysVar.sServer, using database SysVar.sDB. The three write methods catch any exception and
 * return its message as their string result, while GetDataSet lets exceptions through.
 */
using System;
using System.Data;
using CenterLib;

namespace POS.Class
{
    /// <summary>
    /// 中心数据访问：成功返回空串，失败返回错误信息
    /// </summary>
    class BaseClass
    {
        public static DataSet GetDataSet(string strSQL)
        {
            // Unlike the methods below, this has no try/catch, so a failure reaches the caller as
            // an exception.
            return Base.GetDataSet(strSQL);
        }

        public static string ExecuteSQL(string strSQL)
        {
            try
            {
                return Base.GetObj(SysVar.sServer).ExecuteSQL(SysVar.sDB, strSQL);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string SaveData(DataSet ds, string strSQL)
        {
            try
            {
                return Base.GetObj(SysVar.sServer).SaveData(SysVar.sDB, ds, strSQL);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string SaveMuteData(DataSet[] ds, string[] strSQL)
        {
            try
            {
                return Base.GetObj(SysVar.sServer).SaveMuteData(SysVar.sDB, ds, strSQL);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
