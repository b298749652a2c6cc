/*
 * Drives the attitude director form through its read and step timer handlers, with values put into
 * the simulator memory maps, and checks the sliders, lights and groups on its face. Running gives
 * most tests a powered form that has done one read and ten steps, so the elements sit on their
 * targets. The overrides pass this form's handler and menu item names and its base size to the
 * shared EveryProgramTests tests. Hidden element names are the digit tokens that StringTable.am
 * returns for its ids.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using Utility;
using Xunit;

public class AttitudeDirectorTests : EveryProgramTests<InstrumentPanel>
{
	protected override Size BaseSize => new Size(320, 320);
	protected override string WheelHandler => "scroll_MouseWheel";
	protected override string KeyHandler => "IndicatorKeyDown";
	protected override string DeactivateHandler => "InstrumentPanel_Deactivate";
	protected override string ExitHandler => "exitToolStripMenuItem_Click";
	protected override string EvaluationHandler => "enableTimer_Tick";
	protected override string LockItem => "toggleLock";
	protected override string ResetItem => "resetZoomToolStripMenuItem";

	/// <summary>
	/// The handler that reads the maps and sets new targets; Step moves the elements one increment
	/// toward those targets.
	/// </summary>
	private const string Read = "readTimer_Tick";
	private const string Step = "animationTimer_Tick";
	private static readonly string flightDirector = StringTable.am(1823913869);
	private static readonly string overlay = StringTable.am(1823913976);

	/// <summary>
	/// Rounded to six places so that small floating-point errors in the scaling (such as -2.5 from
	/// HDEF 1) still compare equal.
	/// </summary>
	private static double Value(Form form, string slider) => Math.Round(Harness.Element<Slider>(form, slider).Value, 6);

	private static bool Shown(Form form, string group) => Harness.Element<Group>(form, group).Visible;

	/// <summary>The form shown and powered, after one read and its steps.</summary>
	private static InstrumentPanel Running()
	{
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		InstrumentPanel form = Harness.Show<InstrumentPanel>();
		Harness.Raise(form, Read);
		// Ten steps land exactly on the target, because each read fixes a step of a tenth of the
		// gap. From 0 toward a target of -3, each step is -0.3, and ten steps reach -3.
		Harness.Raise(form, Step, 10);
		return form;
	}

	[Fact]
	public void StandaloneStartUsesItsOwnIniAndStartsBothTimers()
	{
		using (InstrumentPanel form = Harness.Show<InstrumentPanel>())
		{
			// With no panel arguments, the form uses its own ini in dataFilePath. dataFilePath
			// already ends with a separator, so the expected path carries a doubled one.
			Assert.Equal(ApplicationSettings.dataFilePath + "\\ArtificialHorizonInstrument.ini", ApplicationSettings.iniPathInstrument);
			Assert.True(Harness.Item(form, "exitToolStripMenuItem").Available);
			Assert.True(((Timer)Harness.Get(form, "animationTimer")).Enabled);
			Assert.True(((Timer)Harness.Get(form, "readTimer")).Enabled);
		}
	}

	[Fact]
	public void PanelStartOpensWhereThePanelsOwnIniSays()
	{
		// ReadInterval goes into the panel's config section, and the panel's own ini places the
		// window at 37,41 at half scale. The started process is killed in finally so that it
		// cannot outlive a failed assert.
		Harness.PanelConfig("ReadInterval=250\n");
		File.WriteAllText(ApplicationSettings.dataFilePath + "MainInstrument3.ini", "[Location]\nX=37\nY=41\n[Size]\nscale=0.5\n");
		Process program = Harness.StartProgram(typeof(InstrumentPanel), Harness.PanelArguments);
		try
		{
			Assert.True(Harness.WindowShows("+37+41"));
		}
		finally
		{
			program.Kill();
		}
	}

	[Fact]
	public void LiveDisplayShowsThePilotStationsAttitudeDirectorAndAnnunciators()
	{
		Harness.Put<FlightData.Fields>(data => { data.PitchPilot = 3; data.RollPilot = 10; data.Slip = 0.2; data.DHBugPilot = 200; data.RadioAltPilot = 150; });
		Harness.Put<AutoPilotData.Fields>(data => { data.FlightDirectorPitch = 5; data.FlightDirectorRoll = 7; data.FlightDirectorMode = 1; data.AutoPilotOn = 1; data.ApproachHold = 1; data.NavHold = 1; data.YawDamper = 1; data.AltitudeHold = 1; data.HeadingHold = 1; });
		Harness.Put<HSIData.Fields>(data => { data.HDEFPilot = 1; data.VDEFPilot = -1; data.TFPilot = 1; data.GSPilot = 1; data.SRCPilot = 2; });
		using (InstrumentPanel form = Running())
		{
			string[] sliders = { "Pitch", "Roll", "SlipBall", "FDPitchG", "FDRollG", "DHBugPointer", "RadioAltDigital", "AttDisplayFlag", "HDEF", "VDEF", "TSignal" };
			// Expected values traced: pitch and roll are inverted (3 gives -3), FDPitchG is
			// director pitch less aircraft pitch (5 - 3 = 2), and HDEF and VDEF are scaled by -2.5
			// (1 gives -2.5, -1 gives 2.5).
			Assert.Equal(new[] { -3, -10, 0.2, 2, 7, 200, 150, 1, -2.5, 2.5, 1 }, sliders.Select(slider => Value(form, slider)));
			string[] lights = { StringTable.am(1823913566), StringTable.am(1823913943), StringTable.am(1823913947), "ApproachON", "NAVON", "YawDamperSignalIndicator", "ALTON", "SRCON" };
			Assert.Equal(new[] { 1.0, 1, 2, 1, 1, 1, 1, 1 }, lights.Select(slider => Value(form, slider)));
			Assert.True(Shown(form, flightDirector));
			Assert.False(Shown(form, overlay));
			// Turning avionics power off takes effect on the next read alone, with no steps, and
			// it shows the overlay group.
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Read);
			Assert.True(Shown(form, overlay));
		}
	}

	[Fact]
	public void ElementsStepATenthOfTheGapAndANewReadingStartsFromWhereTheyAre()
	{
		Harness.Put<FlightData.Fields>(data => data.PitchPilot = 10);
		InstrumentPanel form = Harness.Show<InstrumentPanel>();
		using (form)
		{
			Harness.Raise(form, Read);
			Harness.Raise(form, Step);
			// PitchPilot 10 sets a target of -10, and one step moves a tenth of the gap from 0,
			// giving -1.
			Assert.Equal(-1, Value(form, "Pitch"));
			Harness.Put<FlightData.Fields>(data => data.PitchPilot = 0);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step);
			// The new reading of 0 starts from -1, not from the old target. The gap of 1 gives a
			// step of 0.1, so the slider lands at -0.9.
			Assert.Equal(-0.9, Value(form, "Pitch"));
		}
	}

	[Fact]
	public void CustomSimulatorScalesSlipInvertsGlideSlopeAndShowsTheDirectorForAnyMode()
	{
		Harness.Put<MiscData.Fields>(data => data.Simulator = StringTable.am(1823913738));
		Harness.Put<FlightData.Fields>(data => data.Slip = 0.2);
		Harness.Put<AutoPilotData.Fields>(data => data.FlightDirectorMode = 2);
		using (InstrumentPanel form = Running())
		{
			// For this simulator token, slip is scaled by -15.875, so 0.2 becomes -3.175.
			Assert.Equal(-3.175, Value(form, "SlipBall"));
			Assert.Equal(new[] { 1.0, 1 }, new[] { StringTable.am(1823913566), StringTable.am(1823913943) }.Select(slider => Value(form, slider)));
			Assert.True(Shown(form, flightDirector));
			Harness.Put<HSIData.Fields>(data => data.GSPilot = 1);
			Harness.Put<AutoPilotData.Fields>(data => data.FlightDirectorMode = 0);
			Harness.Raise(form, Read);
			// With GSPilot at 1, the two token lights read 0 for this simulator, where they read 1
			// while it was 0. Director mode 0 hides the flight director, which mode 2 had shown.
			Assert.Equal(new[] { 0.0, 0 }, new[] { StringTable.am(1823913566), StringTable.am(1823913943) }.Select(slider => Value(form, slider)));
			Assert.False(Shown(form, flightDirector));
		}
	}

	[Fact]
	public void DecisionHeightAlertIsRaisedBelowTheBugOnlyWhenTheAltitudeChanges()
	{
		Harness.Put<FlightData.Fields>(data => { data.DHBugPilot = 200; data.RadioAltPilot = 150; });
		using (InstrumentPanel form = Running())
		{
			Assert.Equal(1, Value(form, "AttDisplayFlag"));
			Harness.Put<FlightData.Fields>(data => data.DHBugPilot = 100);
			Harness.Raise(form, Read);
			// Moving the bug to 100 while the radio altitude stays at 150 leaves the flag at 1:
			// the flag is only reevaluated when the altitude changes.
			Assert.Equal(1, Value(form, "AttDisplayFlag"));
			Harness.Put<FlightData.Fields>(data => { data.DHBugPilot = 200; data.RadioAltPilot = 1; });
			Harness.Raise(form, Read);
			// An altitude change to 1, with the bug back at 200, gives a flag of 0.
			Assert.Equal(0, Value(form, "AttDisplayFlag"));
		}
	}

	[Fact]
	public void SettingsDialogSavesOnOkNotOnCancelAndTheFormRereadsIt()
	{
		Harness.Put<FlightData.Fields>(data => { data.PitchPilot = 3; data.PitchCopilot = 4; });
		Harness.Put<HSIData.Fields>(data => data.SRCCopilot = 2);
		Harness.Put<AutoPilotData.Fields>(data => data.FlightDirectorMode = 1);
		using (InstrumentPanel form = Running())
		{
			Harness.Answer(dialog => Harness.Control<Button>(dialog, "cancelButton").PerformClick());
			Harness.Item(form, "settingsToolStripMenuItem").PerformClick();
			// Cancel writes nothing, so the Simming key stays absent.
			Assert.Null(IniFiles.ReadInstrumentIni("Simming", "Pilot"));
			Harness.Answer(dialog =>
			{
				Harness.Control<RadioButton>(dialog, "copilotRadioButton").Checked = true;
				Harness.Control<CheckBox>(dialog, "showErrorsCheckBox").Checked = false;
				Harness.Control<CheckBox>(dialog, "powerSwitch2CheckBox").Checked = true;
				Harness.Control<Button>(dialog, "okButton").PerformClick();
			});
			Harness.Item(form, "settingsToolStripMenuItem").PerformClick();
			Assert.Equal(StringTable.am(1823912965), IniFiles.ReadInstrumentIni("Simming", "Pilot"));
			Assert.False(Shown(form, flightDirector));
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 10);
			// After OK with copilot chosen, the form reads copilot values: PitchCopilot 4 gives
			// -4, and the third token light takes SRCCopilot 2. With the second power switch
			// ticked, power off no longer shows the overlay.
			Assert.Equal(new[] { -4.0, 2 }, new[] { Value(form, "Pitch"), Value(form, StringTable.am(1823913947)) });
			Assert.False(Shown(form, overlay));
		}
	}
}
