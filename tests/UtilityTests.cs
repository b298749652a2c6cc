/*
 * Tests for the utility layer: the instrument ini file, command-line and config parsing,
 * bus-powered switching, unit conversions, the datagram link and shared memory maps. Several tests
 * first put values into a shared map through Harness and then call the class's read, so the put
 * must come first.
 */
using System.IO;
using System.Linq;
using MemoryMap;
using Utility;
using Xunit;

public class UtilityTests
{
	public UtilityTests()
	{
		// xUnit builds a new instance for each test, so every test gets its own empty
		// instrument.ini.
		ApplicationSettings.iniPathInstrument = Harness.NewDataFolder() + "instrument.ini";
	}

	[Fact]
	public void IniReadsNullForWhatIsMissingAndNullsDeleteKeyOrSection()
	{
		Assert.Null(IniFiles.ReadInstrumentIni("Location", "X"));
		IniFiles.WriteInstrumentIni("Location", "X", "37");
		IniFiles.WriteInstrumentIni("Location", "Y", "41");
		IniFiles.WriteInstrumentIni("Size", "scale", "1.5");
		// Lowercase section and key overwrite Location/X, so names must match without regard to
		// case.
		IniFiles.WriteInstrumentIni("location", "x", "38");
		Assert.Equal("38", IniFiles.ReadInstrumentIni("Location", "X"));
		Assert.Null(IniFiles.ReadInstrumentIni("Location", "scale"));
		// A null value deletes only that key; X keeps 38.
		IniFiles.WriteInstrumentIni("Location", "Y", null);
		Assert.Null(IniFiles.ReadInstrumentIni("Location", "Y"));
		Assert.Equal("38", IniFiles.ReadInstrumentIni("Location", "X"));
		// A null key deletes the whole Location section, while Size stays.
		IniFiles.WriteInstrumentIni("Location", null, null);
		Assert.Null(IniFiles.ReadInstrumentIni("Location", "X"));
		Assert.Equal("1.5", IniFiles.ReadInstrumentIni("Size", "scale"));
	}

	[Fact]
	public void ParseCommandLineTakesThePanelArgumentsAndItsConfigSection()
	{
		// Both sections set InterfacePort; the expected 6000 shows that only the section named by
		// the panel arguments, Main, is read.
		File.WriteAllText(ApplicationSettings.dataFilePath + StartUp.configFileName, "[Other]\nInterfacePort=1\n[Main]\nInterfaceAddress=127.0.0.2\nInterfacePort=6000\nLighting=2D-Panel\nNightMode=True\nShowBezel=False\n");
		StartUp.parseCommandLine(new[] { "program" }.Concat(Harness.PanelArguments).ToArray());
		Assert.Equal(new object[] { "Main", "3", true, "127.0.0.2", 6000, "2D-Panel", true, false, 500 }, new object[] { InstrumentSettings.panelName, InstrumentSettings.instrumentNumber, InstrumentSettings.lockInstrument, InstrumentSettings.interfaceIPAddress, InstrumentSettings.interfacePortNumber, InstrumentSettings.instrumentLighting, InstrumentSettings.enableNightMode, InstrumentSettings.showBezel, InstrumentSettings.valueReadInterval });
	}

	[Fact]
	public void SwitchedOnByDefaultOrByTheAvionicsBusWhenBusPowered()
	{
		PowerUtils.initialize();
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
		AcfSystemsData.read();
		// With the bus at 0, only the (false, true) case reports on.
		Assert.Equal(new[] { true, false, false }, new[] { PowerUtils.IsSwitchedOn(false, true), PowerUtils.IsSwitchedOn(true, false), PowerUtils.IsSwitchedOn(false, false) });
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		AcfSystemsData.read();
		// Once the bus is on, (true, false) turns on while (false, false) stays off.
		Assert.Equal(new[] { true, false }, new[] { PowerUtils.IsSwitchedOn(true, false), PowerUtils.IsSwitchedOn(false, false) });
	}

	[Fact]
	public void ConversionsGiveCelsiusKilogramsAndKnots()
	{
		// Water boils at 212 °F, which is 100 °C.
		Assert.Equal(100, Conv.DEGFtoDEGC(212), 9);
		Assert.Equal(3.03, Conv.GALtoKGJetA1(1), 2);
		// 1852 m per 3600 s is one nautical mile per hour, exactly one knot.
		Assert.Equal(1, Conv.MPStoKNOTS(1852.0 / 3600.0), 9);
	}

	[Fact]
	public void LinkSendsTheTextAsOneDatagram()
	{
		Assert.Equal("XPDR1200", Harness.Receive(5000, () => InstrumentLink.send("XPDR1200")));
	}

	[Fact]
	public void MapWrittenThroughOneHandleIsReadThroughAnotherAndAPressIsRemoved()
	{
		// A separate SharedMap handle writes before MiscData opens its own.
		new SharedMap(typeof(MiscData.Fields)).Write(new MiscData.Fields { Simulator = "Generic" });
		Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = "FuelFlow+");
		MiscData.openOrCreate();
		MiscData.read();
		ButtonData.openOrCreate();
		ButtonData.getButtonPress();
		Assert.Equal("Generic", MiscData.data.Simulator);
		Assert.Equal("FuelFlow+", ButtonData.data.ButtonPressed);
		ButtonData.removeButtonPress();
		// After removal, the map reads back an empty string.
		Assert.Equal(string.Empty, Harness.Peek<ButtonData.Fields>().ButtonPressed);
	}
}
