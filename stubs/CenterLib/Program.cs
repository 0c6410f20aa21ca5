// Host of the center server stand-in: serves CenterLib.Service as "ycServer" over .NET Remoting TCP
// on the port of its setting (App.config), or on the port and data folder given as arguments.
using System;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace CenterLib
{
    static class Program
    {
        /// <summary>
        /// 用法：CenterLib.exe [端口] [数据库目录]
        /// </summary>
        static void Main(string[] args)
        {
            int iPort = Convert.ToInt32(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"]);
            Service.DataPath = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["DataPath"];
            ChannelServices.RegisterChannel(new TcpServerChannel(iPort), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Service), "ycServer", WellKnownObjectMode.Singleton);
            Console.WriteLine("ycServer: tcp port " + iPort + ", data " + Service.DataPath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
