// Stands in for Unity's MasterServer / Network settings and NetworkConnectionError: plain data holders.
namespace UnityEngine
{
	public enum NetworkConnectionError { }

	public static class MasterServer
	{
		public static string ipAddress;
		public static int port;
	}

	public static class Network
	{
		public static string natFacilitatorIP, connectionTesterIP;
		public static int natFacilitatorPort, connectionTesterPort;
	}
}
