/*
 * Runs the shared tests on IndicatorForm and tests its transponder code, buttons, clocks and
 * options. Each test writes the maps with Harness.Put and raises the tick handler by hand. A
 * button press is a mouse-down at an element's centre, passed to iw_main_MouseDown with the widget
 * as sender. Codes and commands are caught on UDP port 5000, or on the configured port when the
 * built program is started for a panel. Options writes the standalone ini, and Powered shows the
 * form with the avionics bus on after one tick.
 */
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MemoryMap;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Model.Specialized;
using Utility;
using Xunit;
using Label = PerpetuumSoft.Instrumentation.Model.Label;

public class TransponderTests : EveryProgramTests<IndicatorForm>
{
	protected override Size BaseSize => new Size(500, 130);
	protected override string WheelHandler => "OnMouseWheel";
	protected override string KeyHandler => "OnKeyDown";
	protected override string DeactivateHandler => "IndicatorForm_Deactivate";
	protected override string ExitHandler => "ctxMenu_instrument_Exit_Click";
	protected override string EvaluationHandler => "shutdownTimerTick";
	protected override string LockItem => "ctxMenu_instrument_OnTop";
	protected override string ResetItem => "ctxMenu_instrument_Size";

	/// <summary>
	/// Tick is the handler of the form's 500 ms timer, raised by hand so each test decides when the
	/// maps are read.
	/// </summary>
	private const string Tick = "tmr_instrumentTick_Tick";
	private const string MouseDown = "iw_main_MouseDown";
	/// <summary>
	/// separator is the string that the clock labels put between hours, minutes and seconds.
	/// </summary>
	private static readonly string separator = StringTable.es(-301238824);

	private static string Token(int id) => StringTable.es(id);

	private static string Text(Form form, string label) => Harness.Element<Label>(form, label).Text;

	private static double Value(Form form, string slider) => Harness.Element<Slider>(form, slider).Value;

	/// <summary>
	/// Reads the four code digit sliders, first to last.
	/// </summary>
	private static double[] Code(Form form) => new[] { "c1_slider", "c2_slider", "c3_slider", "c4_slider" }.Select(slider => Value(form, slider)).ToArray();

	// The standalone options, written where the form's standalone ini path leads.
	private static void Options(string lines) => File.WriteAllText(ApplicationSettings.dataFilePath + "instrumentconfig.ini", "[" + Token(-301239611) + "]\n" + lines);

	/// <summary>The form after one tick with the avionics bus powered.</summary>
	private static IndicatorForm Powered()
	{
		// Power is put on the map before Show, so the very first tick already finds the bus
		// powered.
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		IndicatorForm form = Harness.Show<IndicatorForm>();
		Harness.Raise(form, Tick);
		return form;
	}

	[Fact]
	public void StandaloneStartUsesItsOwnIniAndStartsTheTick()
	{
		using (IndicatorForm form = Harness.Show<IndicatorForm>())
		{
			Assert.Equal(ApplicationSettings.dataFilePath + @"\instrumentconfig.ini", ApplicationSettings.iniPathInstrument);
			Assert.True(Harness.Item(form, "ctxMenu_instrument_Exit").Available);
			Assert.True(((Timer)Harness.Get(form, "tmr_instrumentTick")).Enabled);
			Assert.Equal(500, ((Timer)Harness.Get(form, "tmr_instrumentTick")).Interval);
		}
	}

