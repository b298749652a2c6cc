// Stand-in for the flight simulator and its interface program, a host that these machines lack.
// It writes each line Map.Field=value read on standard input into that memory map, and prints each
// UDP datagram that arrives on the command port and the one after it as "port text". It has no
// values of its own: the instruments show only what it was given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MemoryMap;

static class Program
{
	private static readonly Dictionary<Type, SharedMap> maps = new Dictionary<Type, SharedMap>();

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5000;
		Listen(port);
		Listen(port + 1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				string error = Write(line);
				if (error != null)
				{
					Console.WriteLine(error);
				}
			}
		}
		// Standard input has ended (a fed file): the datagrams are still printed.
		Thread.Sleep(Timeout.Infinite);
	}

	private static void Listen(int port)
	{
		UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
		Thread receiver = new Thread(() =>
		{
			IPEndPoint sender = null;
			while (true)
			{
				byte[] datagram = client.Receive(ref sender);
				Console.WriteLine(port + " " + Encoding.UTF8.GetString(datagram));
			}
		});
		receiver.IsBackground = true;
		receiver.Start();
	}

	/// <summary>Writes the line's field into its map; the error, where nothing was written.</summary>
	private static string Write(string line)
	{
		int dot = line.IndexOf('.');
		int equals = line.IndexOf('=');
		if (dot < 1 || equals < dot)
		{
			return "Not Map.Field=value: " + line;
		}
		string mapName = line.Substring(0, dot).Trim();
		string fieldName = line.Substring(dot + 1, equals - dot - 1).Trim();
		string text = line.Substring(equals + 1).Trim();
		Type layout = typeof(SharedMap).Assembly.GetType("MemoryMap." + mapName + "+Fields");
		if (layout == null)
		{
			return "Unknown map: " + mapName;
		}
		FieldInfo field = layout.GetField(fieldName);
		if (field == null)
		{
			return "Unknown field: " + mapName + "." + fieldName;
		}
		object value = text;
		if (field.FieldType == typeof(double))
		{
			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
			{
				return "Not a number: " + line;
			}
			value = number;
		}
		if (!maps.TryGetValue(layout, out SharedMap map))
		{
			map = maps[layout] = new SharedMap(layout);
		}
		object data = Activator.CreateInstance(layout);
		map.Read(data);
		field.SetValue(data, value);
		map.Write(data);
		return null;
	}
}
