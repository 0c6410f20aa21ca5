/*
 * Sends a line of text straight to a printer port. It opens the port with Win32 CreateFile and
 * adjusts its communication settings through a DCB. It then wraps the raw handle in a FileStream
 * and writes the text using the system's default ANSI encoding. PrintLine returns an empty string
 * on success, or a user-facing message when the port cannot be opened.
 */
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
        /// <summary>
        /// Sequential layout keeps the fields in declared order, so the struct can be passed by
        /// reference to GetCommState and SetCommState.
        /// </summary>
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
        /// <summary>
        /// Default port name, which the one-argument constructor replaces.
        /// </summary>
        private string prnPort = "LPT1";

        public Print()
        { }
        public Print(string prnPort)
        {
            this.prnPort = prnPort;
        }

        public string PrintLine(string str)
        {
            // Share mode 0 opens the device exclusively. OPEN_EXISTING makes the call fail, rather
            // than create a file, when the port name does not exist.
            System.IntPtr hPort = CreateFile(prnPort,
                1073741824,
                0,
                0,
                OPEN_EXISTING,
                0,
                0);

            // A handle of -1 means CreateFile failed, so nothing is written and the message is
            // returned instead.
            if (hPort.ToInt32() == -1)
            { return "没有连接打印机或者打印机端口不是LPT1"; }

            DCB dcb = new DCB();
            // DCBlength must hold the struct size before GetCommState fills in the rest.
            dcb.DCBlength = Marshal.SizeOf(dcb);
            GetCommState(hPort.ToInt32(), ref dcb);
            // Only these four settings change: 2400 baud, no parity (0), 8 data bits and one stop
            // bit (0). Every other field keeps the value GetCommState read.
            dcb.BaudRate = 2400;
            dcb.Parity = 0;
            dcb.ByteSize = 8;
            dcb.StopBits = 0;
            SetCommState(hPort.ToInt32(), ref dcb);

            // The stream takes over the handle, so closing PrWr and PrFile also closes the port.
            FileStream PrFile = new FileStream(hPort, FileAccess.ReadWrite);
            StreamWriter PrWr = new StreamWriter(PrFile, Encoding.Default);
            PrWr.WriteLine(str);
            PrWr.Close();
            PrFile.Close();
            return "";

        }

    }
}
