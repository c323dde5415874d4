// Stand-in for Photon (PUN client and its server, in process): the ExitGames.Client.Photon types the project names.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
	}

	public enum ReceiverGroup
	{
		Others = 0,
		All = 1
	}

	public enum StatusCode
	{
		ExceptionOnConnect = 1023
	}
}
