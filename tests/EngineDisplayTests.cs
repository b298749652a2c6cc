/*
 * Drives the engine display form through its value, refresh and elapsed-second timer handlers,
 * with values put into the simulator memory maps, and checks the sliders, digit texts and groups
 * on its face. Running writes the given keys into the form's PressureTempUnits ini section before
 * showing it. It then powers the form, reads once and steps ten times, so each needle sits on its
 * target. Unit settings, simulator name and tank size change how readings are converted, and mouse
 * handlers are pressed on named switches to test the cockpit controls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Model.Specialized;
using Utility;
using Xunit;

public class EngineDisplayTests : EveryProgramTests<InstrumentForm>
{
	protected override Size BaseSize => new Size(580, 900);
	protected override string WheelHandler => "InstrumentForm_MouseWheel";
	protected override string KeyHandler => "InstrumentForm_KeyDown";
	protected override string DeactivateHandler => "InstrumentForm_Deactivate";
	protected override string ExitHandler => "exitToolStripMenuItem_Click";
	protected override string EvaluationHandler => "LicenceDelayTimer_Tick";
	protected override string LockItem => "lockToolStripMenuItem";
	protected override string ResetItem => "resizeToolStripMenuItem";

	private const string Read = "tmrValueRate_Tick";
	private const string Step = "tmrRefresh_Tick";

	private static double Value(Form form, string slider) => Harness.Element<Slider>(form, slider).Value;

	/// <summary>The form with these settings in its ini, shown and powered, after one read and all its steps.</summary>
	private static InstrumentForm Running(string settings = "")
	{
		InstrumentForm form = new InstrumentForm();
		// The ini must be written after construction, which sets iniPathInstrument, and before
		// Show, which reads it.
		File.WriteAllText(ApplicationSettings.iniPathInstrument, "[PressureTempUnits]\n" + settings);
		form.Show();
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		Harness.Raise(form, Read);
		Harness.Raise(form, Step, 10);
		return form;
	}

	[Fact]
	public void StandaloneStartOpensAtItsSavedPlaceAndTakesTheCockpitButton()
	{
		// The standalone ini puts the window at 37,41 with zoom 0.5. The cockpit button set before
		// start must be taken by the program and cleared to empty, which the loop waits for for up
		// to forty times 250 ms.
		File.WriteAllText(ApplicationSettings.dataFilePath + "_AccuSim.ini", "[configuration]\nlocationX=37\nlocationY=41\n[zoom]\n1=0.5\n");
		Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = "FuelFlow+");
		Process program = Harness.StartProgram(typeof(InstrumentForm));
		try
		{
			Assert.True(Harness.WindowShows("+37+41"));
			for (int i = 0; i < 40 && Harness.Peek<ButtonData.Fields>().ButtonPressed != string.Empty; i++)
			{
				System.Threading.Thread.Sleep(250);
			}
			Assert.Equal(string.Empty, Harness.Peek<ButtonData.Fields>().ButtonPressed);
		}
		finally
		{
			program.Kill();
		}
	}

	[Fact]
	public void PanelStartUsesThePanelIniAndConfigAndHidesExit()
	{
		// Index 3 is where parseCommandLine takes the panel name from, so the config section is
		// named for whatever this test process was started with.
		string panel = Environment.GetCommandLineArgs().ElementAtOrDefault(3) ?? string.Empty;
		File.WriteAllText(ApplicationSettings.dataFilePath + StartUp.configFileName, "[" + panel + "]\nReadInterval=250\n");
		using (InstrumentForm form = Harness.Show<InstrumentForm>())
		{
			// A panel start names the ini _panel_instrumentNumber.ini and takes the read interval
			// of 250 from the config section.
			Assert.Equal(ApplicationSettings.dataFilePath + "_" + panel + "_" + InstrumentSettings.instrumentNumber + ".ini", ApplicationSettings.iniPathInstrument);
			Assert.False(Harness.Item(form, "exitToolStripMenuItem").Available);
			Assert.Equal(250, ((Timer)Harness.Get(form, "tmrValueRate")).Interval);
		}
	}

	[Fact]
	public void LiveDisplayShowsEngineFuelElectricDateAndTime()
	{
		Harness.Put<EngineData.Fields>(data => { data.Torque1 = 8000; data.InterTurbineTemp1 = 700; data.N1Percent1 = 95; data.OilTemp1 = 80; data.OilPress1 = 100; data.RPMProp1 = 1900; });
		Harness.Put<FuelData.Fields>(data => { data.FuelQty1 = 198.35000610351562 / 2; data.FuelQty2 = 198.35000610351562 / 4; data.FuelFlow1 = 20; });
		Harness.Put<AcfSystemsData.Fields>(data => { data.Generator1Amps = 40; data.Generator2Amps = 41; data.Bus1Volts = 28; data.Bus2Volts = 27; });
		Harness.Put<EnviroData.Fields>(data => { data.OutsideTempC = 15; data.CurrentDay = 5; data.CurrentMonth = 11; data.LocalTimeHours = 9; data.LocalTimeMinutes = 5; });
		using (InstrumentForm form = Running())
		{
			string[] sliders = { "TQSlider", "ITTSlider", "N1PSlider", "Fuel1SLD", "Fuel2SLD", "OilTSLD", "OilPSLD", "RPMSlider", "AMBTSensor", "LAMPSlider", "RAMPSlider", "LVOLTSlider", "RVOLTSlider" };
			// Torque is divided by 100 (8000 gives 80). Fuel sliders are a percentage of
			// 198.35000610351562: half of it gives 50 and a quarter gives 25.
			double[] expected = { 80, 700, 95, 50, 25, 80, 100, 1900, 15, 40, 41, 28, 27 };
			Assert.Equal(expected, sliders.Select(slider => Math.Round(Value(form, slider), 6)));
			// The total converts the summed gallons to kilograms of Jet A1 and then multiplies by
			// 2.2.
			Assert.Equal(Conv.GALtoKGJetA1(198.35000610351562 * 3 / 4) * 2.200000047683716, Value(form, "FuelTotalText"), 3);
			Assert.Equal(Conv.GALtoKGJetA1(20) * 2.200000047683716, Value(form, "FFLSlider"), 6);
			// Day and month are shown with two decimals (5 gives "05.00"), and the time as hh:mm.
			Assert.Equal(new[] { "05.00", "11.00", "09:05" }, new[] { "DateTEXT1", "DateTEXT2", "TimeTEXT1" }.Select(digits => Harness.Element<Digits>(form, digits).Text));
		}
	}

	[Fact]
	public void NeedleStepsATenthOfTheGapAndANewReadingStartsFromWhereItIs()
	{
		Harness.Put<EngineData.Fields>(data => data.Torque1 = 8000);
		using (InstrumentForm form = Running())
		{
			Harness.Put<EngineData.Fields>(data => data.Torque1 = 4000);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step);
			// After the needle reached 80, a reading of 4000 sets a target of 40 and a step of -4,
			// so one step gives 76.
			Assert.Equal(76, Value(form, "TQSlider"), 6);
			Harness.Put<EngineData.Fields>(data => data.Torque1 = 7600);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 3);
			// A reading of 7600 is 76, where the needle already is: the gap is 0, so three steps
			// leave it at 76.
			Assert.Equal(76, Value(form, "TQSlider"), 6);
		}
	}

	[Fact]
	public void FahrenheitSettingsAndTheGenericSimulatorConvertTheReadings()
	{
		Harness.Put<EngineData.Fields>(data => { data.InterTurbineTemp1 = 1292; data.OilTemp1 = 212; });
		Harness.Put<FuelData.Fields>(data => { data.FuelQty1 = 100; data.FuelQty2 = 50; data.FuelFlow1 = 0.01; });
		Harness.Put<MiscData.Fields>(data => data.Simulator = "Generic");
		using (InstrumentForm form = Running("ITTSlider=DEGF\nTempUnits=DEGF\nTank=100\n"))
		{
			// With DEGF, Fahrenheit is converted to Celsius: (1292 - 32) × 5 / 9 = 700 and (212 -
			// 32) × 5 / 9 = 100.
			Assert.Equal(700, Value(form, "ITTSlider"), 6);
			Assert.Equal(100, Value(form, "OilTSLD"), 6);
			Assert.Equal(36.54485046863556, Value(form, "Fuel1SLD"), 6);
			// Under the Generic simulator no gallon conversion is applied: the total is 150 × 2.2,
			// and the flow is 0.01 × 2.2 × 3600 per hour, which is 79.2.
			Assert.Equal(150 * 2.200000047683716, Value(form, "FuelTotalText"), 6);
			Assert.Equal(0.01 * 2.200000047683716 * 3600, Value(form, "FFLSlider"), 6);
		}
	}

	[Fact]
	public void FuelUsedAddsTheFlowEachSecondAndResetsByDc2AndTheCockpitButton()
	{
		Harness.Put<MiscData.Fields>(data => data.Simulator = "Generic");
		// The flow is chosen so that FFLSlider reads 360 an hour, which is 0.1 a second.
		Harness.Put<FuelData.Fields>(data => data.FuelFlow1 = 360 / (2.200000047683716 * 3600));
		using (InstrumentForm form = Running())
		{
			Harness.Raise(form, Read);
			Assert.True(((Timer)Harness.Get(form, "tmrElapsedSec")).Enabled);
			Harness.Raise(form, "tmrElapsedSec_Tick", 10);
			Harness.Raise(form, Read);
			// Ten elapsed-second ticks at 0.1 a second make fuel used 1, which shows on the next
			// read.
			Assert.Equal(1, Value(form, "TimerSlider"), 6);
			Harness.Press(form, "widgetInstrument1_MouseDown", "switchDC2");
			Harness.Raise(form, Read);
			Assert.Equal(0, Value(form, "TimerSlider"));
			Harness.Raise(form, "tmrElapsedSec_Tick");
			Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = "FuelFlow+");
			Harness.Raise(form, Read, 2);
			Assert.Equal(0, Value(form, "TimerSlider"));
			// The cockpit button also resets fuel used, and the read clears the button back to
			// empty.
			Assert.Equal(string.Empty, Harness.Peek<ButtonData.Fields>().ButtonPressed);
		}
	}

	[Fact]
	public void EnduranceIsTheTotalOverTheFlowInHoursAndMinutes()
	{
		Harness.Put<MiscData.Fields>(data => data.Simulator = "Generic");
		Harness.Put<FuelData.Fields>(data => { data.FuelQty1 = 750 / 2.200000047683716; data.FuelQty2 = 750 / 2.200000047683716; });
		using (InstrumentForm form = Running())
		{
			Harness.Element<Slider>(form, "FFLSlider").Value = 410;
			Harness.Raise(form, Read);
			// Endurance is (750 + 750) / 410 = 3.6585 hours, which is 3 h 39.5 min; the minutes
			// are truncated to "03:39".
			Assert.Equal("03:39", Harness.Element<Digits>(form, "ETEXT1").Text);
			Harness.Element<Slider>(form, "FFLSlider").Value = 0;
			Harness.Raise(form, Read);
			// A flow of 0 gives "00:00".
			Assert.Equal("00:00", Harness.Element<Digits>(form, "ETEXT1").Text);
		}
	}

	[Fact]
	public void PowerCoverShowsWhileSwitchedOffAndGatesTheSwitchesAndLights()
	{
		Harness.Put<AnnunciatorData.Fields>(data => data.Engine1Chip = 1);
		using (InstrumentForm form = Running("BatterySwitch=True\nGenerator2Switch=False\n"))
		{
			Assert.False(Harness.Element<Group>(form, "BACKG_BEZEL2").Visible);
			Assert.Equal(1, Value(form, "WnCTEXT"));
			Harness.Press(form, "widgetInstrument1_MouseDown", "switchDC1");
			Harness.Press(form, "widgetInstrument1_MouseDown", "switchBAT");
			// While the mouse is held on DC1 and BAT, CCStatus and PSTSlider read 1, and releasing
			// it returns them to 0.
			Assert.Equal(new[] { 1.0, 1 }, new[] { Value(form, "CCStatus"), Value(form, "PSTSlider") });
			Harness.Call(form, "widgetInstrument1_MouseUp", form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.Equal(new[] { 0.0, 0 }, new[] { Value(form, "CCStatus"), Value(form, "PSTSlider") });
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Read);
			Assert.True(Harness.Element<Group>(form, "BACKG_BEZEL2").Visible);
			Assert.Equal(0, Value(form, "WnCTEXT"));
			Harness.Press(form, "widgetInstrument1_MouseDown", "switchDC1");
			// With power off, the cover group is shown, the chip light goes out and a switch press
			// leaves CCStatus at 0.
			Assert.Equal(0, Value(form, "CCStatus"));
		}
	}

	[Fact]
	public void SettingsDialogSavesOnOkNotOnCancelAndTheFormRereadsIt()
	{
		Harness.Put<FuelData.Fields>(data => data.FuelQty1 = 50);
		using (InstrumentForm form = Running())
		{
			Harness.Answer(dialog => Harness.Control<Button>(dialog, "cancelButton").PerformClick());
			Harness.Item(form, "settingToolStripMenuItem").PerformClick();
			Assert.Null(IniFiles.ReadInstrumentIni("PressureTempUnits", "Tank"));
			Harness.Answer(dialog =>
			{
				Harness.Control<ComboBox>(dialog, "ittUnitComboBox").SelectedItem = "DEGF";
				Harness.Control<NumericUpDown>(dialog, "tankNumericUpDown").Value = 100;
				Harness.Control<Button>(dialog, "okButton").PerformClick();
			});
			Harness.Item(form, "settingToolStripMenuItem").PerformClick();
			Assert.Equal("DEGF", IniFiles.ReadInstrumentIni("PressureTempUnits", "ITTSlider"));
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 10);
			// The saved tank of 100 makes FuelQty1 50 read as 50 percent.
			Assert.Equal(50, Value(form, "Fuel1SLD"), 6);
		}
	}

	[Fact]
	public void ScaleItemHidesTheScaleAndShowsItAgainAndIsSaved()
	{
		using (InstrumentForm form = Harness.Show<InstrumentForm>())
		{
			Harness.Item(form, "showScaleTicksToolStripMenuItem").PerformClick();
			Assert.False(Harness.Element<Group>(form, "BACKG_BEZEL").Visible);
		}
		using (InstrumentForm form = Harness.Show<InstrumentForm>())
		{
			// A second form reads the hidden scale back from the ini. After showing the scale
			// again, the test expects no showBezel key in InstrumentBezel.
			Assert.False(Harness.Element<Group>(form, "BACKG_BEZEL").Visible);
			Harness.Item(form, "showScaleTicksToolStripMenuItem").PerformClick();
			Assert.True(Harness.Element<Group>(form, "BACKG_BEZEL").Visible);
			Assert.Null(IniFiles.ReadInstrumentIni("InstrumentBezel", "showBezel"));
		}
	}

	[Fact]
	public void DaytimeLightingShowsTheNightBaseWhenDark()
	{
		InstrumentSettings.instrumentLighting = "Daytime";
		InstrumentSettings.enableNightMode = true;
		Harness.Put<EnviroData.Fields>(data => data.IsDark = 1);
		using (InstrumentForm form = Running())
		{
			Harness.Element<Group>(form, "LIGbase2").Visible = false;
			Harness.Raise(form, Read);
			// With Daytime lighting, night mode enabled and IsDark set, each read shows LIGbase2
			// again, even after it was hidden by hand.
			Assert.True(Harness.Element<Group>(form, "LIGbase2").Visible);
		}
	}
}
