/*
 * A dialog that shows the current SysVar settings and offers two actions. Check asks SysClass for
 * new data since the picked date, then reports the returned flag and SysVar.sData. Download logs
 * in to the center and has SysClass sync data into the program directory. In local mode it also
 * applies that data locally. It then lists each t_*.xml file written during this run, with its row
 * count. ShowResult adds each message as a new line in the read-only text box.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    /// <summary>
    /// 数据下载窗体：检查中心有无新数据，并把中心数据下载到本机缓存
    /// </summary>
    public class frmDownData : Form
    {
        private Label lblSetting;
        private Label lblStart;
        private DateTimePicker dtpStart;
        private Button btnCheck;
        private Button btnDown;
        private TextBox txtResult;

        public frmDownData()
        {
            InitializeComponent();
            lblSetting.Text = "连接方式：" + (SysVar.iConnect == 1 ? "本地数据库" : "中心服务器") +
                "\r\n中心服务器：" + SysVar.sServer + ":" + SysVar.iPort + "  数据库：" + SysVar.sDB +
                "\r\n新数据服务器：" + SysVar.sRemotServer + "  数据库：" + SysVar.sRemotDB +
                "\r\n店号：" + SysVar.sShopID + "  收银机号：" + SysVar.sTag +
                "\r\n数据目录：" + SysVar.sPath;
        }

        private void InitializeComponent()
        {
            lblSetting = new Label();
            lblSetting.SetBounds(12, 12, 460, 80);
            lblStart = new Label();
            lblStart.Text = "开始日期：";
            lblStart.SetBounds(12, 104, 70, 20);
            dtpStart = new DateTimePicker();
            dtpStart.Format = DateTimePickerFormat.Short;
            dtpStart.SetBounds(84, 100, 120, 20);
            btnCheck = new Button();
            btnCheck.Name = "btnCheck";
            btnCheck.Text = "检查新数据";
            btnCheck.SetBounds(216, 98, 110, 26);
            btnCheck.Click += new EventHandler(btnCheck_Click);
            btnDown = new Button();
            btnDown.Name = "btnDown";
            btnDown.Text = "下载数据";
            btnDown.SetBounds(338, 98, 110, 26);
            btnDown.Click += new EventHandler(btnDown_Click);
            txtResult = new TextBox();
            txtResult.Name = "txtResult";
            txtResult.Multiline = true;
            txtResult.ReadOnly = true;
            txtResult.ScrollBars = ScrollBars.Vertical;
            txtResult.SetBounds(12, 136, 460, 210);
            Controls.AddRange(new Control[] { lblSetting, lblStart, dtpStart, btnCheck, btnDown, txtResult });
            Text = "下载数据";
            ClientSize = new System.Drawing.Size(484, 358);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// 检查自开始日期以后中心有无新数据
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            string[] strRes = new SysClass().GetNewData(dtpStart.Value.Date);
            // The second element matching this literal means success. Otherwise the first element
            // carries the error text.
            if (strRes[1] == "sucess")
                ShowResult("检查成功，新数据标志：" + strRes[0] + "  内容：" + SysVar.sData);
            else
                ShowResult("检查失败：" + strRes[0]);
        }

        /// <summary>
        /// 登录中心并下载数据到数据目录，报告写入的文件
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Set one second before the work starts so that files written in the same second as
            // the click still count as written by this download.
            DateTime dtStart = DateTime.Now.AddSeconds(-1);
            try
            {
                if (!new POS.Class.Base().TestLogin())
                {
                    ShowResult("登录中心服务器失败");
                    return;
                }
                new SysClass().SynData(SysVar.sPath);
                // Only when iConnect is 1. The InitData folder is created first, and the path is
                // passed without its trailing separator.
                if (SysVar.iConnect == 1)
                {
                    Directory.CreateDirectory(SysVar.sPath + "InitData");
                    PosData.ApplyLocalData(SysVar.sPath.TrimEnd(Path.DirectorySeparatorChar));
                }
                foreach (string sFile in Directory.GetFiles(SysVar.sPath, "t_*.xml"))
                {
                    // Files older than dtStart are left from earlier runs and are skipped.
                    if (File.GetLastWriteTime(sFile) < dtStart)
                        continue;
                    DataSet ds = new DataSet();
                    ds.ReadXml(sFile);
                    ShowResult("写入 " + Path.GetFileName(sFile) + "：" + (ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0) + " 行");
                }
                ShowResult("下载完成");
            }
            catch (Exception ex)
            {
                ShowResult("下载失败：" + ex.Message);
            }
        }

        private void ShowResult(string sText)
        {
            txtResult.AppendText(sText + "\r\n");
        }
    }
}
