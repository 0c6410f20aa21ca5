using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace POS.Class
{
    public class Print
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern System.IntPtr CreateFile(
         string lpFileName,// file name
         int dwDesiredAccess, // access mode
         int dwShareMode,   // share mode
         int lpSecurityAttributes, // SD
         int dwCreationDisposition, // how to create
         int dwFlagsAndAttributes, // file attributes
         int hTemplateFile       // handle to template file
        );
        [DllImport("kernel32.dll")]
        private static extern bool GetCommState(int hFile, ref DCB lpDCB);
         [DllImport("kernel32.dll")]
        private static extern bool SetCommState(int hFile, ref DCB lpDCB);
        [StructLayout(LayoutKind.Sequential)]
        private struct DCB
        {
            //From MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa363214(v=vs.85).aspx
            public int DCBlength;
            public int BaudRate;
            public int fBinary;
            public int fParity;
            public int fOutxCtsFlow;
            public int fOutxDsrFlow;
            public int fDtrControl;
            public int fDsrSensitivity;
            public int fTXContinueOnXoff;
            public int fOutX;
            public int fInX;
            public int fErrorChar;
            public int fNull;
            public int fRtsControl;
            public int fAbortOnError;
            public int fDummy2;
            public ushort wReserved;
            public ushort XonLim;
            public ushort XoffLim;
            public byte ByteSize;
            public byte Parity;
            public byte StopBits;
            public char XonChar;
            public char XoffChar;
            public char ErrorChar;
            public char EofChar;
            public char EvtChar;
            public ushort wReserved1;
        }
        private const int OPEN_EXISTING = 3;
        private string prnPort = "LPT1";

        public Print()
        { }
        public Print(string prnPort)
        {
            this.prnPort = prnPort;
        }

        public string PrintLine(string str)
        {
            System.IntPtr h1 = CreateFile(prnPort,
                1073741824,
                0,
                0,
                OPEN_EXISTING,
                0,
                0);

            if (h1.ToInt32() == -1)
            { return "没有连接打印机或者打印机端口不是LPT1"; }

            DCB p1 = new DCB();
            p1.DCBlength = Marshal.SizeOf(p1);
            GetCommState(h1.ToInt32(), ref p1);
            p1.BaudRate = 2400;
            p1.Parity = 0;
            p1.ByteSize = 8;
            p1.StopBits = 0;
            SetCommState(h1.ToInt32(), ref p1);

            FileStream PrFile1 = new FileStream(h1, FileAccess.ReadWrite);
            StreamWriter PrWr1 = new StreamWriter(PrFile1, Encoding.Default);
            PrWr1.WriteLine(str);
            PrWr1.Close();
            PrFile1.Close();
            return "";

        }

    }
}
