using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Utility
{
	/// <summary>The transponder's command link to the simulator's interface.</summary>
	public static class InstrumentLink
	{
		public static IPAddress eg = IPAddress.Loopback;
		public static int ef = 5000;
		public static IPEndPoint eh = new IPEndPoint(eg, ef);

		public static void ei(string text)
		{
			Send(eh, text);
		}

		/// <summary>Puts the text into one UDP datagram to the endpoint.</summary>
		internal static void Send(IPEndPoint endpoint, string text)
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
		public static IPAddress bw = IPAddress.Loopback;
		public static int bv = 5000;
		public static IPEndPoint bx = new IPEndPoint(bw, bv);

		public static void bz(string text)
		{
			InstrumentLink.Send(bx, text);
		}
	}

	/// <summary>The HSI's value channel, on the port after the command channel's.</summary>
	public static class ValueChannel
	{
		public static IPAddress br = IPAddress.Loopback;
		public static int bq = 5001;
		public static IPEndPoint bs = new IPEndPoint(br, bq);

		public static void bt(string text)
		{
			InstrumentLink.Send(bs, text);
		}
	}
}
