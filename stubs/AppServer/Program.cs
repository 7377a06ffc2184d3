// Stand-in for the ERP application server: publishes the facades at
// tcp://127.0.0.1:<port>/RCPFacade over .NET Remoting, on the data in seed.xml beside this
// program, kept in memory while it runs. Usage: mono AppServer.exe <port>
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            Store store = new Store(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.xml"));
            Hashtable props = new Hashtable();
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(props, null, provider), false);
            RemotingServices.Marshal(new FacadeHost(store), "RCPFacade");
            Console.WriteLine("AppServer: tcp://127.0.0.1:" + port + "/RCPFacade");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
