/*
 * Shows a transponder and clock instrument in a borderless, always-on-top window and keeps it in
 * step with shared-memory data that a timer reads. The constructor sets the settings-file path and
 * network endpoint, from panel command-line arguments when they are given. The Load handler
 * (OnInit) then binds the named model elements, reads the bezel and option settings, restores
 * position and zoom, opens the memory maps and starts the tick timer. Each tick refreshes the
 * display while powered, updates the power state and forwards recognized button presses to
 * Interact. Mouse clicks on button elements go through the same Interact dispatcher, which either
 * sends a command over InstrumentLink or edits the code digits locally.
 */
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Utility;
using MemoryMap;
using System.Linq;

/// <summary>
/// Host form for one indicator widget. The model element fields below are looked up by name in
/// OnInit, so they stay null until the Load event has run.
/// </summary>
public sealed class IndicatorForm : System.Windows.Forms.Form
{
	//the vx command line args
	public string[] commandLineArgs = System.Environment.GetCommandLineArgs();
	//zoom scale; default is 1.0
	private double zoomScale = 1.0;
	//we are overriding the locking, but user can pref lock the system from loading
	private bool lockSystem;
	//digits
	private PerpetuumSoft.Instrumentation.Model.Specialized.Digits c1Digit;
	private PerpetuumSoft.Instrumentation.Model.Specialized.Digits c2Digit;
	private PerpetuumSoft.Instrumentation.Model.Specialized.Digits c3Digit;
	private PerpetuumSoft.Instrumentation.Model.Specialized.Digits c4Digit;
	/// <summary>
	/// Each digit slider holds one digit of the code as a double. ShowSquawkCode writes these
	/// sliders, and SendSquawkCode joins them back into a string.
	/// </summary>
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrDigit1Slider;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrDigit2Slider;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrDigit3Slider;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrDigit4Slider;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrIndentSlider;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrLight;
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrMode;
	/// <summary>
	/// Popup page value, which Interact cycles from 0 up to 4 and then back to 0.
	/// </summary>
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrPopup;
	/// <summary>
	/// Position 1 to 4 of the entry rectangle, which picks the slider that EnterDigit overwrites.
	/// Interact's advance command wraps it from 4 back to 1.
	/// </summary>
	private PerpetuumSoft.Instrumentation.Model.Slider xpndrRectSlider;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrDate;
	private PerpetuumSoft.Instrumentation.Model.Label lTimeText;
	private PerpetuumSoft.Instrumentation.Model.Label lTime;
	private PerpetuumSoft.Instrumentation.Model.Label zTime;
	private PerpetuumSoft.Instrumentation.Model.Label ete_Clock;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton1Volume;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton1VolumeText;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton2Mem;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton2MemText;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton3VFR;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton4Sql;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton4SqlText;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton5Volume;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton5VolumeText;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton6Mem;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton6MemText;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton7VFR;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton8Sql;
	private PerpetuumSoft.Instrumentation.Model.Label xpndrButton8SqlText;
	/// <summary>
	/// The visibility of xpndrGroup is the bezel. The day and night groups are lighting overlays
	/// that the tick shows or hides.
	/// </summary>
	private PerpetuumSoft.Instrumentation.Model.Group xpndrGroup;
	private PerpetuumSoft.Instrumentation.Model.Group xpndrLightingDayGroup;
	private PerpetuumSoft.Instrumentation.Model.Group xpndrLightingNightGroup;
	//instrument indication
	private bool instrumentIsOn;
	//set while a code entry is being sent, so the tick does not overwrite the digits
	private bool sendingCode = false;
	//local elapsed timer count in seconds
	private long localElapsedSeconds = 0;
	//use the sim's elapsed timer instead of the local one
	private bool useSimElapsedTimer = true;
	//date display order
	private string displayDateOrder = StringTable.es(-301239672);
	//preset code loaded by the preset button
	private string presetSquawkCode = StringTable.es(-301239662);
	/// <summary>
	/// Owns the context menu and the two designer timers, so Dispose releases them together.
	/// </summary>
	private System.ComponentModel.IContainer components;
	//vx core items - indicator widget
	private PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget iw_main;
	//tick timer
	private System.Windows.Forms.Timer tmr_instrumentTick;
	//ov ride contextmenu
	private System.Windows.Forms.ContextMenuStrip ctxMenu_instrument;
	//menu items
	private System.Windows.Forms.ToolStripMenuItem ctxMenu_instrument_Options;
	private System.Windows.Forms.ToolStripMenuItem ctxMenu_instrument_OnTop;
	private System.Windows.Forms.ToolStripMenuItem toggleBezel;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem ctxMenu_instrument_Size;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.ToolStripMenuItem ctxMenu_instrument_Exit;
	//rapid clock timer
	private System.Windows.Forms.Timer tmr_rapidClock;
	//window move enabler
	[DllImport("user32.dll")]
	public static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
	/// <summary>
	/// ReleaseCapture and SendMessage are used as a pair in iw_main_MouseDown to let a left drag
	/// move the borderless window.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern bool ReleaseCapture();
	#region instrument specific methods, etc...

