// Stand-in for the center server's remote object that POS calls at tcp://{server}:{port}/ycServer.
// Each database name is one SQLite file under the data folder, made from seed.sql when first used.
// The SQL Server dialect that POS sends is served here: GetDate() is a registered function, isnull(a,b)
// is read as SQLite's ifnull (SQLite's grammar takes ISNULL as an operator), and the two stored
// procedures sp_GetPosMaxBill and sp_TestNewData are done by this class.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using POS.Class;

namespace CenterLib
{
    /// <summary>
    /// 中心服务对象
    /// </summary>
    public class Service : MarshalByRefObject
    {
        /// <summary>
        /// 数据库文件目录
        /// </summary>
        public static string DataPath = "CenterData";
        private string sCurrentDB = "";

        static Service()
        {
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// 当前数据库的文件路径
        /// </summary>
        public string GetPath()
        {
            return DBFile(sCurrentDB);
        }

        /// <summary>
        /// 登录：用户和密码与本服务的设置相同时返回 success
        /// </summary>
        public string Login(string sUser, string sPwd)
        {
            if (sUser == ConfigurationManager.AppSettings["User"] && sPwd == ConfigurationManager.AppSettings["Password"])
                return "success";
            return "fail";
        }

        /// <summary>
        /// 切换当前数据库
        /// </summary>
        public void ChangeDB(string sDB)
        {
            sCurrentDB = sDB;
        }

        /// <summary>
        /// 执行SQL语句，成功返回空串，失败返回错误信息
        /// </summary>
        public string ExecuteSQL(string sDB, string strSQL)
        {
            try
            {
                using (SqliteConnection con = Open(sDB))
                using (SqliteCommand cmd = new SqliteCommand(ToSqlite(strSQL), con))
                    cmd.ExecuteNonQuery();
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 按查询语句保存数据集的修改
        /// </summary>
        public string SaveData(string sDB, DataSet ds, string strSQL)
        {
            return SaveMuteData(sDB, new DataSet[] { ds }, new string[] { strSQL });
        }

        /// <summary>
        /// 在一个事务中保存多个数据集，ds[i] 用 strSQL[i] 保存
        /// </summary>
        public string SaveMuteData(string sDB, DataSet[] ds, string[] strSQL)
        {
            try
            {
                using (SqliteConnection con = Open(sDB))
                using (SqliteTransaction tran = con.BeginTransaction())
                {
                    for (int i = 0; i < ds.Length; i++)
                    {
                        SqliteDataAdapter adapter = new SqliteDataAdapter(new SqliteCommand(ToSqlite(strSQL[i]), con, tran));
                        SqliteCommandBuilder builder = new SqliteCommandBuilder(adapter);
                        adapter.Update(ds[i].Tables[0]);
                    }
                    tran.Commit();
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 查询并返回压缩后的数据集，出错时 sErr 为错误信息
        /// </summary>
        public byte[] GetCompressDataSet(ref string sErr, string sDB, string strSQL)
        {
            try
            {
                return DataSetCompression.CompressionDataSet(GetDs(sDB, strSQL));
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// 查询并返回数据集
        /// </summary>
        public DataSet GetDs(string sDB, string strSQL)
        {
            using (SqliteConnection con = Open(sDB))
            {
                Match proc = Regex.Match(strSQL, @"^\s*(exec\s+)?(sp_\w+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (proc.Success)
                    return RunProcedure(con, proc.Groups[2].Value, ProcedureArgs(proc.Groups[3].Value));
                DataSet ds = new DataSet();
                new SqliteDataAdapter(new SqliteCommand(ToSqlite(strSQL), con)).Fill(ds);
                return ds;
            }
        }

        #region 存储过程
        private DataSet RunProcedure(SqliteConnection con, string sName, string[] args)
        {
            DataTable table = new DataTable("Table");
            switch (sName.ToLowerInvariant())
            {
                case "sp_getposmaxbill":
                    // 单号：店号4位+收银机2位+单据类型2位+yyMMdd+6位流水号
                    string sPrefix = args[0] + args[1] + args[2] + DateTime.Now.ToString("yyMMdd");
                    object oMax = Scalar(con, "select max(substr(F_BillNum, @len + 1, 6)) from t_Pos where substr(F_BillNum, 1, @len) = @prefix",
                        "@len", sPrefix.Length, "@prefix", sPrefix);
                    int iNext = oMax == null || oMax == DBNull.Value ? 1 : Convert.ToInt32(oMax) + 1;
                    table.Columns.Add("F_BillNum", typeof(string));
                    table.Rows.Add(sPrefix + iNext.ToString("000000"));
                    break;
                case "sp_testnewdata":
                    // 自该日期以后本店有数据变更时 F_Flag 为 1，F_Data 为变更的内容
                    string sData = "";
                    using (SqliteCommand cmd = Command(con, "select F_Data from t_NewData where F_ShopNum = @shop and F_Date > @date order by F_Date",
                        "@shop", args[1], "@date", DateTime.Parse(args[0])))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                            sData += (sData == "" ? "" : ",") + reader.GetString(0);
                    table.Columns.Add("F_Data", typeof(string));
                    table.Columns.Add("F_Flag", typeof(int));
                    table.Rows.Add(sData, sData == "" ? 0 : 1);
                    break;
                default:
                    throw new InvalidOperationException("Could not find stored procedure '" + sName + "'.");
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        private static string[] ProcedureArgs(string sArgs)
        {
            MatchCollection matches = Regex.Matches(sArgs, "'((?:[^']|'')*)'");
            string[] args = new string[matches.Count];
            for (int i = 0; i < args.Length; i++)
                args[i] = matches[i].Groups[1].Value.Replace("''", "'");
            return args;
        }

        private static object Scalar(SqliteConnection con, string strSQL, params object[] param)
        {
            using (SqliteCommand cmd = Command(con, strSQL, param))
                return cmd.ExecuteScalar();
        }

        private static SqliteCommand Command(SqliteConnection con, string strSQL, params object[] param)
        {
            SqliteCommand cmd = new SqliteCommand(strSQL, con);
            for (int i = 0; i < param.Length; i += 2)
                cmd.Parameters.AddWithValue((string)param[i], param[i + 1]);
            return cmd;
        }
        #endregion

        #region 数据库
        private static string DBFile(string sDB)
        {
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataPath), sDB + ".db");
        }

        /// <summary>
        /// 打开库名对应的数据库，库不存在时用 seed.sql 建立
        /// </summary>
        private static SqliteConnection Open(string sDB)
        {
            string sFile = DBFile(sDB);
            bool bNew = !File.Exists(sFile);
            if (bNew)
                Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            SqliteConnection con = new SqliteConnection("Data Source=" + sFile);
            con.Open();
            if (bNew)
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.sql")), con))
                    cmd.ExecuteNonQuery();
            return con;
        }

        /// <summary>
        /// SQL Server 的 isnull(a,b) 在 SQLite 中为 ifnull(a,b)
        /// </summary>
        private static string ToSqlite(string strSQL)
        {
            return Regex.Replace(strSQL, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
        }
        #endregion
    }

    /// <summary>
    /// SQL Server 的 GetDate()：服务器的当前时间
    /// </summary>
    [SqliteFunction(Name = "GetDate", Arguments = 0, FuncType = FunctionType.Scalar)]
    public class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            // GetDate() here gives text to the whole second, while SQL Server's GETDATE() returns
            // a datetime value that carries fractions of a second.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
