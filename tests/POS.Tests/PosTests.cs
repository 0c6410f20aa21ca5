using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using POS;
using POS.Class;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace POS.Tests
{
    /// <summary>
    /// The center server stand-in, started as a process of its own on a free loopback port with a
    /// fresh data folder.
    /// </summary>
    public class CenterServer : IDisposable
    {
        public readonly int Port = FreePort();
        readonly Process process;

        public CenterServer()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CenterLib.exe");
            // A new, uniquely named folder each run, so the server finds no database file from an
            // earlier run and creates one from its seed.
            string data = Path.Combine(Path.GetTempPath(), "center-" + Guid.NewGuid().ToString("N"));
            // On Unix the exe is started through mono with its quoted path as mono's first
            // argument; elsewhere it is started directly.
            bool mono = Environment.OSVersion.Platform == PlatformID.Unix;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + Port + " \"" + data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first line of output, so the tests start only
            // after that; redirecting standard output above is what allows this read.
            process.StandardOutput.ReadLine();
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick an unused loopback port; the listener is stopped at once
            // so that the number can be passed on and bound by someone else.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    public class PosTests : IClassFixture<CenterServer>
    {
        readonly CenterServer server;

        public PosTests(CenterServer server)
        {
            this.server = server;
            // With invariant culture on the test thread, number and date text that the POS code
            // formats or parses here does not depend on the machine's settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            SysVar.iConnect = 0;
            SysVar.sServer = SysVar.sRemotServer = "127.0.0.1";
            SysVar.iPort = server.Port;
            SysVar.sDB = SysVar.sRemotDB = "POS";
            // Shop 0001 and tag 01 form the first six digits of every bill number, as the prefix
            // 00010102 in the bill test shows for bill type 02.
            SysVar.sShopID = "0001";
            SysVar.sTag = "01";
            // A fresh cache folder for every test; the trailing separator is needed because file
            // names are appended to sPath by plain concatenation, as Rows and WriteParm do.
            SysVar.sPath = Path.Combine(Path.GetTempPath(), "pos-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(SysVar.sPath);
        }

        static int Rows(string file)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(SysVar.sPath + file);
            return ds.Tables[0].Rows.Count;
        }

        /// <summary>
        /// Writes a one-row parameter table and the INI text straight into the cache, so the
        /// parameter tests need no download.
        /// </summary>
        static void WriteParm(bool serverTime, bool vipTowDis, string ini)
        {
            DataTable table = new DataTable("Table");
            table.Columns.Add("F_ServerTime", typeof(bool));
            table.Columns.Add("F_VIPTowDis", typeof(bool));
            table.Columns.Add("F_Decimal", typeof(int));
            table.Rows.Add(serverTime, vipTowDis, 2);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            ds.WriteXml(SysVar.sPath + "t_PosParm.xml");
            File.WriteAllText(SysVar.sPath + "Set.INI", ini);
        }

        [Fact]
        public void DownloadFormWritesTheCacheFromTheCenter()
        {
            using (frmDownData form = new frmDownData())
            {
                // Shown because Button.PerformClick raises Click only when the button can be
                // selected, which needs it to be visible.
                form.Show();
                ((Button)form.Controls.Find("btnDown", true)[0]).PerformClick();
                string result = form.Controls.Find("txtResult", true)[0].Text;
                Assert.Contains("下载完成", result);
            }
            Assert.Equal(14, Directory.GetFiles(SysVar.sPath, "t_*.xml").Length);
            Assert.Equal(3, Rows("t_Brand.xml"));
            Assert.Equal(2, Rows("t_PromGoods.xml"));
            Assert.Equal(2, Rows("t_PromData.xml"));
            Assert.Equal(1, Rows("t_PosParm.xml"));
        }

        [Fact]
        public void NewDataCheckGivesTheShopsChangesSinceTheDate()
        {
            // The center's sp_testnewdata joins with commas the F_Data of this shop's t_NewData
            // rows dated after the given day, and sets F_Flag to 1 when any exist.
            string[] result = new SysClass().GetNewData(new DateTime(2026, 12, 5));
            Assert.Equal(new[] { "1", "sucess" }, result);
            Assert.Equal("t_PromSale", SysVar.sData);
        }

        [Fact]
        public void BillNumberComesFromTheCenterAndFollowsSavedBills()
        {
            string prefix = "00010102" + DateTime.Now.ToString("yyMMdd");
            string first = PosData.GetPosMaxBill("02");
            Assert.Equal(prefix + "000001", first);

            DataSet ds = PosData.GetPosDataSet("select * from t_Pos where 1 = 0");
            ds.Tables[0].Rows.Add(first, DateTime.Now, 120.5m);
            Assert.Equal("", PosData.SavePosData(ds, "select * from t_Pos"));
            // With serial 000001 saved, the maximum is 1, so the next one is 000002; type 01 has a
            // different prefix, so its count starts again at 000001.
            Assert.Equal(prefix + "000002", PosData.GetPosMaxBill("02"));
            Assert.Equal("00010101" + DateTime.Now.ToString("yyMMdd") + "000001", PosData.GetPosMaxBill("01"));
        }

        [Fact]
        public void MuteSaveWritesAllOrNothing()
        {
            DataSet pos = PosData.GetPosDataSet("select * from t_Pos where 1 = 0");
            pos.Tables[0].Rows.Add("X1", DateTime.Now, 10m);
            DataSet goods = PosData.GetPosDataSet("select * from t_PosGoods where 1 = 0");
            goods.Tables[0].Rows.Add(1, "X1", "A1001", 2, 5m);
            Assert.NotEqual("", PosData.SavePosMuteData(new[] { pos, goods }, new[] { "select * from t_Pos", "select * from t_Missing" }));
            Assert.Empty(PosData.GetPosDataSet("select * from t_Pos where F_BillNum = 'X1'").Tables[0].Rows);

            Assert.Equal("", PosData.SavePosMuteData(new[] { pos, goods }, new[] { "select * from t_Pos", "select * from t_PosGoods" }));
            DataTable saved = PosData.GetPosDataSet("select g.F_GoodsNum, g.F_Qty from t_Pos p, t_PosGoods g where p.F_BillNum = g.F_BillNum and p.F_BillNum = 'X1'").Tables[0];
            Assert.Equal("A1001", saved.Rows[0]["F_GoodsNum"]);
        }

        [Fact]
        public void ServerTimeIsTakenFromTheCenterWhenTheParameterIsOn()
        {
            WriteParm(true, false, "");
            // GetDate on the center reads this same machine's clock, so the server time must fall
            // within a minute of local time.
            DateTime time = PosData.GetPosDateTime();
            Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal(time, new SysClass().GetDateTime(), TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ParametersComeFromTheCacheUnlessTheIniOverridesThem()
        {
            WriteParm(false, false, "[Database]\nVIPTowDis=1\n");
            SysClass sys = new SysClass();
            Assert.True(sys.GetBoolParm("F_VIPTowDis"));
            Assert.False(sys.GetBoolParm("F_ServerTime"));
            Assert.Equal(2, sys.GetIntParm("F_Decimal"));

            // An empty INI value falls back to the cached true; the same SysClass object then sees
            // the INI rewritten to 0, so the INI is expected to be read on every call.
            WriteParm(false, true, "[Database]\nVIPTowDis=\n");
            Assert.True(sys.GetBoolParm("F_VIPTowDis"));
            File.WriteAllText(SysVar.sPath + "Set.INI", "[Database]\nVIPTowDis=0\n");
            Assert.False(sys.GetBoolParm("F_VIPTowDis"));
        }

        [Fact]
        public void TinyRoundsCutsAndCarries()
        {
            SysClass sys = new SysClass();
            Assert.Equal(1.3m, sys.GetTiny(1.25m, 1, 0));
            Assert.Equal(1.2m, sys.GetTiny(1.24m, 1, 0));
            Assert.Equal(1.2m, sys.GetTiny(1.29m, 1, 1));
            Assert.Equal(1.3m, sys.GetTiny(1.21m, 1, 2));
            Assert.Equal(1.2m, sys.GetTiny(1.20m, 1, 2));
            Assert.Equal(1.3m, sys.GetTiny(1.201m, 1, 2));
            Assert.Equal(2m, sys.GetTiny(1.05m, 0, 2));
            Assert.Equal(3m, sys.GetTiny(2.5m, 0, 0));
            Assert.Equal(2m, sys.GetTiny(2.9m, 0, 1));
            Assert.Equal(3m, sys.GetTiny(2.1m, 0, 2));
            Assert.Equal(1.25m, sys.GetTiny(1.25m, 2, 0));
            Assert.Equal(7m, sys.GetTiny(7m, 1, 0));
            Assert.Equal(-3m, sys.GetTiny(-2.7m, 0, 0));
            Assert.Equal(-1m, sys.GetTiny(-0.5m, 0, 0));
            Assert.Equal(-1.3m, sys.GetTiny(-1.25m, 1, 0));
            Assert.Equal(-2m, sys.GetTiny(-2.7m, 0, 1));
            Assert.Equal(-3m, sys.GetTiny(-2.1m, 0, 2));
            Assert.Equal(-3.15m, sys.GetTiny(-3.14159m, 2, 2));
        }

        [Fact]
        public void TreesAreBuiltFromParentKeysAndFromAView()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("PID");
            table.Columns.Add("Name");
            table.Rows.Add("1", "0", "服装");
            table.Rows.Add("1-1", "1", "男装");
            table.Rows.Add("1-1-1", "1-1", "上衣");
            table.Rows.Add("2", "0", "鞋类");
            TreeView tree = new TreeView();
            // Rows with PID 0 are expected as roots, and each other row goes under the row whose
            // ID equals its PID, three levels deep here.
            Base.TreeClass.BuildTree(tree, table, "PID", "ID", "Name");
            Assert.Equal(new[] { "服装", "鞋类" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("上衣", tree.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.Equal(2, tree.Nodes[0].ImageIndex);
            Assert.Equal(0, tree.Nodes[0].Nodes[0].ImageIndex);

            DataView view = new DataView(table, "PID = '0'", "ID desc", DataViewRowState.CurrentRows);
            // The view overload is expected to replace the earlier nodes with a flat list in the
            // view's order, ID descending.
            Base.TreeClass.BuildTree(tree, view, "ID", "Name");
            Assert.Equal(new[] { "鞋类", "服装" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Empty(tree.Nodes[0].Nodes);
        }

        [Fact]
        public void CenterErrorsComeBackAsTextWithoutAMessage()
        {
            Assert.NotEqual("", PosData.ExecutePosSQL("update t_Missing set F = 1"));
            Assert.Equal("", PosData.ExecutePosSQL("update t_Shop set F_Address = 'x' where F_ShopNum = '0002'"));

            // Nothing listens on a newly freed port, so every call fails; the constructor resets
            // SysVar.iPort before the next test.
            SysVar.iPort = CenterServer.FreePort();
            string[] result = new SysClass().GetNewData(DateTime.Today);
            Assert.Equal("fail", result[1]);
            Assert.NotEqual("", result[0]);
            Assert.NotEqual("", PosData.SavePosData(new DataSet(), "select * from t_Pos"));
        }
    }
}