	/// <summary>
	/// GetCommandLineArgs includes the program path at index 0. At least 12 entries mean a panel
	/// launched the instrument. Otherwise the instrument runs standalone with a local ini file and
	/// whatever address and port InstrumentLink already holds.
	/// </summary>
	public IndicatorForm()
	{
		// Must run first, because both branches below touch the menu items and the widget that it
		// creates.
		this.InitializeComponent();
		//handle command line args
		if (commandLineArgs.Length >= 12)
		{
			//assign command line options to instrument settings fields
			StartUp.parseCommandLine(commandLineArgs);
			//now we have our panel name and instrument number, we can build the ini file path.
			ApplicationSettings.iniPathInstrument =
				ApplicationSettings.dataFilePath +
				StringTable.es(-301239478) + InstrumentSettings.panelName + StringTable.es(-301239484) + InstrumentSettings.instrumentNumber + ".ini";
			//remove the demo and shutdown menus if this is not a demo
			ctxMenu_instrument_Exit.Visible = false;
			// The separator is hidden along with Exit so that the menu does not end in a dangling
			// separator.
			toolStripSeparator2.Visible = false;
			//
			InstrumentLink.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
			// The address string is trimmed before parsing. A value that IPAddress.Parse rejects
			// throws here, and the form is not constructed.
			InstrumentLink.port = InstrumentSettings.interfacePortNumber;
			InstrumentLink.endPoint = new IPEndPoint(InstrumentLink.address, InstrumentLink.port);
			//scan ini file for lock settings
			if (InstrumentSettings.lockInstrument == true)
			{
				iw_main.ContextMenu = null;
			}
		}
		else
		{
			//this instrument was not handed command line args, so point to a local ini file
			ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + @"\instrumentconfig.ini";
			// The endpoint is built from the address and port that InstrumentLink holds at this
			// point, since no arguments supplied new ones.
			InstrumentLink.endPoint = new IPEndPoint(InstrumentLink.address, InstrumentLink.port);
		}
		//for demo purposes...
		if (InstrumentSettings.instrumentLicensed == false)
		{
			//setup a timer for licensing evaluation
			//this is used to hide the instrument after a select period of time
			System.Windows.Forms.Timer shutdownTimer = new System.Windows.Forms.Timer();
			shutdownTimer.Tick += new EventHandler(this.shutdownTimerTick);
			shutdownTimer.Interval = 600000;
			shutdownTimer.Enabled = true;
		}
		// Only the wheel is hooked here. The key and mouse button handlers are attached in
		// InitializeComponent.
		this.iw_main.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnMouseWheel);
	}

	private void shutdownTimerTick(Object sender, EventArgs e)
	{
		// Only the widget is hidden. The form, the tick timer and the memory-map reads keep
		// running.
		this.iw_main.Visible = false;
	}

	/// <summary>
	/// 500 x 130 is the base size also set in InitializeComponent. For example, zoom 1.2 gives 600
	/// x 156. Neither this method nor its callers put any bound on zoom.
	/// </summary>
	private void IndicatorZoom(double zoom)
	{
		//autosize the host form with vx default child instrument size to zoom
		Size = new Size((int)(Math.Round(500d * zoom)), (int)(Math.Round(130.0 * zoom)));
		//autosscale with VX zoom setter
		this.iw_main.Size = this.Size;
		// The form is resized first, and the widget is then made the same size so that it fills
		// the form before its own zoom is applied.
		this.iw_main.ZoomScale = zoom;
	}

	private void OnMouseWheel(Object sender, MouseEventArgs e)
	{
		// lockSystem comes from the saved on-top setting, the menu item or the panel lock, and
		// blocks both zoom and drag.
		if (this.lockSystem == false)
		{
			//currently, the scroll wheel rotates +/- 120units depending on the scroll direction
			//the instrument is sized for a base 1 width, so zoom default is 1.0
			//this equates to a zoom factor of 0.0075 with each 120 unit rotation of the scroll wheel
			double factor = e.Delta / 1000.0 / 16.0;
			// One notch down gives a Delta of -120, so the factor is -0.0075. Zoom goes from 1.0
			// to 0.9925, and the form becomes 496 x 129 after rounding.
			zoomScale += factor;
			this.IndicatorZoom(zoomScale);
			// The settings are written on every notch, so the zoom persists even if the form never
			// loses focus.
			WriteIniXY();
		}
	}

	/// <summary>
	/// Numpad + and - change the zoom by the same 0.0075 as one wheel notch. Any other key leaves
	/// the zoom unchanged but still saves position and zoom. While locked, no key does either.
	/// </summary>
	private void OnKeyDown(Object sender, KeyEventArgs e)
	{
		//this handles the instrument zoom based on keypress using the numpad +/- keys
		if (this.lockSystem)
		{
			return;
		}
		double factor = 0.0;
		if (e.KeyCode == Keys.Add)
		{
			factor = 0.0075;
		}
		else if (e.KeyCode == Keys.Subtract)
		{
			factor = -0.0075;
		}
		zoomScale += factor;
		this.IndicatorZoom(zoomScale);
		WriteIniXY();
	}

	private void WriteIniXY()
	{
		//used to write out location and zoom parameters for persistance across sessions
		Screen mon = Screen.FromControl(this);
		// Array.IndexOf gives the screen's position in AllScreens, and this value is saved under
		// the "z-order" key.
		int mon_index = Array.IndexOf(Screen.AllScreens, mon);
		int originX = mon.Bounds.X;
		int originY = mon.Bounds.Y;
		// The position is stored relative to its monitor's top-left corner. For example, a form at
		// X 2020 on a monitor starting at 1920 saves x = 100.
		int iX = Location.X - originX;
		int iY = Location.Y - originY;
		IniFiles.WriteInstrumentIni("TransponderGarmin", "z-order", mon_index.ToString());
		IniFiles.WriteInstrumentIni("TransponderGarmin", "x", iX.ToString());
		IniFiles.WriteInstrumentIni("TransponderGarmin", "y", iY.ToString());
		IniFiles.WriteInstrumentIni("TransponderGarmin", "OnTop", this.ctxMenu_instrument_OnTop.Checked.ToString());
		// The zoom is written with the current culture's number format. ReadIniXY parses it with
		// Double.Parse under the same culture.
		IniFiles.WriteInstrumentIni("windowSizeSettings", "zoomSetting", this.zoomScale.ToString());
	}

	private void ReadIniXY()
	{
		// The saved x value is the marker for a stored position. Without it, only the current
		// zoomScale (1.0 by default) is applied below.
		if (IniFiles.ReadInstrumentIni("TransponderGarmin", "x") != null)
		{
			int monIndex = 0;
			if (IniFiles.ReadInstrumentIni("TransponderGarmin", "z-order") != null)
			{
				// A stored value that is not numeric throws here, and nothing after this line runs
				// for this Load.
				monIndex = Int32.Parse(IniFiles.ReadInstrumentIni("TransponderGarmin", "z-order"));
			}
			// An index left over from a larger monitor setup falls back to the first screen. For
			// example, a saved 2 with two screens gives 0.
			if (monIndex > Enumerable.Count(Screen.AllScreens) - 1)
			{
				monIndex = 0;
			}
			System.Windows.Forms.Screen mon = System.Windows.Forms.Screen.AllScreens[monIndex];
			int originX = mon.Bounds.X;
			int originY = mon.Bounds.Y;
			int X = Int32.Parse(IniFiles.ReadInstrumentIni("TransponderGarmin", "x")) + originX;
			// This expects y whenever x is present. WriteIniXY always writes both keys together.
			int Y = Int32.Parse(IniFiles.ReadInstrumentIni("TransponderGarmin", "y")) + originY;
			Location = new System.Drawing.Point(X, Y);
			if (IniFiles.ReadInstrumentIni("TransponderGarmin", "OnTop") != null)
			{
				// The saved on-top flag becomes the drag and zoom lock, and the panel lock forces
				// it on whatever was saved.
				this.lockSystem = Boolean.Parse(IniFiles.ReadInstrumentIni("TransponderGarmin", "OnTop")) || InstrumentSettings.lockInstrument;
			}
			else
			{
				this.lockSystem = false;
			}
			// The menu check mirrors lockSystem, so a panel lock also shows as checked.
			ctxMenu_instrument_OnTop.Checked = this.lockSystem;
			if (IniFiles.ReadInstrumentIni("windowSizeSettings", "zoomSetting") != null)
			{
				this.zoomScale = Double.Parse(IniFiles.ReadInstrumentIni("windowSizeSettings", "zoomSetting"));
			}
		}
		// Runs even when no position was saved, so the form always gets its zoomed size at load.
		this.IndicatorZoom(this.zoomScale);
	}

	/// <summary>
	/// Reads three optional keys from one section. Each missing key falls back to the same default
	/// as the field initializer.
	/// </summary>
	private void ReadingFromIni_Options()
	{
		if (IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239596)) != null)
		{
			presetSquawkCode = IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239596));
		}
		else
		{
			presetSquawkCode = StringTable.es(-301239662);
		}
		if (IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239582)) != null)
		{
			// Convert.ToBoolean accepts only true or false text and throws on any other value.
			useSimElapsedTimer = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239582)));
		}
		else
		{
			useSimElapsedTimer = true;
		}
		if (IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239555)) != null)
		{
			// Only an exact match selects the alternate date order. Any other stored value gives
			// the default order.
			if (IniFiles.ReadInstrumentIni(StringTable.es(-301239611), StringTable.es(-301239555)) == StringTable.es(-301239673))
			{
				displayDateOrder = StringTable.es(-301239673);
			}
			else
			{
				displayDateOrder = StringTable.es(-301239672);
			}
		}
		else
		{
			displayDateOrder = StringTable.es(-301239672);
		}
	}

	/// <summary>
	/// Load handler. The element names must match the model loaded from resources. With `as`, a
	/// missing name or the wrong type leaves the field null, and later uses of that field throw.
	/// </summary>
	private void OnInit(object sender, EventArgs e)
	{
		//setup element digits
		c1Digit = this.iw_main.Instrument.GetObject("dig_c1") as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
		c2Digit = this.iw_main.Instrument.GetObject("dig_c2") as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
		c3Digit = this.iw_main.Instrument.GetObject("dig_c3") as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
		c4Digit = this.iw_main.Instrument.GetObject("dig_c4") as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
		//setup element sliders
		xpndrDigit1Slider = this.iw_main.Instrument.GetObject("c1_slider") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrDigit2Slider = this.iw_main.Instrument.GetObject("c2_slider") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrDigit3Slider = this.iw_main.Instrument.GetObject("c3_slider") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrDigit4Slider = this.iw_main.Instrument.GetObject("c4_slider") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrIndentSlider = this.iw_main.Instrument.GetObject("xpndrIndentSlider") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrLight = this.iw_main.Instrument.GetObject("xpndrLight") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrMode = this.iw_main.Instrument.GetObject("xpndrMode") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrPopup = this.iw_main.Instrument.GetObject("xpndrPopup") as PerpetuumSoft.Instrumentation.Model.Slider;
		xpndrRectSlider = this.iw_main.Instrument.GetObject("xpndrRectangle") as PerpetuumSoft.Instrumentation.Model.Slider;
		//setup element labels
		xpndrButton3VFR = this.iw_main.Instrument.GetObject("b3vfrText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton4Sql = this.iw_main.Instrument.GetObject("b4sqlText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton4SqlText = this.iw_main.Instrument.GetObject("b4sql") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton7VFR = this.iw_main.Instrument.GetObject("b7vfrText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton8Sql = this.iw_main.Instrument.GetObject("b8sqlText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton8SqlText = this.iw_main.Instrument.GetObject("b8sql") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton1Volume = this.iw_main.Instrument.GetObject("b1volText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton1VolumeText = this.iw_main.Instrument.GetObject("b1vol") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton2Mem = this.iw_main.Instrument.GetObject("b2memText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton2MemText = this.iw_main.Instrument.GetObject("b2mem") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton5Volume = this.iw_main.Instrument.GetObject("b5volText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton5VolumeText = this.iw_main.Instrument.GetObject("b5vol") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton6Mem = this.iw_main.Instrument.GetObject("b6memText") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrButton6MemText = this.iw_main.Instrument.GetObject("b6mem") as PerpetuumSoft.Instrumentation.Model.Label;
		xpndrDate = this.iw_main.Instrument.GetObject("xpndrClockDate") as PerpetuumSoft.Instrumentation.Model.Label;
		lTime = this.iw_main.Instrument.GetObject("xpndrClockLocal") as PerpetuumSoft.Instrumentation.Model.Label;
		lTimeText = this.iw_main.Instrument.GetObject("xpndrClockLocalText") as PerpetuumSoft.Instrumentation.Model.Label;
		zTime = this.iw_main.Instrument.GetObject("xpndrClockUTC") as PerpetuumSoft.Instrumentation.Model.Label;
		ete_Clock = this.iw_main.Instrument.GetObject("xpndrClockEFT") as PerpetuumSoft.Instrumentation.Model.Label;
		//setup groups
		xpndrGroup = this.iw_main.Instrument.GetObject("xpndr") as PerpetuumSoft.Instrumentation.Model.Group;
		xpndrLightingDayGroup = this.iw_main.Instrument.GetObject("xpndr_show_inpanel_day") as PerpetuumSoft.Instrumentation.Model.Group;
		xpndrLightingNightGroup = this.iw_main.Instrument.GetObject("xpndr_show_inpanel_night") as PerpetuumSoft.Instrumentation.Model.Group;
		// Both lighting overlays start hidden. The tick then shows only the one that matches the
		// lighting mode.
		this.xpndrLightingDayGroup.Visible = false;
		this.xpndrLightingNightGroup.Visible = false;
		//check for bezel display setting
		ReadingFromIni_ToggleInstrumentBezeling();
		//read preset code, elapsed timer and date order settings
		ReadingFromIni_Options();
		//read window position and zoom
		ReadIniXY();
		//open the memory map readers
		OpenMemoryMaps();
		// Runs after ReadIniXY so that the panel lock overrides whatever lockSystem was restored
		// from the file.
		if (InstrumentSettings.lockInstrument)
		{
			this.iw_main.ContextMenuStrip = null;
			// The panel lock holds even when no lock was saved.
			this.lockSystem = true;
		}
		// The tick is started last because it uses every bound element and the memory maps opened
		// just above.
		tmr_instrumentTick.Interval = InstrumentSettings.valueReadInterval;
		tmr_instrumentTick.Enabled = true;
	}

	/// <summary>
	/// A saved choice wins over the panel default. The menu text names the action that the next
	/// click would take. Checked records whether the choice came from the file (true) or from the
	/// default (false), and toggleBezel_Click relies on that flag.
	/// </summary>
	private void ReadingFromIni_ToggleInstrumentBezeling()
	{
		if ((IniFiles.ReadInstrumentIni("bezelSetting", "show")) != null)
		{
			xpndrGroup.Visible = Convert.ToBoolean(IniFiles.ReadInstrumentIni("bezelSetting", "show"));
			if (xpndrGroup.Visible == false)
			{
				toggleBezel.Text = "Show Instrument Bezel";
			}
			else
			{
				toggleBezel.Text = "Hide Instrument Bezel";
			}
			toggleBezel.Checked = true;
		}
		else
		{
			xpndrGroup.Visible = InstrumentSettings.showBezel;
			if (xpndrGroup.Visible == true)
			{
				toggleBezel.Text = "Hide Instrument Bezel";
			}
			else
			{
				toggleBezel.Text = "Show Instrument Bezel";
			}

			toggleBezel.Checked = false;
		}
		//write changes to inline
		this.iw_main.Instrument.Recalculate();
	}

	/// <summary>
	/// Each map is opened and then initialized, in that order. The tick reads the first three maps
	/// and polls ButtonData for presses.
	/// </summary>
	private void OpenMemoryMaps()
	{
		//init the reader
		MemoryMap.AcfSystemsData.openOrCreate();
		MemoryMap.AcfSystemsData.initialize();
		//init the reader
		MemoryMap.EnviroData.openOrCreate();
		MemoryMap.EnviroData.initialize();
		//init the reader
		MemoryMap.RadioData.openOrCreate();
		MemoryMap.RadioData.initialize();
		//init the reader
		MemoryMap.ButtonData.openOrCreate();
		MemoryMap.ButtonData.initialize();
	}

	private void iw_main_MouseDown(object sender, MouseEventArgs e)
	{
		//get clicked instrument element
		PerpetuumSoft.Instrumentation.Model.Element objectFind = iw_main.GetElementAt(e.X, e.Y);
		// The menu is detached on every press and reattached only for non-button elements, so a
		// right click on a button does not open it.
		this.iw_main.ContextMenuStrip = null;
		// This name list is the same 18 element names that iw_main_MouseMove treats as buttons.
		if (String.Compare(objectFind.Name, "b4sqlText") != 0 &&
			String.Compare(objectFind.Name, "b3vfrText") != 0 &&
			String.Compare(objectFind.Name, "b4sql") != 0 &&
			String.Compare(objectFind.Name, "b7vfrText") != 0 &&
			String.Compare(objectFind.Name, "b8sqlText") != 0 &&
			String.Compare(objectFind.Name, "b8sql") != 0 &&
			String.Compare(objectFind.Name, "b1volText") != 0 &&
			String.Compare(objectFind.Name, "b1vol") != 0 &&
			String.Compare(objectFind.Name, "b2memText") != 0 &&
			String.Compare(objectFind.Name, "b2mem") != 0 &&
			String.Compare(objectFind.Name, "b5volText") != 0 &&
			String.Compare(objectFind.Name, "b5vol") != 0 &&
			String.Compare(objectFind.Name, "b6memText") != 0 &&
			String.Compare(objectFind.Name, "b6mem") != 0 &&
			String.Compare(objectFind.Name, StringTable.es(-301238332)) != 0 &&
			String.Compare(objectFind.Name, StringTable.es(-301238290)) != 0 &&
			String.Compare(objectFind.Name, StringTable.es(-301238288)) != 0 &&
			String.Compare(objectFind.Name, StringTable.es(-301238395)) != 0)
		{
			// A lock from the panel's arguments keeps the menu off.
			iw_main.ContextMenuStrip = InstrumentSettings.lockInstrument ? null : this.ctxMenu_instrument;
			// A left press on a non-button area starts a window drag, unless the lock is set, in
			// which case only a "no" cursor is shown.
			if (e.Button == MouseButtons.Left)
			{
				if (this.lockSystem)
				{
					System.Windows.Forms.Cursor.Current = Cursors.No;
				}
				else
				{
					System.Windows.Forms.Cursor.Current = Cursors.Hand;
					ReleaseCapture();
					// Releasing capture and sending this message to the form's own handle hands
					// the drag to the system, which then moves the borderless window with the
					// pointer.
					SendMessage(Handle, 0xA1, 0x2, 0);
				}
			}
		}
		else
		{
			// Each button element maps to one command string. ButtonData can deliver the same
			// strings, so clicks and shared-memory presses share Interact. Interact ignores them
			// all while the unit is unpowered.
			if (objectFind.Name == "b4sqlText")
			{
				Interact(StringTable.es(-301238359));
			}
			else if (objectFind.Name == "b3vfrText")
			{
				Interact(StringTable.es(-301238344));
			}
			else if (objectFind.Name == "b4sql")
			{
				Interact(StringTable.es(-301238456));
			}
			else if (objectFind.Name == "b7vfrText")
			{
				Interact(StringTable.es(-301238439));
			}
			else if (objectFind.Name == "b8sqlText")
			{
				Interact(StringTable.es(-301238423));
			}
			else if (objectFind.Name == "b8sql")
			{
				Interact(StringTable.es(-301238407));
			}
			else if (objectFind.Name == "b1volText")
			{
				Interact(StringTable.es(-301238519));
			}
			else if (objectFind.Name == "b1vol")
			{
				Interact(StringTable.es(-301238501));
			}
			else if (objectFind.Name == "b2memText")
			{
				Interact(StringTable.es(-301238507));
			}
			else if (objectFind.Name == "b2mem")
			{
				Interact(StringTable.es(-301238489));
			}
			else if (objectFind.Name == "b5volText")
			{
				Interact(StringTable.es(-301238479));
			}
			else if (objectFind.Name == "b5vol")
			{
				Interact(StringTable.es(-301239101));
			}
			else if (objectFind.Name == "b6memText")
			{
				Interact(StringTable.es(-301239075));
			}
			else if (objectFind.Name == "b6mem")
			{
				Interact(StringTable.es(-301239057));
			}
			else if (objectFind.Name == StringTable.es(-301238332))
			{
				Interact(StringTable.es(-301239047));
			}
			else if (objectFind.Name == StringTable.es(-301238395))
			{
				Interact(StringTable.es(-301239154));
			}
			else if (objectFind.Name == StringTable.es(-301238288))
			{
				Interact(StringTable.es(-301239143));
			}
			else if (objectFind.Name == StringTable.es(-301238290))
			{
				Interact(StringTable.es(-301239127));
			}
		}
	}

	private string doubleAsString(double number)
	{
		return number.ToString();
	}

	private void iw_main_MouseUp(object sender, MouseEventArgs e)
	{
		// Cursor.Current set in MouseDown lasts only for that event, and this resets the form's
		// own cursor after a press.
		this.Cursor = System.Windows.Forms.Cursors.Default;
	}

	private void OnTopToggle(object sender, EventArgs e)
	{
		// Saves the menu's checked state and makes it the drag and zoom lock straight away.
		IniFiles.WriteInstrumentIni("TransponderGarmin", "OnTop", this.ctxMenu_instrument_OnTop.Checked.ToString());
		this.lockSystem = ctxMenu_instrument_OnTop.Checked;
	}

	private void IndicatorForm_Deactivate(object sender, EventArgs e)
	{
		//saves position when the indicator loses focus
		WriteIniXY();
	}

	/// <summary>
	/// For example, "42" gives sliders 0, 0, 4, 2, and "1200" gives 1, 2, 0, 0. A code that is
	/// empty or longer than four characters leaves all sliders unchanged. A non-digit character
	/// throws from Double.Parse.
	/// </summary>
	private void ShowSquawkCode(string code)
	{
		//spread the code over the four digit sliders, padding with leading zeros
		if (code.Length == 4)
		{
			xpndrDigit1Slider.Value = Double.Parse(code.Substring(0, 1));
			xpndrDigit2Slider.Value = Double.Parse(code.Substring(1, 1));
			xpndrDigit3Slider.Value = Double.Parse(code.Substring(2, 1));
			xpndrDigit4Slider.Value = Double.Parse(code.Substring(3, 1));
		}
		else if (code.Length == 3)
		{
			xpndrDigit1Slider.Value = 0.0;
			xpndrDigit2Slider.Value = Double.Parse(code.Substring(0, 1));
			xpndrDigit3Slider.Value = Double.Parse(code.Substring(1, 1));
			xpndrDigit4Slider.Value = Double.Parse(code.Substring(2, 1));
		}
		else if (code.Length == 2)
		{
			xpndrDigit1Slider.Value = 0.0;
			xpndrDigit2Slider.Value = 0.0;
			xpndrDigit3Slider.Value = Double.Parse(code.Substring(0, 1));
			xpndrDigit4Slider.Value = Double.Parse(code.Substring(1, 1));
		}
		else if (code.Length == 1)
		{
			xpndrDigit1Slider.Value = 0.0;
			xpndrDigit2Slider.Value = 0.0;
			xpndrDigit3Slider.Value = 0.0;
			xpndrDigit4Slider.Value = Double.Parse(code.Substring(0, 1));
		}
	}

	private void SendSquawkCode()
	{
		if (instrumentIsOn)
		{
			// Whole-digit slider values each format as one character. For example, 0, 0, 4, 2
			// becomes "0042", which is appended to the command prefix.
			string code = xpndrDigit1Slider.Value.ToString();
			code += xpndrDigit2Slider.Value.ToString();
			code += xpndrDigit3Slider.Value.ToString();
			code += xpndrDigit4Slider.Value.ToString();
			InstrumentLink.send(StringTable.es(-301239106) + code);
		}
	}

	/// <summary>
	/// Order matters: the digit is written to the slot under the rectangle, then the rectangle
	/// advances, then the whole code is sent. For example, with the rectangle at 4 and digit 7,
	/// slider 4 becomes 7 and the rectangle wraps to 1. A rectangle value outside 1 to 4 writes no
	/// digit, but the rectangle still advances and the code is still sent.
	/// </summary>
	private void EnterDigit(double digit)
	{
		sendingCode = true;
		//the rectangle marks the digit being entered
		if (xpndrRectSlider.Value == 1.0)
		{
			xpndrDigit1Slider.Value = digit;
		}
		if (xpndrRectSlider.Value == 2.0)
		{
			xpndrDigit2Slider.Value = digit;
		}
		if (xpndrRectSlider.Value == 3.0)
		{
			xpndrDigit3Slider.Value = digit;
		}
		if (xpndrRectSlider.Value == 4.0)
		{
			xpndrDigit4Slider.Value = digit;
		}
		Interact(StringTable.es(-301239127));
		SendSquawkCode();
		// The 250 ms pause holds the UI thread, so the next tick reads the code back from the sim
		// only after this delay; sendingCode stays set for that whole span.
		System.Threading.Thread.Sleep(250);
		sendingCode = false;
	}

	/// <summary>
	/// Every command is ignored unless the last power check found avionics on. Unmatched commands
	/// fall through all branches and do nothing.
	/// </summary>
	private void Interact(string command)
	{
		if (instrumentIsOn)
		{
			if (command == StringTable.es(-301238407))
			{
				//load the preset code and send it
				sendingCode = true;
				// The preset is shown through ShowSquawkCode, so a preset of 1 to 4 digits is
				// padded with leading zeros before it is sent.
				this.ShowSquawkCode(presetSquawkCode);
				SendSquawkCode();
				System.Threading.Thread.Sleep(250);
				sendingCode = false;
				// The rectangle resets to the first digit so that the next manual entry starts a
				// fresh code.
				xpndrRectSlider.Value = 1.0;
			}
			else if (command == StringTable.es(-301238359))
			{
				InstrumentLink.send(StringTable.es(-301239221));
			}
			else if (command == StringTable.es(-301238344))
			{
				InstrumentLink.send(StringTable.es(-301239206));
			}
			else if (command == StringTable.es(-301238456))
			{
				InstrumentLink.send(StringTable.es(-301239211));
			}
			else if (command == StringTable.es(-301238439))
			{
				InstrumentLink.send(StringTable.es(-301239196));
			}
			else if (command == StringTable.es(-301238423))
			{
				InstrumentLink.send(StringTable.es(-301239177));
			}
			else if (command == StringTable.es(-301238519))
			{
				EnterDigit(0.0);
			}
			else if (command == StringTable.es(-301238501))
			{
				EnterDigit(1.0);
			}
			else if (command == StringTable.es(-301238507))
			{
				EnterDigit(2.0);
			}
			else if (command == StringTable.es(-301238489))
			{
				EnterDigit(3.0);
			}
			else if (command == StringTable.es(-301238479))
			{
				EnterDigit(4.0);
			}
			else if (command == StringTable.es(-301239101))
			{
				EnterDigit(5.0);
			}
			else if (command == StringTable.es(-301239075))
			{
				EnterDigit(6.0);
			}
			else if (command == StringTable.es(-301239057))
			{
				EnterDigit(7.0);
			}
			else if (command == StringTable.es(-301239047))
			{
				//cycle the popup page
				if (xpndrPopup.Value + 1.0 > 4.0)
				{
					// The popup value cycles 0, 1, 2, 3, 4 and then 0. For example, 4 + 1 exceeds
					// 4 and wraps to 0.
					xpndrPopup.Value = 0.0;
				}
				else
				{
					xpndrPopup.Value = xpndrPopup.Value + 1.0;
				}
				// Shows the local count right away. When the sim timer is in use, the next tick
				// overwrites ete_Clock with the sim's value.
				ShowElapsedTime(localElapsedSeconds);
			}
			else if (command == StringTable.es(-301239154))
			{
				//start/stop the elapsed timer
				if (useSimElapsedTimer)
				{
					InstrumentLink.send(StringTable.es(-301239295));
				}
				else if (tmr_rapidClock.Enabled)
				{
					tmr_rapidClock.Stop();
				}
				else
				{
					// In local mode this toggles the one-second timer, and its tick increments
					// localElapsedSeconds.
					tmr_rapidClock.Start();
				}
			}
			else if (command == StringTable.es(-301239143))
			{
				//reset the elapsed timer
				if (useSimElapsedTimer)
				{
					InstrumentLink.send(StringTable.es(-301239278));
				}
				else
				{
					// A local reset zeroes the count but does not stop the rapid clock, so a
					// running timer restarts from zero.
					localElapsedSeconds = 0;
					ShowElapsedTime(localElapsedSeconds);
				}
			}
			else if (command == StringTable.es(-301239127))
			{
				//move the rectangle to the next digit
				if (xpndrRectSlider.Value == 4.0)
				{
					xpndrRectSlider.Value = 1.0;
				}
				else
				{
					xpndrRectSlider.Value = xpndrRectSlider.Value + 1.0;
				}
			}
		}
	}

	/// <summary>
	/// Resets to zoom 1.0 without writing the ini file. The new zoom is saved on the next
	/// deactivation, wheel move or key press.
	/// </summary>
	private void ctxMenu_instrument_Zoom_Click(object sender, EventArgs e)
	{
		//autozoom to native scale
		zoomScale = 1.0;
		IndicatorZoom(zoomScale);
	}

	private void ctxMenu_instrument_OnTop_CheckedChanged(object sender, EventArgs e)
	{
		// The reset-size item is disabled while locked, matching the lock on wheel and key zoom.
		ctxMenu_instrument_Size.Enabled = !ctxMenu_instrument_OnTop.Checked;
	}

	private void tmr_instrumentTick_Tick(object sender, EventArgs e)
	{
		// The 18 commands that may arrive through ButtonData. A press whose value is not in this
		// list is neither handled nor removed.
		string[] pressButtonMatch = { StringTable.es(-301238519), StringTable.es(-301238501), StringTable.es(-301238507), StringTable.es(-301238489), StringTable.es(-301238479), StringTable.es(-301239101), StringTable.es(-301239075), StringTable.es(-301239057), StringTable.es(-301238423), StringTable.es(-301238407), StringTable.es(-301238344), StringTable.es(-301238359), StringTable.es(-301238439), StringTable.es(-301238456), StringTable.es(-301239047), StringTable.es(-301239143), StringTable.es(-301239127), StringTable.es(-301239154) };
		// Any exception in a tick is caught and ends that tick early. The next tick starts again
		// from the reads.
		try
		{
			MemoryMap.EnviroData.read();//DATE and TIME data which also holds IsDark dataref we initialized earlier
			MemoryMap.AcfSystemsData.read();//BUS; acf outgoing avionics data
			MemoryMap.RadioData.read();//COM radio data, but also included on this DREF the Transponder (XPDR) data
			// instrumentIsOn still reflects the previous tick here, because this tick's power
			// update runs further below.
			if (instrumentIsOn && !sendingCode)
			{
				this.ShowSquawkCode(MemoryMap.RadioData.data.XPNDR.ToString()); //Transponder code
				this.xpndrIndentSlider.Value = MemoryMap.RadioData.data.XIDNT; //Transponder ident
				this.xpndrLight.Value = MemoryMap.RadioData.data.XLIGHT;
				this.xpndrMode.Value = MemoryMap.RadioData.data.XPMODE; //Transponder mode

				if (displayDateOrder == StringTable.es(-301239672))
				{
					// The default order is day then month. For example, day 5 of month 3 shows
					// "05/03".
					xpndrDate.Text = MemoryMap.EnviroData.data.CurrentDay.ToString("00") + "/" + MemoryMap.EnviroData.data.CurrentMonth.ToString("00");
				}
				else
				{
					xpndrDate.Text = MemoryMap.EnviroData.data.CurrentMonth.ToString("00") + "/" + MemoryMap.EnviroData.data.CurrentDay.ToString("00");
				}
				//local time with AM/PM
				string localTimeOfDay = "AM";
				// An hour value of 24 blanks the hour part. From 12 on it is PM, and the hour shows on
				// a 12-hour clock, so 0 and 12 show as 12, and 13 as 01.
				if (MemoryMap.EnviroData.data.LocalTimeHours == 24)
				{
					localTimeOfDay = "AM";
					lTime.Text = " ";
				}
				else if (MemoryMap.EnviroData.data.LocalTimeHours >= 12)
				{
					localTimeOfDay = "PM";
					lTime.Text = ((MemoryMap.EnviroData.data.LocalTimeHours + 11) % 12 + 1).ToString("00") + StringTable.es(-301238824);
				}
				else
				{
					localTimeOfDay = "AM";
					lTime.Text = ((MemoryMap.EnviroData.data.LocalTimeHours + 11) % 12 + 1).ToString("00") + StringTable.es(-301238824);
				}
				lTime.Text = lTime.Text + MemoryMap.EnviroData.data.LocalTimeMinutes.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.LocalTimeSeconds.ToString("00") + localTimeOfDay;

				// lTimeText shows the raw 24-hour hour value, unlike lTime, which uses the 12-hour
				// form.
				lTimeText.Text = MemoryMap.EnviroData.data.LocalTimeHours.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.LocalTimeMinutes.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.LocalTimeSeconds.ToString("00");
				zTime.Text = MemoryMap.EnviroData.data.ZuluTimeHours.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.ZuluTimeMinutes.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.ZuluTimeSeconds.ToString("00");
				//show the sim's elapsed timer
				if (useSimElapsedTimer)
				{
					// In local mode ete_Clock is left to ShowElapsedTime, which the rapid clock
					// and Interact drive.
					ete_Clock.Text = MemoryMap.EnviroData.data.ElapsedTimeHours.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.ElapsedTimeMinutes.ToString("00") + StringTable.es(-301238824) + MemoryMap.EnviroData.data.ElapsedTimeSeconds.ToString("00");
				}
			}
			// The power state is updated on every tick, even while sendingCode is holding the digits.
			this.Instrument_SquawkOnOff(MemoryMap.AcfSystemsData.data.AvionicsPowerOn > 0); //BUS; returns zero when unpowered, non-zero
			//now for the easy bit... read the commanded switch/rect click event
			MemoryMap.ButtonData.getButtonPress();
			// getButtonPress fills data.ButtonPressed. A recognized command is handled first and
			// only then removed, so the same press is not handled twice.
			if (pressButtonMatch.Contains(MemoryMap.ButtonData.data.ButtonPressed))
			{
				Interact(MemoryMap.ButtonData.data.ButtonPressed);
				MemoryMap.ButtonData.removeButtonPress();
			}
			//handle night lighting for positional lights for 2D
			if (InstrumentSettings.instrumentLighting == "2D-Panel")
			{
				// The 2D mode drives only the day group and the 3D mode drives only the night
				// group. Any other lighting value leaves both groups hidden as OnInit set them.
				this.xpndrLightingDayGroup.Visible = (MemoryMap.EnviroData.data.IsDark > 0.0) && InstrumentSettings.enableNightMode == true;
			}
			else if (InstrumentSettings.instrumentLighting == "3D-Cockpit")
			{
				this.xpndrLightingNightGroup.Visible = (MemoryMap.EnviroData.data.IsDark > 0.0) && InstrumentSettings.enableNightMode == true;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Hides the four digits and the mode indicator when unpowered, but the slider values are kept.
	/// instrumentIsOn is set last and gates Interact and the next tick's display.
	/// </summary>
	private void Instrument_SquawkOnOff(bool setPower)
	{
		if (setPower == true)
		{
			this.c1Digit.Visible = true;
			this.c2Digit.Visible = true;
			this.c3Digit.Visible = true;
			this.c4Digit.Visible = true;
			this.xpndrMode.Visible = true;
		}
		else
		{
			this.xpndrMode.Visible = false;
			this.c1Digit.Visible = false;
			this.c2Digit.Visible = false;
			this.c3Digit.Visible = false;
			this.c4Digit.Visible = false;
		}
		instrumentIsOn = setPower;
	}

	private void ShowElapsedTime(long seconds)
	{
		// For example, 3725 seconds gives 1 hour, (3725 - 3600) / 60 = 2 minutes and 5 seconds,
		// shown as 01, 02 and 05 joined by the separator. The divisions are integer divisions
		// before Floor, so Floor changes nothing.
		int elapsedInHours = 0;
		int elapsedInMins = 0;
		int elapsedInSecs = 0;
		if (seconds < 60)
		{
			elapsedInSecs = (int)seconds;
		}
		else if (seconds >= 60 && seconds < 3600)
		{
			elapsedInMins = Convert.ToInt32(Math.Floor((double)(seconds / 60)));
			elapsedInSecs = (int)seconds - (elapsedInMins * 60);
		}
		else if (seconds >= 3600)
		{

			elapsedInHours = Convert.ToInt32(Math.Floor((double)(seconds / 3600)));
			elapsedInMins = Convert.ToInt32(Math.Floor((double)((seconds - (elapsedInHours * 3600)) / 60)));
			elapsedInSecs = (int)seconds - (elapsedInHours * 3600) - (elapsedInMins * 60);
		}
		//fill the local elapsed timer clock
		ete_Clock.Text = elapsedInHours.ToString("00") + StringTable.es(-301238824) + elapsedInMins.ToString("00") + StringTable.es(-301238824) + elapsedInSecs.ToString("00");
	}

	private void ctxMenu_instrument_Exit_Click(object sender, EventArgs e)
	{
		// Exit is reachable only in standalone mode, because the panel branch of the constructor
		// hides it.
		this.Close();
	}

	private void toggleBezel_Click(object sender, EventArgs e)
	{
		// A checked item whose text says Show saves true, and a checked item whose text says Hide
		// saves false. Otherwise the writer is called with a null key and value. The setting is
		// then re-read so the bezel, text and check all follow what was written.
		if (toggleBezel.Checked == true && toggleBezel.Text == "Show Instrument Bezel")
		{
			IniFiles.WriteInstrumentIni("bezelSetting", "show", true.ToString());
		}
		else if (toggleBezel.Checked == true && toggleBezel.Text == "Hide Instrument Bezel")
		{
			IniFiles.WriteInstrumentIni("bezelSetting", "show", false.ToString());
		}
		else
		{
			IniFiles.WriteInstrumentIni("bezelSetting", null, null);
		}
		ReadingFromIni_ToggleInstrumentBezeling();
	}

	private void iw_main_MouseMove(object sender, MouseEventArgs e)
	{
		// Shows a hand cursor over the same 18 button elements that iw_main_MouseDown dispatches,
		// and the default cursor elsewhere.
		PerpetuumSoft.Instrumentation.Model.Element objectFind = iw_main.GetElementAt(e.X, e.Y);
		if (String.Compare(objectFind.Name, "b4sqlText") == 0 ||
			String.Compare(objectFind.Name, "b3vfrText") == 0 ||
			String.Compare(objectFind.Name, "b7vfrText") == 0 ||
			String.Compare(objectFind.Name, "b4sql") == 0 ||
			String.Compare(objectFind.Name, "b8sqlText") == 0 ||
			String.Compare(objectFind.Name, "b8sql") == 0 ||
			String.Compare(objectFind.Name, "b1volText") == 0 ||
			String.Compare(objectFind.Name, "b1vol") == 0 ||
			String.Compare(objectFind.Name, "b2memText") == 0 ||
			String.Compare(objectFind.Name, "b2mem") == 0 ||
			String.Compare(objectFind.Name, "b5volText") == 0 ||
			String.Compare(objectFind.Name, "b5vol") == 0 ||
			String.Compare(objectFind.Name, "b6memText") == 0 ||
			String.Compare(objectFind.Name, "b6mem") == 0 ||
			String.Compare(objectFind.Name, StringTable.es(-301238332)) == 0 ||
			String.Compare(objectFind.Name, StringTable.es(-301238290)) == 0 ||
			String.Compare(objectFind.Name, StringTable.es(-301238288)) == 0 ||
			String.Compare(objectFind.Name, StringTable.es(-301238395)) == 0)
		{
			this.Cursor = System.Windows.Forms.Cursors.Hand;
		}
		else
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
	}

	private void ctxMenu_instrument_Options_Click(object sender, EventArgs e)
	{
		OptionsDialog optionsWindow = new OptionsDialog();
		// The dialog is modal. Options are re-read only after it closes and is disposed, so any
		// changes apply without a restart.
		optionsWindow.ShowDialog();
		optionsWindow.Dispose();
		ReadingFromIni_Options();
	}

	private void tmr_rapidClock_Tick(object sender, EventArgs e)
	{
		// The rapid clock ticks every 1000 ms, so localElapsedSeconds counts whole seconds.
		localElapsedSeconds = localElapsedSeconds + 1;
		ShowElapsedTime(localElapsedSeconds);
	}

	protected override void Dispose(bool disposing)
	{
		// components holds the context menu and both designer timers. The constructor's shutdown
		// timer is not in it.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the widget, whose model comes from a resource stream, along with the menu and the
	/// timers. The tick interval is set later in OnInit, and the rapid clock starts disabled.
	/// TransparencyKey equals BackColor, so only the widget's drawing shows. KeyDown and MouseDown
	/// are wired on both the form and the widget, and Load runs OnInit.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorForm));
		this.iw_main = new PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget();
		this.ctxMenu_instrument = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.ctxMenu_instrument_Options = new System.Windows.Forms.ToolStripMenuItem();
		this.ctxMenu_instrument_OnTop = new System.Windows.Forms.ToolStripMenuItem();
		this.toggleBezel = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.ctxMenu_instrument_Size = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.ctxMenu_instrument_Exit = new System.Windows.Forms.ToolStripMenuItem();
		this.tmr_instrumentTick = new System.Windows.Forms.Timer(this.components);
		this.tmr_rapidClock = new System.Windows.Forms.Timer(this.components);
		this.ctxMenu_instrument.SuspendLayout();
		this.SuspendLayout();
		//
		// iw_main
		//
		this.iw_main.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
		this.iw_main.ContextMenuStrip = this.ctxMenu_instrument;
		this.iw_main.Cursor = System.Windows.Forms.Cursors.Default;
		this.iw_main.HideFocusRectangle = true;
		this.iw_main.InstrumentationStream = resources.GetString(StringTable.es(-301238790));
		this.iw_main.Location = new System.Drawing.Point(0, 0);
		this.iw_main.Maximum = 0D;
		this.iw_main.Minimum = 0D;
		this.iw_main.Name = StringTable.es(-301238883);
		this.iw_main.Size = new System.Drawing.Size(500, 130);
		this.iw_main.TabIndex = 2;
		this.iw_main.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
		this.iw_main.MouseDown += new System.Windows.Forms.MouseEventHandler(this.iw_main_MouseDown);
		this.iw_main.MouseMove += new System.Windows.Forms.MouseEventHandler(this.iw_main_MouseMove);
		this.iw_main.MouseUp += new System.Windows.Forms.MouseEventHandler(this.iw_main_MouseUp);
		//
		// ctxMenu_instrument
		//
		this.ctxMenu_instrument.Font = new System.Drawing.Font(StringTable.es(-301238878), 9F);
		this.ctxMenu_instrument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ctxMenu_instrument_Options,
			this.ctxMenu_instrument_OnTop,
			this.toggleBezel,
			this.toolStripSeparator1,
			this.ctxMenu_instrument_Size,
			this.toolStripSeparator2,
			this.ctxMenu_instrument_Exit});
		this.ctxMenu_instrument.Name = StringTable.es(-301238851);
		this.ctxMenu_instrument.Size = new System.Drawing.Size(186, 126);
		//
		// ctxMenu_instrument_Options
		//
		this.ctxMenu_instrument_Options.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.es(-301238971))));
		this.ctxMenu_instrument_Options.Name = StringTable.es(-301238938);
		this.ctxMenu_instrument_Options.Size = new System.Drawing.Size(185, 22);
		this.ctxMenu_instrument_Options.Text = StringTable.es(-301239031);
		this.ctxMenu_instrument_Options.ToolTipText = StringTable.es(-301239017);
		this.ctxMenu_instrument_Options.Click += new System.EventHandler(this.ctxMenu_instrument_Options_Click);
		//
		// ctxMenu_instrument_OnTop
		//
		this.ctxMenu_instrument_OnTop.CheckOnClick = true;
		this.ctxMenu_instrument_OnTop.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.es(-301238988))));
		this.ctxMenu_instrument_OnTop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.ctxMenu_instrument_OnTop.Name = StringTable.es(-301237547);
		this.ctxMenu_instrument_OnTop.Size = new System.Drawing.Size(185, 22);
		this.ctxMenu_instrument_OnTop.Text = StringTable.es(-301237520);
		this.ctxMenu_instrument_OnTop.ToolTipText = StringTable.es(-301237604);
		this.ctxMenu_instrument_OnTop.CheckedChanged += new System.EventHandler(this.ctxMenu_instrument_OnTop_CheckedChanged);
		this.ctxMenu_instrument_OnTop.Click += new System.EventHandler(this.OnTopToggle);
		//
		// toggleBezel
		//
		this.toggleBezel.CheckOnClick = true;
		this.toggleBezel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.es(-301237686))));
		this.toggleBezel.Name = StringTable.es(-301237651);
		this.toggleBezel.Size = new System.Drawing.Size(185, 22);
		this.toggleBezel.Text = "Show Instrument Bezel";
		this.toggleBezel.Click += new System.EventHandler(this.toggleBezel_Click);
		//
		// toolStripSeparator1
		//
		this.toolStripSeparator1.Name = StringTable.es(-301237758);
		this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
		//
		// ctxMenu_instrument_Size
		//
		this.ctxMenu_instrument_Size.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.es(-301237720))));
		this.ctxMenu_instrument_Size.Name = StringTable.es(-301237706);
		this.ctxMenu_instrument_Size.Size = new System.Drawing.Size(185, 22);
		this.ctxMenu_instrument_Size.Text = StringTable.es(-301237286);
		this.ctxMenu_instrument_Size.Click += new System.EventHandler(this.ctxMenu_instrument_Zoom_Click);
		//
		// toolStripSeparator2
		//
		this.toolStripSeparator2.Name = StringTable.es(-301237269);
		this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
		//
		// ctxMenu_instrument_Exit
		//
		this.ctxMenu_instrument_Exit.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.es(-301237260))));
		this.ctxMenu_instrument_Exit.Name = StringTable.es(-301237351);
		this.ctxMenu_instrument_Exit.Size = new System.Drawing.Size(185, 22);
		this.ctxMenu_instrument_Exit.Text = StringTable.es(-301237336);
		this.ctxMenu_instrument_Exit.ToolTipText = StringTable.es(-301237337);
		this.ctxMenu_instrument_Exit.Click += new System.EventHandler(this.ctxMenu_instrument_Exit_Click);
		//
		// tmr_instrumentTick
		//
		this.tmr_instrumentTick.Tick += new System.EventHandler(this.tmr_instrumentTick_Tick);
		//
		// tmr_rapidClock
		//
		this.tmr_rapidClock.Interval = 1000;
		this.tmr_rapidClock.Tick += new System.EventHandler(this.tmr_rapidClock_Tick);
		//
		// IndicatorForm
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.DarkSlateGray;
		this.ClientSize = new System.Drawing.Size(500, 130);
		this.ControlBox = false;
		this.Controls.Add(this.iw_main);
		this.DoubleBuffered = true;
		this.Font = new System.Drawing.Font(StringTable.es(-301237431), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ForeColor = System.Drawing.SystemColors.ControlText;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringTable.es(-301237420);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.TopMost = true;
		this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
		this.Deactivate += new System.EventHandler(this.IndicatorForm_Deactivate);
		this.Load += new System.EventHandler(this.OnInit);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.iw_main_MouseDown);
		this.ctxMenu_instrument.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	#endregion
}
