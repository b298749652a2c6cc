using System;
using System.IO;

namespace Utility
{
	/// <summary>
	/// Where the instrument ini files live. dataFilePath ends with a separator, because the forms
	/// append file names straight to it; iniPathInstrument is set by each form.
	/// </summary>
	public static class ApplicationSettings
	{
		public static string dataFilePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		public static string iniPathInstrument;
	}

	/// <summary>
	/// The settings that StartUp.parseCommandLine fills from a panel's arguments and config section,
	/// with the defaults that a standalone instrument runs with.
	/// </summary>
	public static class InstrumentSettings
	{
		public static int valueReadInterval = 500;
		public static int defaultStepping = 10;
		public static bool showBezel = true;
		public static string interfaceIPAddress = "127.0.0.1";
		public static int interfacePortNumber = 5000;
		public static bool lockInstrument;
		public static bool enableNightMode;
		public static string instrumentLighting = string.Empty;
		public static string panelName = string.Empty;
		public static string instrumentNumber = string.Empty;
		// The licence flag. Nothing sets it, so the evaluation timer of every instrument stays in force.
		public static bool instrumentLicensed;
	}

	public static class StartUp
	{
		/// <summary>The panels' config file in dataFilePath, one section a panel.</summary>
		public const string configFileName = "PanelConfig.ini";

		/// <summary>
		/// args[0] is the program, then 1 Command, 2 Tag, 3 PanelName, 4 InstrumentNumber,
		/// 5 SectionOnPanel, 6 GroupPageNumber, 7 X, 8 Y, 9 PF4Mode, 10 HideMenu, 11 locked. The panel's
		/// section of the config file then gives the interface, lighting, bezel and read interval;
		/// missing arguments and keys keep the defaults.
		/// </summary>
		public static void parseCommandLine(string[] args)
		{
			if (args.Length > 3)
			{
				InstrumentSettings.panelName = args[3];
			}
			if (args.Length > 4)
			{
				InstrumentSettings.instrumentNumber = args[4];
			}
			if (args.Length > 11)
			{
				InstrumentSettings.lockInstrument = bool.TryParse(args[11], out bool locked) && locked;
			}
			string config = ApplicationSettings.dataFilePath + configFileName;
			string Value(string key) => IniFiles.ReadIni(config, InstrumentSettings.panelName, key);
			InstrumentSettings.interfaceIPAddress = Value("InterfaceAddress") ?? InstrumentSettings.interfaceIPAddress;
			if (Value("InterfacePort") != null)
			{
				InstrumentSettings.interfacePortNumber = int.Parse(Value("InterfacePort"));
			}
			InstrumentSettings.instrumentLighting = Value("Lighting") ?? InstrumentSettings.instrumentLighting;
			if (Value("NightMode") != null)
			{
				InstrumentSettings.enableNightMode = bool.Parse(Value("NightMode"));
			}
			if (Value("ShowBezel") != null)
			{
				InstrumentSettings.showBezel = bool.Parse(Value("ShowBezel"));
			}
			if (Value("ReadInterval") != null)
			{
				InstrumentSettings.valueReadInterval = int.Parse(Value("ReadInterval"));
			}
		}
	}
}
