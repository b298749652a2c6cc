using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Utility
{
	/// <summary>The transponder's command link to the simulator's interface.</summary>
	public static class InstrumentLink
	{
		public static IPAddress address = IPAddress.Loopback;
		public static int port = 5000;
		public static IPEndPoint endPoint = new IPEndPoint(address, port);

		public static void send(string text)
		{
			SendDatagram(endPoint, text);
		}

		/// <summary>Puts the text into one UDP datagram to the endpoint.</summary>
		internal static void SendDatagram(IPEndPoint endpoint, string text)
		{
			byte[] datagram = Encoding.UTF8.GetBytes(text);
			using (UdpClient client = new UdpClient())
			{
				client.Send(datagram, datagram.Length, endpoint);
			}
		}
	}

	/// <summary>The HSI's command channel to the simulator's interface.</summary>
	public static class CommandChannel
	{
		public static IPAddress address = IPAddress.Loopback;
		public static int port = 5000;
		public static IPEndPoint endPoint = new IPEndPoint(address, port);

		public static void send(string text)
		{
			InstrumentLink.SendDatagram(endPoint, text);
		}
	}

	/// <summary>The HSI's value channel, on the port after the command channel's.</summary>
	public static class ValueChannel
	{
		public static IPAddress address = IPAddress.Loopback;
		public static int port = 5001;
		public static IPEndPoint endPoint = new IPEndPoint(address, port);

		public static void send(string text)
		{
			InstrumentLink.SendDatagram(endPoint, text);
		}
	}
}
