// Stand-in for the black domain list server's interface, which the add-in calls over .NET remoting.
using System.Data;

namespace BlackListServer
{
	public interface IBlackList
	{
		DataSet GetBlackList();
	}
}
