/*
 * Runs the shared tests on HsiForm and tests its own behaviour. Each test writes the shared memory
 * maps as a simulator would, raises the read-timer handler and then the step-timer handler by
 * hand, and checks the widget's elements. Elements, ini sections, keys and button names come from
 * Token, so the tests use the same strings as the form. Running writes the standalone ini, powers
 * the avionics and shows the form after one read and ten steps. Press puts a button name on the
 * button map and reads it, as a cockpit press would. Some tests catch the form's UDP datagrams,
 * and one starts the built program.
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
using Label = PerpetuumSoft.Instrumentation.Model.Label;

public class HsiTests : EveryProgramTests<HsiForm>
{
	protected override Size BaseSize => new Size(320, 320);
	protected override string WheelHandler => "MouseWheelHandler";
	protected override string KeyHandler => "nD_KeyDown";
	protected override string DeactivateHandler => "HsiForm_Deactivate";
	protected override string ExitHandler => "mnuClose_Click";
	protected override string EvaluationHandler => "LicenseWatermark";
	protected override string LockItem => "mnuLock";
	protected override string ResetItem => "mnuReset";

	/// <summary>
	/// Read takes in the maps and Step moves the sliders toward the values read. The north-crossing
	/// test shows a full turn taking ten steps, which is why Running raises ten.
	/// </summary>
	private const string Read = "timerReadValues_Tick";
	private const string Step = "timerStart_Tick";

	/// <summary>
	/// Turns an id into the string the form uses for that element, file, key or command, through
	/// StringDecoder.ez.
	/// </summary>
	private static string Token(int id) => StringDecoder.ez(id);

	private static T Element<T>(Form form, int id) where T : Element => Harness.Element<T>(form, Token(id));

	private static double Value(Form form, int slider) => Element<Slider>(form, slider).Value;

	/// <summary>The form with these settings in its standalone ini, shown and powered, after one read and its steps.</summary>
	private static HsiForm Running(string settings = "")
	{
		// The ini is written before Show so the form finds these settings when it loads.
		File.WriteAllText(ApplicationSettings.dataFilePath + Token(-1285141378), "[" + Token(-1285140933) + "]\n" + settings);
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		HsiForm form = Harness.Show<HsiForm>();
		Harness.Raise(form, Read);
		Harness.Raise(form, Step, 10);
		return form;
	}

	private static void Press(HsiForm form, int button)
	{
		// The button name goes onto the map through the test's own handle. The read that follows
		// is where the form picks it up.
		Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = Token(button));
		Harness.Raise(form, Read);
	}

	[Fact]
	public void StandaloneStartUsesItsOwnIniAndStartsBothTimers()
	{
		using (HsiForm form = Harness.Show<HsiForm>())
		{
			Assert.Equal(ApplicationSettings.dataFilePath + Token(-1285141378), ApplicationSettings.iniPathInstrument);
			Assert.True(Harness.Item(form, "mnuClose").Available);
			Assert.True(((Timer)Harness.Get(form, "timerStart")).Enabled);
			Assert.True(((Timer)Harness.Get(form, "timerReadValues")).Enabled);
		}
	}

	[Fact]
	public void PanelStartSendsToTheConfiguredPortsForThePanelsSide()
	{
		Harness.PanelConfig("InterfacePort=47011\n");
		// The panel's ini file name is built around the panel name Main and the instrument number
		// 3, matching PanelArguments.
		File.WriteAllText(ApplicationSettings.dataFilePath + Token(-1285141482) + "Main" + Token(-1285141500) + "3" + Token(-1285141493), "[" + Token(-1285140933) + "]\n" + Token(-1285140950) + "=" + Token(-1285140766) + "\n");
		Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = Token(-1285141863));
		Process program = null;
		try
		{
			string value = null;
			// The listener on 47011 is bound first and the one on 47012 inside it, so both are
			// open before the program starts. The inner receive waits up to 30 seconds for the
			// program to come up and send its value; the command then arrives on 47011.
			string command = Harness.Receive(47011, () => value = Harness.Receive(47012, () => program = Harness.StartProgram(typeof(HsiForm), Harness.PanelArguments), timeout: 30000));
			Assert.Equal(Token(-1285141949) + "1", value);
			Assert.Equal(Token(-1285141880), command);
		}
		finally
		{
			// Kill runs in finally so a failed assertion does not leave the started program
			// running.
			program?.Kill();
		}
	}

	[Fact]
	public void LiveDisplayShowsThePilotSideAndThePowerCover()
	{
		Harness.Put<FlightData.Fields>(data => { data.VacuumHeadingPilot = 90; data.GroundSpeed = 10; });
		Harness.Put<AutoPilotData.Fields>(data => data.HeadingSelectedPilot = 45);
		Harness.Put<HSIData.Fields>(data => { data.CRSPilot = 30; data.HDEFPilot = 1.5; data.TFPilot = 1; data.SRCPilot = 1; data.DMEPilot = 1; data.SPDPilot = 100; data.DISPilot = 150; });
		using (HsiForm form = Running(Token(-1285140869) + "=" + Token(-1285140888) + "\n"))
		{
			// Each slider is rounded to six places and compared in order with the inputs above. A
			// heading of 90 shows as -90, and an HDEFPilot of 1.5 reads as 3.
			Assert.Equal(new[] { -90.0, 45, 30, 3, 150, 1, 1 }, new[] { -1285141376, -1285141258, -1285141224, -1285141198, -1285141240, -1285141128, -1285141305 }.Select(slider => Math.Round(Value(form, slider), 6)));
			Assert.Equal(Conv.MPStoKNOTS(10), Value(form, -1285141202));
			Assert.True(Element<Needle>(form, -1285141273).Visible);
			Assert.False(Element<Needle>(form, -1285141290).Visible);
			// With 150 distance at 100 speed the time is 1.5 hours, so the label joins 1 and 30
			// with the separator, each written in the token's format.
			Assert.Equal(1.0.ToString(Token(-1285141998)) + Token(-1285141989) + 30.0.ToString(Token(-1285141998)), Element<Label>(form, -1285141163).Text);
			Assert.False(Element<Group>(form, -1285141011).Visible);
			// Cutting avionics power and reading again shows the cover group, which stayed hidden
			// while powered.
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Read);
			Assert.True(Element<Group>(form, -1285141011).Visible);
		}
	}

	[Fact]
	public void HeadingComesFromTheChosenSourceAndSideForTheNamedSimulatorOnly()
	{
		Harness.Put<FlightData.Fields>(data => { data.VacuumHeadingPilot = 10; data.ElectricHeadingCopilot = 20; });
		using (HsiForm form = Running(Token(-1285140950) + "=" + Token(-1285140766) + "\n" + Token(-1285140869) + "=" + Token(-1285140899) + "\n"))
		{
			Assert.Equal(-10, Value(form, -1285141376), 6);
			// The slider moves from the first field's 10 to the other field's 20 only once the map
			// names this simulator.
			Harness.Put<MiscData.Fields>(data => data.Simulator = Token(-1285142413));
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 10);
			Assert.Equal(-20, Value(form, -1285141376), 6);
		}
	}

	[Fact]
	public void NeedlesTurnTheShortWayRoundAcrossNorth()
	{
		Harness.Put<FlightData.Fields>(data => data.VacuumHeadingPilot = 10);
		using (HsiForm form = Running())
		{
			Harness.Put<FlightData.Fields>(data => data.VacuumHeadingPilot = 200);
			Harness.Raise(form, Read);
			// Going from 10 to 200, turning down through north covers 170 degrees against 190 the
			// other way. One step of 17 therefore lands on 353, shown as -353, and nine more reach
			// 200.
			Harness.Raise(form, Step);
			Assert.Equal(-353, Value(form, -1285141376), 6);
			Harness.Raise(form, Step, 9);
			Assert.Equal(-200, Value(form, -1285141376), 6);
		}
	}

	[Fact]
	public void TimeToStationNeedsSpeedAndDistanceAndCapsAt99Hours()
	{
		using (HsiForm form = Running())
		{
			// Each case gives speed, distance and the label text expected. The first two cases
			// expect the same text and the third a different one.
			foreach (var (speed, distance, expected) in new[] { (1.0, 150.0, Token(-1285142013)), (100, 0, Token(-1285142013)), (5, 999, Token(-1285141970)) })
			{
				Harness.Put<HSIData.Fields>(data => { data.SPDPilot = speed; data.DISPilot = distance; });
				Harness.Raise(form, Read);
				Assert.Equal(expected, Element<Label>(form, -1285141163).Text);
			}
		}
	}

	[Fact]
	public void PointerButtonCyclesTheModesAndTheNeedleFollowsItsSource()
	{
		Harness.Put<NavigationData.Fields>(data => data.N1BRG = 90);
		using (HsiForm form = Running())
		{
			// Four presses of the pointer button give four mode labels in order. A fifth press
			// hides the slider, and after a sixth press plus a read and ten steps it shows the
			// map's N1BRG of 90.
			string[] labels = Enumerable.Range(0, 4).Select(i => { Press(form, -1285141657); return Element<Label>(form, -1285141100).Text; }).ToArray();
			Assert.Equal(new[] { -1285141667, -1285141687, -1285141595, -1285141615 }.Select(Token), labels);
			Assert.True(Element<Slider>(form, -1285141179).Visible);
			Press(form, -1285141657);
			Assert.False(Element<Slider>(form, -1285141179).Visible);
			Press(form, -1285141657);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 10);
			Assert.Equal(90, Value(form, -1285141179), 6);
		}
	}

	[Fact]
	public void CourseAndBugButtonsWrapAndSendTheValueAndCommand()
	{
		Harness.Put<AutoPilotData.Fields>(data => data.HeadingSelectedPilot = 360);
		using (HsiForm form = Running())
		{
			string value = null;
			// With the selected heading at 360, the first button sends 359 as a value on port 5001
			// and its command on port 5000. The second button sends 1.
			string command = Harness.Receive(5000, () => value = Harness.Receive(5001, () => Press(form, -1285141897)));
			Assert.Equal(Token(-1285141916) + "359", value);
			Assert.Equal(Token(-1285141905), command);
			command = Harness.Receive(5000, () => value = Harness.Receive(5001, () => Press(form, -1285141713)));
			Assert.Equal(Token(-1285141780) + "1", value);
			Assert.Equal(Token(-1285141732), command);
			// This third button's name stays on the button map after the read.
			Press(form, -1285141759);
			Assert.Equal(Token(-1285141759), Harness.Peek<ButtonData.Fields>().ButtonPressed);
		}
	}

	[Fact]
	public void SimulatorSetsArcAndPointersUntilACockpitButtonTakesOver()
	{
		Harness.Put<HSIData.Fields>(data => { data.Arc = 1; data.ArrowSGL = 3; });
		using (HsiForm form = Running())
		{
			// Arc and pointer mode come from HSIData until a cockpit button is pressed. After the
			// press the arc slider stays 0 even on a new read.
			Assert.Equal(1, Value(form, -1285141061));
			Assert.Equal(Token(-1285141595), Element<Label>(form, -1285141100).Text);
			Press(form, -1285141521);
			Assert.Equal(0, Value(form, -1285141061));
			Harness.Raise(form, Read);
			Assert.Equal(0, Value(form, -1285141061));
		}
	}

	[Fact]
	public void InfoDialogSavesOnOkNotOnCancelAndTheFormRereadsIt()
	{
		Harness.Put<HSIData.Fields>(data => { data.CRSPilot = 30; data.CRSCopilot = 77; });
		using (HsiForm form = Running())
		{
			// Answer is armed before the click because the dialog is modal: the click returns only
			// once the dialog has closed.
			Harness.Answer(dialog => Harness.Control<Button>(dialog, "btnCancel").PerformClick());
			Harness.Item(form, "mnuSettings").PerformClick();
			// Cancel writes nothing, so the key reads back as null.
			Assert.Null(IniFiles.ReadInstrumentIni(Token(-1285140933), Token(-1285140962)));
			Harness.Answer(dialog =>
			{
				Harness.Control<RadioButton>(dialog, "rdoCopilot").Checked = true;
				Harness.Control<CheckBox>(dialog, "chkOnByDefault").Checked = true;
				Harness.Control<Button>(dialog, "btnOk").PerformClick();
			});
			Harness.Item(form, "mnuSettings").PerformClick();
			Assert.Equal("True", IniFiles.ReadInstrumentIni(Token(-1285140933), Token(-1285140983)));
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Read);
			Harness.Raise(form, Step, 10);
			// After OK the form takes the copilot course of 77. With power off the cover group
			// stays hidden, as the on-by-default box now sets.
			Assert.Equal(77, Value(form, -1285141224), 6);
			Assert.False(Element<Group>(form, -1285141011).Visible);
		}
	}
}