	[Fact]
	public void PanelStartSendsToTheConfiguredPortWithThePanelsOwnOptions()
	{
		Harness.PanelConfig("InterfaceAddress=127.0.0.1\nInterfacePort=47001\n");
		// The panel's own options file holds a preset of 42 under the options section, and the
		// button on the map makes the program send it.
		File.WriteAllText(ApplicationSettings.dataFilePath + Token(-301239478) + "Main" + Token(-301239484) + "3.ini", "[" + Token(-301239611) + "]\n" + Token(-301239596) + "=42\n");
		Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
		Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = Token(-301238407));
		Process program = null;
		try
		{
			// The program sends the code as four digits after a token, so 42 goes out as 0042. The
			// wait is 30 seconds to allow for start-up.
			Assert.Equal(Token(-301239106) + "0042", Harness.Receive(47001, () => program = Harness.StartProgram(typeof(IndicatorForm), Harness.PanelArguments), timeout: 30000));
		}
		finally
		{
			program?.Kill();
		}
	}

	[Fact]
	public void LiveDisplayShowsCodeIdentModeDateAndClocks()
	{
		Harness.Put<RadioData.Fields>(data => { data.XPNDR = 42; data.XIDNT = 1; data.XLIGHT = 1; data.XPMODE = 3; });
		Harness.Put<EnviroData.Fields>(data => { data.CurrentDay = 5; data.CurrentMonth = 11; data.LocalTimeHours = 13; data.LocalTimeMinutes = 7; data.LocalTimeSeconds = 9; data.ZuluTimeHours = 12; data.ElapsedTimeMinutes = 2; });
		using (IndicatorForm form = Powered())
		{
			Harness.Raise(form, Tick);
			// An XPNDR of 42 shows as the digits 0, 0, 4 and 2, one per slider.
			Assert.Equal(new[] { 0.0, 0, 4, 2 }, Code(form));
			Assert.Equal(new[] { 1.0, 1, 3 }, new[] { Value(form, "xpndrIndentSlider"), Value(form, "xpndrLight"), Value(form, "xpndrMode") });
			Assert.Equal("05/11", Text(form, "xpndrClockDate"));
			// Local 13:07:09 reads 01:07:09PM on the twelve-hour clock and 13:07:09 on the text
			// clock. UTC has only hours set and the elapsed clock only minutes, so the other
			// fields show 00.
			Assert.Equal("01" + separator + "07" + separator + "09PM", Text(form, "xpndrClockLocal"));
			Assert.Equal("13" + separator + "07" + separator + "09", Text(form, "xpndrClockLocalText"));
			Assert.Equal("12" + separator + "00" + separator + "00", Text(form, "xpndrClockUTC"));
			Assert.Equal("00" + separator + "02" + separator + "00", Text(form, "xpndrClockEFT"));
		}
	}

	[Fact]
	public void UnpoweredBusHidesDigitsAndModeWhileNightLightingFollowsTheDark()
	{
		// These static settings are set after the base constructor reset them and before Show, so
		// the form starts with them.
		InstrumentSettings.instrumentLighting = "2D-Panel";
		InstrumentSettings.enableNightMode = true;
		Harness.Put<EnviroData.Fields>(data => data.IsDark = 1);
		using (IndicatorForm form = Powered())
		{
			Assert.True(Harness.Element<Digits>(form, "dig_c1").Visible);
			Assert.True(Harness.Element<Group>(form, "xpndr_show_inpanel_day").Visible);
			Assert.False(Harness.Element<Group>(form, "xpndr_show_inpanel_night").Visible);
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Tick);
			// With the bus off, none of the four digit elements is visible, and neither is the
			// mode slider.
			Assert.DoesNotContain(true, new[] { "dig_c1", "dig_c2", "dig_c3", "dig_c4" }.Select(digit => Harness.Element<Digits>(form, digit).Visible));
			Assert.False(Harness.Element<Slider>(form, "xpndrMode").Visible);
		}
	}

	[Fact]
	public void UnpoweredBusHidesTheCodesValuesAndPowerShowsThemAgain()
	{
		// The widget answers with a slider only where it shows it.
		bool[] Shown(IndicatorForm form) => new[] { "c1_slider", "c2_slider", "c3_slider", "c4_slider" }.Select(slider => { Point centre = Harness.Centre(form, slider); return Harness.Face(form).GetElementAt(centre.X, centre.Y).Name == slider; }).ToArray();
		// Shown hit-tests at each slider's centre as Centre scales it by the zoom, so it relies on
		// the sliders' bounds.
		using (IndicatorForm form = Powered())
		{
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 0);
			Harness.Raise(form, Tick);
			Assert.DoesNotContain(true, Shown(form));
			Harness.Put<AcfSystemsData.Fields>(data => data.AvionicsPowerOn = 1);
			Harness.Raise(form, Tick);
			Assert.DoesNotContain(false, Shown(form));
		}
	}

	[Fact]
	public void CodeFromTheSimulatorIsPaddedToFourDigitsAndTooLongAOneIsIgnored()
	{
		using (IndicatorForm form = Powered())
		{
			// 7 pads to 0,0,0,7 and 123 to 0,1,2,3. 12345 has five digits, so the sliders keep
			// 0,1,2,3 from the case before.
			foreach (var (code, expected) in new[] { (7.0, new[] { 0.0, 0, 0, 7 }), (123.0, new[] { 0.0, 1, 2, 3 }), (12345.0, new[] { 0.0, 1, 2, 3 }) })
			{
				Harness.Put<RadioData.Fields>(data => data.XPNDR = code);
				Harness.Raise(form, Tick);
				Assert.Equal(expected, Code(form));
			}
		}
	}

	[Fact]
	public void TwelveHourClockShiftsTheAfternoonAndBlanksHour24()
	{
		using (IndicatorForm form = Powered())
		{
			// Hour 24 gives a leading space, 00, no seconds field and AM. Hour 12 stays 12 with
			// PM, and hour 23 becomes 11 PM.
			foreach (var (hours, expected) in new[] { (24.0, " 00" + separator + "00AM"), (12.0, "12" + separator + "00" + separator + "00PM"), (23.0, "11" + separator + "00" + separator + "00PM") })
			{
				Harness.Put<EnviroData.Fields>(data => data.LocalTimeHours = hours);
				Harness.Raise(form, Tick);
				Assert.Equal(expected, Text(form, "xpndrClockLocal"));
			}
		}
	}

	[Fact]
	public void DigitButtonWritesAtTheCursorMovesItOnAndSendsTheCode()
	{
		Harness.Put<RadioData.Fields>(data => data.XPNDR = 7000);
		using (IndicatorForm form = Powered())
		{
			Harness.Raise(form, Tick);
			// After the cursor button, b1vol writes 1 into the first digit of 7000 and sends 1000,
			// and the cursor moves to 2. The next press writes at the second digit, giving 1700.
			Harness.Press(form, MouseDown, Token(-301238290));
			Assert.Equal(Token(-301239106) + "1000", Harness.Receive(5000, () => Harness.Press(form, MouseDown, "b1vol")));
			Assert.Equal(2, Value(form, "xpndrRectangle"));
			Assert.Equal(Token(-301239106) + "1700", Harness.Receive(5000, () => Harness.Press(form, MouseDown, "b6mem")));
		}
	}

	[Fact]
	public void CursorButtonWrapsFromTheFourthDigitToTheFirst()
	{
		using (IndicatorForm form = Powered())
		{
			// The cursor position is the rectangle slider's value, from 1 to 4. Setting it to 4
			// and pressing shows the wrap back to 1.
			Harness.Element<Slider>(form, "xpndrRectangle").Value = 4;
			Harness.Press(form, MouseDown, Token(-301238290));
			Assert.Equal(1, Value(form, "xpndrRectangle"));
		}
	}

	[Fact]
	public void ModeButtonSendsItsCommand()
	{
		using (IndicatorForm form = Powered())
		{
			// The mode button sends only its command on port 5000, with no code.
			Assert.Equal(Token(-301239221), Harness.Receive(5000, () => Harness.Press(form, MouseDown, "b4sqlText")));
		}
	}

	[Fact]
	public void VfrButtonLoadsThePresetCodeAndSendsIt()
	{
		Options(Token(-301239596) + "=42\n");
		using (IndicatorForm form = Powered())
		{
			// b8sql loads the preset 42 from the options ini, sends it as 0042, shows it in the
			// digits and puts the cursor back on the first digit.
			Assert.Equal(Token(-301239106) + "0042", Harness.Receive(5000, () => Harness.Press(form, MouseDown, "b8sql")));
			Assert.Equal(new[] { 0.0, 0, 4, 2 }, Code(form));
			Assert.Equal(1, Value(form, "xpndrRectangle"));
		}
	}

	[Fact]
	public void FunctionButtonCyclesThePopupPage()
	{
		using (IndicatorForm form = Powered())
		{
			// Five presses give pages 1, 2, 3 and 4, then back to 0.
			double[] pages = Enumerable.Range(0, 5).Select(i => { Harness.Press(form, MouseDown, Token(-301238332)); return Value(form, "xpndrPopup"); }).ToArray();
			Assert.Equal(new[] { 1.0, 2, 3, 4, 0 }, pages);
		}
	}

	[Fact]
	public void SimulatorTimerIsStartedAndClearedByCommand()
	{
		using (IndicatorForm form = Powered())
		{
			// Both datagrams are caught in order and joined with a bar: the first press starts the
			// simulator timer and the second clears it, each sending its own command.
			Assert.Equal(Token(-301239295) + "|" + Token(-301239278), Harness.Receive(5000, () => { Harness.Press(form, MouseDown, Token(-301238395)); Harness.Press(form, MouseDown, Token(-301238288)); }, 2));
		}
	}

	[Fact]
	public void LocalTimerRunsCountsWholeSecondsAndClears()
	{
		// Setting this option to False makes the start button run the form's own timer,
		// tmr_rapidClock, rather than sending a command.
		Options(Token(-301239582) + "=False\n");
		using (IndicatorForm form = Powered())
		{
			Timer clock = (Timer)Harness.Get(form, "tmr_rapidClock");
			Harness.Press(form, MouseDown, Token(-301238395));
			Assert.True(clock.Enabled);
			// 3724 seconds is 1 hour, 2 minutes and 4 seconds. The label shows 01:02:05, so the
			// tick adds one second before it shows the time.
			Harness.Set(form, "localElapsedSeconds", 3724L);
			Harness.Raise(form, "tmr_rapidClock_Tick");
			Assert.Equal("01" + separator + "02" + separator + "05", Text(form, "xpndrClockEFT"));
			Harness.Press(form, MouseDown, Token(-301238395));
			Assert.False(clock.Enabled);
			Harness.Press(form, MouseDown, Token(-301238288));
			Assert.Equal("00" + separator + "00" + separator + "00", Text(form, "xpndrClockEFT"));
		}
	}

	[Fact]
	public void CockpitButtonActsOnceAndIsTakenOffTheMapWhileOthersStay()
	{
		using (IndicatorForm form = Powered())
		{
			Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = Token(-301239047));
			// After two ticks with the button on the map the page is 1, so the button acted once
			// and the entry was cleared. A name the form does not handle, FuelFlow+, stays on the
			// map.
			Harness.Raise(form, Tick, 2);
			Assert.Equal(1, Value(form, "xpndrPopup"));
			Assert.Equal(string.Empty, Harness.Peek<ButtonData.Fields>().ButtonPressed);
			Harness.Put<ButtonData.Fields>(data => data.ButtonPressed = "FuelFlow+");
			Harness.Raise(form, Tick);
			Assert.Equal("FuelFlow+", Harness.Peek<ButtonData.Fields>().ButtonPressed);
		}
	}

	[Fact]
	public void OptionsDialogSavesOnOkNotOnCancelAndTheFormAppliesIt()
	{
		Harness.Put<EnviroData.Fields>(data => { data.CurrentDay = 5; data.CurrentMonth = 11; });
		using (IndicatorForm form = Powered())
		{
			Harness.Answer(dialog => Harness.Control<Button>(dialog, "btn_cancel").PerformClick());
			Harness.Item(form, "ctxMenu_instrument_Options").PerformClick();
			// Cancel writes nothing, so the preset key reads back as null.
			Assert.Null(IniFiles.ReadInstrumentIni(Token(-301239611), Token(-301239596)));
			Harness.Answer(dialog =>
			{
				Harness.Control<TextBox>(dialog, "txt_presetCode").Text = "7700";
				Harness.Control<CheckBox>(dialog, "chk_simElapsedTimer").Checked = false;
				Harness.Control<RadioButton>(dialog, "rdo_monthDay").Checked = true;
				Harness.Control<Button>(dialog, "btn_ok").PerformClick();
			});
			Harness.Item(form, "ctxMenu_instrument_Options").PerformClick();
			// OK stores the timer option as False. After a tick the day-month choice turns the
			// date into 11/05, and b8sql sends the new preset 7700.
			Assert.Equal("False", IniFiles.ReadInstrumentIni(Token(-301239611), Token(-301239582)));
			Harness.Raise(form, Tick);
			Assert.Equal("11/05", Text(form, "xpndrClockDate"));
			Assert.Equal(Token(-301239106) + "7700", Harness.Receive(5000, () => Harness.Press(form, MouseDown, "b8sql")));
		}
	}

	[Fact]
	public void OptionsDialogRefusesAPresetOfOtherThanTransponderDigitsAndWritesNothing()
	{
		using (IndicatorForm form = Harness.Show<IndicatorForm>())
		{
			bool stayedOpen = false;
			Harness.Answer(dialog =>
			{
				Harness.Control<TextBox>(dialog, "txt_presetCode").Text = "12a4";
				// A second Answer is armed before OK so it closes the window the dialog opens for
				// the preset 12a4. The dialog is expected to still be visible after OK.
				Harness.Answer(reason => reason.Close());
				Harness.Control<Button>(dialog, "btn_ok").PerformClick();
				stayedOpen = dialog.Visible;
				Harness.Control<Button>(dialog, "btn_cancel").PerformClick();
			});
			Harness.Item(form, "ctxMenu_instrument_Options").PerformClick();
			Assert.True(stayedOpen);
			// Neither the refused OK nor the cancel writes the preset.
			Assert.Null(IniFiles.ReadInstrumentIni(Token(-301239611), Token(-301239596)));
		}
	}

	[Fact]
	public void BezelItemHidesTheBezelAndShowsItAgainAndIsSaved()
	{
		using (IndicatorForm form = Harness.Show<IndicatorForm>())
		{
			// Hiding the bezel carries over into a new form. Showing it again leaves no show key
			// under bezelSetting.
			Assert.Equal("Hide Instrument Bezel", Harness.Item(form, "toggleBezel").Text);
			Harness.Item(form, "toggleBezel").PerformClick();
			Assert.False(Harness.Element<Group>(form, "xpndr").Visible);
		}
		using (IndicatorForm form = Harness.Show<IndicatorForm>())
		{
			Assert.False(Harness.Element<Group>(form, "xpndr").Visible);
			Harness.Item(form, "toggleBezel").PerformClick();
			Assert.True(Harness.Element<Group>(form, "xpndr").Visible);
			Assert.Null(IniFiles.ReadInstrumentIni("bezelSetting", "show"));
		}
	}

	[Fact]
	public void CursorIsAHandOverTheButtonsOnly()
	{
		using (IndicatorForm form = Harness.Show<IndicatorForm>())
		{
			foreach (var (element, cursor) in new[] { ("b1vol", Cursors.Hand), ("xpndrClockDate", Cursors.Default) })
			{
				Point centre = Harness.Centre(form, element);
				// MouseMove gets the widget as sender and each element's centre: a button gives
				// the hand cursor, and a clock label gives the default cursor.
				Harness.Call(form, "iw_main_MouseMove", Harness.Face(form), new MouseEventArgs(MouseButtons.None, 0, centre.X, centre.Y, 0));
				Assert.Equal(cursor, form.Cursor);
			}
		}
	}
}
