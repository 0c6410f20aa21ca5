/*
 * Process-wide settings, read from Set.INI in the program directory when the class is first used,
 * plus the connection string for the local Access database. Static field initializers run in
 * textual order, so sPath is set before the fields below use it to build the file path. A missing
 * file, section or key gives an empty string, and a missing or non-numeric integer gives 0.
 */
using System;
using System.IO;

namespace POS
{
    /// <summary>
    /// 系统变量：启动时从程序目录下的 Set.INI 读取
    /// </summary>
    class SysVar
    {
        /// <summary>
        /// 程序所在目录，以目录分隔符结尾
        /// </summary>
        public static string sPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// 连接方式：0 中心服务器，1 本地数据库
        /// </summary>
        public static int iConnect = IniReadInt("Database", "Connect");
        /// <summary>
        /// 中心服务器地址、端口和数据库
        /// </summary>
        public static string sServer = IniReadValue("Database", "Server", sPath + "Set.INI");
        public static int iPort = IniReadInt("Database", "Port");
        public static string sDB = IniReadValue("Database", "DB", sPath + "Set.INI");
        /// <summary>
        /// 检查新数据所用的远程服务器和数据库
        /// </summary>
        public static string sRemotServer = IniReadValue("Database", "RemotServer", sPath + "Set.INI");
        public static string sRemotDB = IniReadValue("Database", "RemotDB", sPath + "Set.INI");
        /// <summary>
        /// 店号（4位）和收银机号（2位）
        /// </summary>
        public static string sShopID = IniReadValue("POS", "ShopID", sPath + "Set.INI");
        public static string sTag = IniReadValue("POS", "Tag", sPath + "Set.INI");
        /// <summary>
        /// 中心返回的新数据内容
        /// </summary>
        public static string sData = "";

        /// <summary>
        /// 本地数据库连接串
        /// </summary>
        public static string LocalConStr()
        {
            // Uses the Jet 4.0 OLE DB provider. sPath must end with a separator so that POS.mdb
            // joins onto it directly.
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sPath + "POS.mdb";
        }

        /// <summary>
        /// 读INI文件：节或键不存在时返回空串
        /// </summary>
        public static string IniReadValue(string sSection, string sKey, string sFile)
        {
            if (!File.Exists(sFile))
                return "";
            // Holds the section header seen most recently. Lines before the first header fall
            // under an empty section name.
            string sCurrent = "";
            foreach (string sLine in File.ReadAllLines(sFile))
            {
                string s = sLine.Trim();
                // A header line such as [Database] switches the current section. The first
                // matching key wins, and a line starting with '=' is skipped because IndexOf must
                // be above 0.
                if (s.StartsWith("[") && s.EndsWith("]"))
                    sCurrent = s.Substring(1, s.Length - 2).Trim();
                else if (string.Equals(sCurrent, sSection, StringComparison.OrdinalIgnoreCase) && s.IndexOf('=') > 0
                    && string.Equals(s.Substring(0, s.IndexOf('=')).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                    return s.Substring(s.IndexOf('=') + 1).Trim();
            }
            return "";
        }

        private static int IniReadInt(string sSection, string sKey)
        {
            int i;
            // TryParse leaves i at 0 on failure, so an absent key also yields 0.
            int.TryParse(IniReadValue(sSection, sKey, sPath + "Set.INI"), out i);
            return i;
        }
    }
}
