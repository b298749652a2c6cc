using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;

// The forms share static settings, the memory maps and the UDP ports.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the forms as their programs join them: their own handlers, maps and ini files.</summary>
static class Harness
{
	private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	private static readonly FieldInfo[] settings = typeof(InstrumentSettings).GetFields();
	private static readonly object[] defaults = settings.Select(field => field.GetValue(null)).ToArray();

	/// <summary>
	/// A new data folder for the ini files, the default settings and empty maps.
	/// </summary>
	public static string NewDataFolder()
	{
		for (int i = 0; i < settings.Length; i++)
		{
			settings[i].SetValue(null, defaults[i]);
		}
		foreach (Type layout in typeof(SharedMap).Assembly.GetTypes().Where(type => type.Name == "Fields"))
		{
			new SharedMap(layout).Write(Activator.CreateInstance(layout));
		}
		string folder = Path.Combine(Path.GetTempPath(), "instrument-tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(folder);
		return ApplicationSettings.dataFilePath = folder;
	}

	/// <summary>Creates the form in the current data folder and shows it, so that Load runs.</summary>
	public static T Show<T>() where T : Form, new()
	{
		T form = new T();
		form.Show();
		return form;
	}

	public static object Get(object target, string field)
	{
		return target.GetType().GetField(field, Members).GetValue(target);
	}

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, Members).SetValue(target, value);
	}

	public static void Call(object target, string method, params object[] args)
	{
		try
		{
			target.GetType().GetMethod(method, Members | BindingFlags.DeclaredOnly).Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	/// <summary>Runs an event handler of the form as its timer, menu or window would.</summary>
	public static void Raise(Form form, string handler, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Call(form, handler, form, EventArgs.Empty);
		}
	}

	public static void Wheel(Form form, string handler, int delta)
	{
		Call(form, handler, form, new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
	}

	public static void Key(Form form, string handler, Keys key)
	{
		Call(form, handler, form, new KeyEventArgs(key));
	}

	public static ToolStripMenuItem Item(Form form, string field)
	{
		return (ToolStripMenuItem)Get(form, field);
	}

	public static Widget Face(Form form)
	{
		return form.Controls.OfType<Widget>().Single();
	}

	public static T Element<T>(Form form, string name) where T : Element
	{
		return (T)Face(form).Instrument.GetObject(name);
	}

	/// <summary>Presses the mouse on the centre of the named element, as the widget reports it.</summary>
	public static void Press(Form form, string handler, string element, MouseButtons button = MouseButtons.Left)
	{
		System.Drawing.Point centre = Centre(form, element);
		Call(form, handler, Face(form), new MouseEventArgs(button, 1, centre.X, centre.Y, 0));
	}

	public static System.Drawing.Point Centre(Form form, string element)
	{
		System.Drawing.Rectangle box = (System.Drawing.Rectangle)typeof(Element).GetField("Bounds", Members).GetValue(Face(form).Instrument.GetObject(element));
		double zoom = Face(form).ZoomScale;
		return new System.Drawing.Point((int)((box.X + box.Width / 2) * zoom), (int)((box.Y + box.Height / 2) * zoom));
	}

	/// <summary>Writes map fields as the simulator would, through a handle of the test's own.</summary>
	public static void Put<T>(Action<T> set) where T : new()
	{
		SharedMap map = new SharedMap(typeof(T));
		T data = new T();
		map.Read(data);
		set(data);
		map.Write(data);
	}

	public static T Peek<T>() where T : new()
	{
		T data = new T();
		new SharedMap(typeof(T)).Read(data);
		return data;
	}

	/// <summary>The datagrams that arrive on the port while the action runs, or after it, as text.</summary>
	public static string Receive(int port, Action action, int count = 1, int timeout = 3000)
	{
		using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
		{
			listener.Client.ReceiveTimeout = timeout;
			action();
			IPEndPoint sender = null;
			return string.Join("|", Enumerable.Range(0, count).Select(i => Encoding.UTF8.GetString(listener.Receive(ref sender))));
		}
	}

	/// <summary>Answers the newest modal dialog, once it shows: one opened inside another too.</summary>
	public static void Answer(Action<Form> answer)
	{
		Timer timer = new Timer { Interval = 50 };
		timer.Tick += (sender, e) =>
		{
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
			if (dialog != null)
			{
				timer.Dispose();
				answer(dialog);
			}
		};
		timer.Start();
	}

	public static T Control<T>(Form dialog, string name) where T : Control
	{
		return (T)dialog.Controls.Find(name, true).Single();
	}

	/// <summary>
	/// Starts the built program from a copy in the data folder, which is then its own folder, with
	/// the panel's arguments.
	/// </summary>
	public static Process StartProgram(Type form, params string[] args)
	{
		string bin = Path.GetDirectoryName(form.Assembly.Location);
		string program = Path.GetFileName(form.Assembly.Location);
		foreach (string file in new[] { program, "Utility.dll", "PerpetuumSoft.Instrumentation.dll" })
		{
			File.Copy(Path.Combine(bin, file), ApplicationSettings.dataFilePath + file, true);
		}
		return Process.Start(new ProcessStartInfo("mono", "\"" + ApplicationSettings.dataFilePath + program + "\" " + string.Join(" ", args)) { UseShellExecute = false });
	}

	/// <summary>The twelve arguments, counting the program, of instrument 3 on panel Main.</summary>
	public static readonly string[] PanelArguments = { "run", "tag", "Main", "3", "1", "1", "0", "0", "0", "False", "True" };

	/// <summary>Writes the panel's section of the config file.</summary>
	public static void PanelConfig(string settings)
	{
		File.WriteAllText(ApplicationSettings.dataFilePath + StartUp.configFileName, "[Main]\n" + settings);
	}

	/// <summary>Waits until the top-level window of the given geometry shows, as xwininfo lists it.</summary>
	public static bool WindowShows(string geometry, int seconds = 20)
	{
		for (int i = 0; i < seconds * 4; i++)
		{
			Process xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -children") { UseShellExecute = false, RedirectStandardOutput = true });
			if (xwininfo.StandardOutput.ReadToEnd().Contains(geometry))
			{
				return true;
			}
			System.Threading.Thread.Sleep(250);
		}
		return false;
	}
}
