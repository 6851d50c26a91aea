// Stand-in for the black domain list server: over .NET remoting it serves, as BlackListServer on
// port 65100, the black domain list kept in the DataSet XML file named on its command line.
using System;
using System.Data;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Threading;

namespace BlackListServer
{
	public class BlackList : MarshalByRefObject, IBlackList
	{
		private readonly string fileName;

		public BlackList(string fileName)
		{
			this.fileName = fileName;
		}

		public DataSet GetBlackList()
		{
			DataSet list = new DataSet();
			list.ReadXml(fileName);
			return list;
		}

		/// <summary>Serves for as long as the server runs, not for the default lease.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	public class Program
	{
		public static int Main(string[] args)
		{
			if(args.Length == 0)
			{
				Console.Error.WriteLine("usage: BlackListServer.exe BLACK-DOMAIN-LIST.xml");
				return 2;
			}
			ChannelServices.RegisterChannel(new HttpChannel(65100), false);
			RemotingServices.Marshal(new BlackList(args[0]), "BlackListServer");
			Console.WriteLine("Serving " + args[0] + " at http://localhost:65100/BlackListServer");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
