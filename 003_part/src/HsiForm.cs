/*
 * Drives a borderless, always-on-top instrument widget from simulator values held in shared memory
 * areas, and lets panel button presses change the course, heading bug, bearing pointers and arc.
 * The constructor sets the instrument ini path and the two network endpoints. The Load handler
 * then binds the widget's model objects by name, reads settings, opens the memory areas and starts
 * both timers, in that order. timerReadValues reads every area and sets, for each moving part, a
 * step count and a per-step delta; timerStart applies one step per 50 ms tick, so parts glide
 * rather than jump. Window position, lock and zoom are written to the instrument ini on each zoom
 * step and on deactivation, and are read back on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Net;
using MemoryMap;
using System.Linq;

/// <summary>
/// The form draws nothing itself: DarkSlateGray is both its background and its transparency key, so
/// only the widget nD shows, on a square form of 320 pixels times the zoom scale.
/// </summary>
public sealed class HsiForm : System.Windows.Forms.Form
{

	// Process Command line variables
	public string[] commandLineArgs = Environment.GetCommandLineArgs();

	// Instrument display scale
	private double dblZoom = 1;
    
    // Define data step number
	private int intSteppingBy = InstrumentSettings.defaultStepping;

	// Display side and heading source
	private string displaySide = StringDecoder.ez(-1285140950);
	/// <summary>
	/// Both fields start at fixed strings, but get_Settings replaces them, from the ini or from its
	/// own defaults, before either timer starts.
	/// </summary>
	private string pfdsource = StringDecoder.ez(-1285140888);

	// ADF pointer modes
	private string adf1Mode = string.Empty;
	/// <summary>
	/// An empty mode means that pointer is off: timerStart skips its needle, and no bearing source
	/// in timerReadValues matches it, so its step count is not recomputed.
	/// </summary>
	private string adf2Mode = string.Empty;

	// Power variables
	private bool isBusPowered;
	/// <summary>
	/// Both power flags go to PowerUtils.IsSwitchedOn at the end of every read tick that completes.
	/// get_Settings sets them, and its default for isOnByDefault is false, not this starting true.
	/// </summary>
	private bool isOnByDefault = true;

	// Follow ADF and arc settings from the simulator data
	private bool adfModeLock = true;

	// Controls tumb wheel zoom of instrument display
	private bool keepSize = false;

	// Speed used for time to station
	private double m_douSpeed;

	// headings, crs, deviation, adf
	private double m_douHeadingDelta;
	/// <summary>
	/// Each Delta and Steps pair below is written by the read tick (through setNeedleSteps for the
	/// angular parts) and consumed by timerStart, which adds the delta once per tick and counts the
	/// steps down to zero.
	/// </summary>
	private int m_intHeadingSteps = 0;

	private double m_douHeadingbugDelta;  
	private int m_intHeadingbugSteps = 0;

	private double m_douCrsPilotDelta; 
	private int m_intCrsPilotSteps = 0;

	/// <summary>
	/// Course deviation is stepped in a straight line toward its target, without the 360 wrap or
	/// short-way turn the other pairs use.
	/// </summary>
	private double m_douHdefDelta;
	private int m_intHdefSteps = 0;


	/// <summary>
	/// The Current fields hold the last pointer setting taken from the simulator, so setADF1 and
	/// setADF2 act only when that setting changes. Both start at 0, which matches the empty
	/// starting mode.
	/// </summary>
	private double m_douAdf1Current,
				   m_douAdf1Delta;
	private int m_intAdf1Steps = 0;


	private double m_douAdf2Current,
				   m_douAdf2Delta;
	private int m_intAdf2Steps = 0;



	// Instume sliders from .ids file
	private PerpetuumSoft.Instrumentation.Model.Slider sldHeadingCard;
    /// <summary>
    /// The static model objects are shared by every HsiForm in the process and are rebound by each
    /// form's Load handler. NAVTune and the ForServer methods change them directly.
    /// </summary>
    private static PerpetuumSoft.Instrumentation.Model.Slider sldHeadingBug;
    private PerpetuumSoft.Instrumentation.Model.Slider sldNavSource;
    private PerpetuumSoft.Instrumentation.Model.Slider sldHdef;
    private PerpetuumSoft.Instrumentation.Model.Slider sldGroundSpeed;
    private static PerpetuumSoft.Instrumentation.Model.Slider sldCrsSelector;
    private PerpetuumSoft.Instrumentation.Model.Group sldHSIGlideP;
    private PerpetuumSoft.Instrumentation.Model.Group sldHSIGlideC;
    private PerpetuumSoft.Instrumentation.Model.Group sldHSIVoR;
    /// <summary>
    /// setPowerState shows powerCover while the instrument is unpowered and hides it while powered.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.Group powerCover;
    /// <summary>
    /// setToFrom shows at most one of these two needles at a time, chosen by the TO/FROM value.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.Needle sldCrsPilot;
    private PerpetuumSoft.Instrumentation.Model.Needle sldCrsCopilot;
    private PerpetuumSoft.Instrumentation.Model.Slider sldDistance;
    private PerpetuumSoft.Instrumentation.Model.Slider sldDME;
    /// <summary>
    /// lblMIN carries the time-to-station text from setTimeToStation, and setToFrom shows or hides
    /// it together with sldDistance.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.Label lblMIN;
    private static PerpetuumSoft.Instrumentation.Model.Slider sldADF1_Needle;
    private static PerpetuumSoft.Instrumentation.Model.Slider sldADF2_Needle;
    private PerpetuumSoft.Instrumentation.Model.Label lblADF1;
    private PerpetuumSoft.Instrumentation.Model.Label lblADF2;
    private static PerpetuumSoft.Instrumentation.Model.Slider sldArc;



	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// timerStart ticks every 50 ms, as set in InitializeComponent. It stays off until the end of
	/// the Load handler, after the model objects it uses are bound.
	/// </summary>
	private System.Windows.Forms.Timer timerStart;
    private PerpetuumSoft.Instrumentation.Windows.Forms.Widget nD;
    /// <summary>
    /// Its interval is taken from InstrumentSettings.valueReadInterval in the Load handler, just
    /// before it is enabled.
    /// </summary>
    private System.Windows.Forms.Timer timerReadValues;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem mnuSettings;
    /// <summary>
    /// mnuLock has CheckOnClick set, so by the time its Click handler runs, Checked already holds
    /// the new state.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem mnuLock;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem mnuReset;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem mnuClose;

	//P/Invoke declarations
	[DllImport("user32.dll")]public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
	/// <summary>
	/// nD_MouseDown uses these two together for an unlocked instrument: it releases mouse capture,
	/// then sends message 161 with wParam 2 to this form's own handle.
	/// </summary>
	[DllImport("user32.dll")]public static extern bool ReleaseCapture();

	#region Constructor Destructor
	/// <summary>
	/// With 12 or more command-line entries (the first being the program path), the instrument runs
	/// as a process. Settings are parsed, the ini path is built from panel name and instrument
	/// number, Close is hidden, and both endpoints share the configured address, with the value
	/// port one above the command port (port 5000 gives 5001). With fewer entries, a fixed ini path
	/// is used and the endpoints are built from whatever address and port the channels already
	/// hold. An address that does not parse makes IPAddress.Parse throw here.
	/// </summary>
	public HsiForm (){

		InitializeComponent();

		// See if this instrument is to run as a process
		if (commandLineArgs.Length >= 12) {
            // If we are running as a process 
            // 1. Perse both the the Command Line args and the information in the relevant section of the Config file and
            // put the results into the InstrumentSettings class. Thereafter use these as required.
            StartUp.parseCommandLine(commandLineArgs);

            // Process exisiting instrument settings
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + StringDecoder.ez(-1285141482) + InstrumentSettings.panelName + StringDecoder.ez(-1285141500) + InstrumentSettings.instrumentNumber + StringDecoder.ez(-1285141493);

            // Hide close option from context menu
            mnuClose.Visible = false;
            toolStripSeparator3.Visible = false;

            // Assign IP settings for DLL use
            CommandChannel.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            CommandChannel.port = InstrumentSettings.interfacePortNumber;
            CommandChannel.endPoint = new IPEndPoint(CommandChannel.address, CommandChannel.port);

            ValueChannel.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            ValueChannel.port = InstrumentSettings.interfacePortNumber + 1;
            ValueChannel.endPoint = new IPEndPoint(ValueChannel.address, ValueChannel.port);

			// If instrument is to be locked (ie. not movable) then remove context menu
			if (InstrumentSettings.lockInstrument) {
				// This clears the ContextMenu property. The designer attaches the menu through
				// ContextMenuStrip, which the Load handler clears when lockInstrument is set.
				this.nD.ContextMenu = null;
			}

		}else{
			ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + StringDecoder.ez(-1285141378);
			CommandChannel.endPoint = new IPEndPoint(CommandChannel.address, CommandChannel.port);
			ValueChannel.endPoint = new IPEndPoint(ValueChannel.address, ValueChannel.port);
		}
        

		// When unlicensed, a timer of 600000 ms (ten minutes) calls LicenseWatermark, which hides
		// the widget.
		if (!InstrumentSettings.instrumentLicensed){
			Timer tmrTimeOut = new Timer();
			tmrTimeOut.Tick +=new EventHandler(LicenseWatermark);
			tmrTimeOut.Interval = 600000;
			tmrTimeOut.Enabled = true;
		}

        // Make sure this form gets mouse wheel messages
        nD.MouseWheel += new MouseEventHandler(MouseWheelHandler);
        

	}

	/// <summary>
	/// Releases the designer's container, which owns both designer timers and the context menu,
	/// before the base form is disposed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	#endregion



	#region Event Handler
    // Hide the instrument when running unlicensed
    private void LicenseWatermark(Object Sender, EventArgs ea)
    {
        // With nD hidden, nD_MouseDown also ignores presses, since it acts only while nD is
        // visible.
        this.nD.Visible = false;
    }

	// On instrument loaded
    private void HsiForm_OnLoad(object Sender, EventArgs ea)
    {
        // Each model object is fetched by name and cast with as. A name the instrument lacks, or
        // an object of another type, leaves the field null; its later use then throws, and inside
        // the read tick that exception is swallowed by the catch.
        this.sldHeadingCard = nD.Instrument.GetObject(StringDecoder.ez(-1285141376)) as PerpetuumSoft.Instrumentation.Model.Slider;
        sldHeadingBug = nD.Instrument.GetObject(StringDecoder.ez(-1285141258)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.sldCrsPilot = nD.Instrument.GetObject(StringDecoder.ez(-1285141273)) as PerpetuumSoft.Instrumentation.Model.Needle;
        this.sldCrsCopilot = nD.Instrument.GetObject(StringDecoder.ez(-1285141290)) as PerpetuumSoft.Instrumentation.Model.Needle;
        this.sldNavSource = nD.Instrument.GetObject(StringDecoder.ez(-1285141305)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.sldHdef = nD.Instrument.GetObject(StringDecoder.ez(-1285141198)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.sldGroundSpeed = nD.Instrument.GetObject(StringDecoder.ez(-1285141202)) as PerpetuumSoft.Instrumentation.Model.Slider;
        sldCrsSelector = nD.Instrument.GetObject(StringDecoder.ez(-1285141224)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.sldDistance = nD.Instrument.GetObject(StringDecoder.ez(-1285141240)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.sldDME = nD.Instrument.GetObject(StringDecoder.ez(-1285141128)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.lblMIN = nD.Instrument.GetObject(StringDecoder.ez(-1285141163)) as PerpetuumSoft.Instrumentation.Model.Label;
        sldADF1_Needle = nD.Instrument.GetObject(StringDecoder.ez(-1285141179)) as PerpetuumSoft.Instrumentation.Model.Slider;
        sldADF2_Needle = nD.Instrument.GetObject(StringDecoder.ez(-1285141068)) as PerpetuumSoft.Instrumentation.Model.Slider;
        sldArc = nD.Instrument.GetObject(StringDecoder.ez(-1285141061)) as PerpetuumSoft.Instrumentation.Model.Slider;
        this.lblADF1 = nD.Instrument.GetObject(StringDecoder.ez(-1285141100)) as PerpetuumSoft.Instrumentation.Model.Label;
        this.lblADF2 = nD.Instrument.GetObject(StringDecoder.ez(-1285141120)) as PerpetuumSoft.Instrumentation.Model.Label;
        this.sldHSIGlideP = nD.Instrument.GetObject(StringDecoder.ez(-1285140996)) as PerpetuumSoft.Instrumentation.Model.Group;
        this.powerCover = nD.Instrument.GetObject(StringDecoder.ez(-1285141011)) as PerpetuumSoft.Instrumentation.Model.Group;
        this.sldHSIGlideC = nD.Instrument.GetObject(StringDecoder.ez(-1285141026)) as PerpetuumSoft.Instrumentation.Model.Group;
        this.sldHSIVoR = nD.Instrument.GetObject(StringDecoder.ez(-1285141962)) as PerpetuumSoft.Instrumentation.Model.Group;

        // sldDME holds 1 until the first read tick writes the DME value for the chosen side.
        this.sldDME.Value = 1;


		this.nD.Instrument.Recalculate();

        // Call a subroutine to initialise the Settings variables from the current version of the config file
        //  Needed to pick up *any* changes made since last execution of the instrument
        get_Settings();

        // readSettings uses the ini path set in the constructor; it places and sizes the form and
        // may turn keepSize on.
        readSettings();

        // The memory areas must be open before timerReadValues is enabled below, because each of
        // its ticks reads them.
        initFSMemoryMap();

        // If we are running as a process disable context menu
        if (InstrumentSettings.lockInstrument) {
            // Disable context menu for zoom and lock toggle, and lock even without a stored value
            this.nD.ContextMenuStrip = null;
            this.keepSize = true;
        }


        this.timerStart.Enabled = true;

        // A WinForms Timer rejects an interval below 1 with an exception, so valueReadInterval
        // must be positive.
        timerReadValues.Interval = InstrumentSettings.valueReadInterval;
        timerReadValues.Enabled = true;
    }

    // Open the shared memory areas
    private void initFSMemoryMap()
    {
        // Each area is opened or created and then initialized, in pairs. PowerUtils is initialized
        // last, before the first IsSwitchedOn call in the read tick.
        MemoryMap.FlightData.openOrCreate();
        MemoryMap.FlightData.initialize();
        MemoryMap.HSIData.openOrCreate();
        MemoryMap.HSIData.initialize();
        MemoryMap.NavigationData.openOrCreate();
        MemoryMap.NavigationData.initialize();
        MemoryMap.GPSData.openOrCreate();
        MemoryMap.GPSData.initialize();
        MemoryMap.AutoPilotData.openOrCreate();
        MemoryMap.AutoPilotData.initialize();
        MemoryMap.MiscData.openOrCreate();
        MemoryMap.MiscData.initialize();
        MemoryMap.AcfSystemsData.openOrCreate();
        MemoryMap.AcfSystemsData.initialize();
        MemoryMap.ButtonData.openOrCreate();
        MemoryMap.ButtonData.initialize();
        PowerUtils.initialize();
    }

	#endregion





	#region Zoom Support

	/// <summary>
	/// The form is kept square at 320 pixels times the scale, rounded: a scale of 1.25 gives 400 by
	/// 400, and the widget gets the same size and zoom scale.
	/// </summary>
	private void setInstrumentSize(double instrumentScale) {
		Size = new Size((int)Math.Round(320 * instrumentScale), (int)Math.Round(320 * instrumentScale));
		nD.Size = Size;
		nD.ZoomScale = instrumentScale;
	}

	/// <summary>
	/// A standard wheel notch reports a Delta of 120, so each notch moves the scale by 120 / 1000 /
	/// 16 = 0.0075, the same step as the plus and minus keys. From 1, one notch up gives 1.0075 and
	/// a 322 by 322 form.
	/// </summary>
	private void MouseWheelHandler(Object Sender, System.Windows.Forms.MouseEventArgs e) {

        // If zoom feature disabled then ignore
        if (keepSize) {
            return;
        }

		// Normalise to 1 and devide by number of "clicks" set in Windows
		double theScale = e.Delta / 1000.0 / 16;
		dblZoom += theScale;
		setInstrumentSize(dblZoom);

        // Each zoom step also writes screen, position, lock and zoom to the ini, so the new size
        // survives a restart.
        setAppearenceParameters();

	}

    private void nD_KeyDown(object Sender, System.Windows.Forms.KeyEventArgs k)
    {
        // Any key other than plus and minus keeps the zoom but still resizes and saves. Locked,
        // as with the wheel, no key does.
        if (keepSize) {
            return;
        }
        double theScale = 0;

        if (k.KeyCode == Keys.Add)
        {
            theScale = 0.0075;
        } else if (k.KeyCode == Keys.Subtract) {
            theScale = -0.0075;
        }

        dblZoom += theScale;
        setInstrumentSize(dblZoom);

        setAppearenceParameters();

    }


    /// <summary>
    /// Placement is stored relative to the screen the form is on. For a screen whose bounds start
    /// at X 1920, with the form at X 2000, the stored offset is 80; readSettings adds the stored
    /// screen's origin back.
    /// </summary>
    private void setAppearenceParameters() {
        
        // Find out on which screen is this instrument located
        Screen theScreenObject = Screen.FromControl(this);
        // The screen number is the form's screen's index in Screen.AllScreens, which readSettings
        // uses to pick the same screen again.
        int theScreenNumber = Array.IndexOf(Screen.AllScreens, theScreenObject);

        //    Get the primary display cooridnates (as an offset to those of the instrument
        Rectangle theBoundsObject = theScreenObject.Bounds;
        int x = theBoundsObject.X;
        int y = theBoundsObject.Y;

    	int offsetX = Location.X - x;
		int offsetY = Location.Y - y;

		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141416), theScreenNumber.ToString());
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141426), offsetX.ToString());
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141322), offsetY.ToString());
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141314), mnuLock.Checked.ToString());

		// The zoom is written in the current culture's number format, which double.Parse in
		// readSettings also uses, so it reads back under the same culture.
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141331), StringDecoder.ez(-1285141360), dblZoom.ToString());

    }

	#endregion Zoom Support




	#region Settings Support
    // Read instrument settings
	private void readSettings() {

        // Initial instrument screen placement and size
		if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141426)) != null) {
            // Default to primary screen
            int theScreenNumber = 0;
            
            // Use stored screen if it exists
            if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141416)) != null) {
               // Nothing is restored unless the X offset key exists. Then the stored screen number
               // is used if present, and a stored value that is not an integer makes int.Parse
               // throw.
               theScreenNumber = int.Parse(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141416)));
            }

            // Check if user has changed screens
            if (theScreenNumber > Screen.AllScreens.Count() - 1) {
                // A stored number past the last screen, such as 2 when only indexes 0 and 1 exist,
                // falls back to index 0.
                theScreenNumber = 0;
            }

            // Read screen's pixel coordinates
            Screen theScreenObject = Screen.AllScreens[theScreenNumber];
            int x = theScreenObject.Bounds.X;
            int y = theScreenObject.Bounds.Y;

            // Read offsets from top corner of selected screen
            int offsetX = (int.Parse(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141426))) + x);
            // Adding the screen's origin turns the stored offsets back into desktop coordinates:
            // origin X 1920 plus offset 80 places the form at X 2000.
            int offsetY = (int.Parse(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141322))) + y);

            // Move to last saved position
            Location = new Point(offsetX, offsetY);

            if(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141314)) != null) {
                // A configured lockInstrument forces keepSize on; without a stored lock value the
                // load does.
                this.keepSize = (bool.Parse(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141314))) || InstrumentSettings.lockInstrument);
            } else {
                this.keepSize = false;
            }

            // Setting Checked raises CheckedChanged, so mnuReset is enabled or disabled to match
            // the lock.
            mnuLock.Checked = this.keepSize;

            if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141331), StringDecoder.ez(-1285141360)) != null) {
                // A stored zoom replaces dblZoom. Without one, or without a stored X offset,
                // dblZoom stays 1 and the size call below gives 320 by 320.
                dblZoom = double.Parse(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285141331), StringDecoder.ez(-1285141360)));
            }
		}

        // Set instrument size
        setInstrumentSize(dblZoom);
    }

    /// <summary>
    /// Missing keys fall back to defaults. displaySide takes the same string the read tick uses as the
    /// pilot side, and pfdsource takes the third of its three values. Bus power defaults to on and
    /// on-by-default to off. Text that is present but not a boolean makes Convert.ToBoolean throw.
    /// </summary>
    private void get_Settings()
    {

        // Each key is read twice, once to test for null and once to take the value. The method
        // runs again after the settings dialog closes, so side, source and power changes apply
        // from the next read tick.
        if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140950)) != null)
        {
            displaySide = IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140950));
        }
        else
        {
            displaySide = StringDecoder.ez(-1285140950);
        }


        if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140869)) != null)
        {
            pfdsource = IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140869));
        }
        else
        {
            pfdsource = StringDecoder.ez(-1285140916);
        }

        if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140962)) != null)
        {
            this.isBusPowered = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140962)));
        }
        else
        {
            this.isBusPowered = true;
        }

        if (IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140983)) != null)
        {
            this.isOnByDefault = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringDecoder.ez(-1285140933), StringDecoder.ez(-1285140983)));
        }
        else
        {
            this.isOnByDefault = false;
        }

    }
    #endregion



	#region Mouse Events to accommodate invisible clicks
	// Mous Down on instrumene canvas
	private void nD_MouseDown(Object Sender, System.Windows.Forms.MouseEventArgs ea)
	{
		// Presses count only with the left button and only while the widget is visible.
		if (nD.Visible) {
			if (ea.Button == MouseButtons.Left) {
				// A locked instrument only shows the No cursor; nD_MouseUp later restores the
				// default cursor.
				if (keepSize) {
					Cursor.Current = Cursors.No;
				}else{
					Cursor.Current = Cursors.Hand;
					ReleaseCapture();
					SendMessage(this.Handle, 161, 2, 0);
				}
			}
		}
	}

	private void HsiForm_Deactivate(Object Sender, System.EventArgs ea){
        // Deactivation writes placement, lock and zoom, so a move is saved once focus leaves the
        // form, even without a zoom step.
        setAppearenceParameters();
	}
	#endregion





	#region Instrument routines
	private string instrumentSize(double instrumentScale) {
        return instrumentScale.ToString();
	}


	private void nD_MouseUp(Object Sender, System.Windows.Forms.MouseEventArgs ea)
	{
		Cursor.Current = Cursors.Default;
	}

	// Instrument Configuration :
	private void mnuSettings_Click(Object Sender, EventArgs ea)
	{

        // Start the info form
        InfoDialog f = new InfoDialog();
        // ShowDialog blocks until the dialog closes. Only get_Settings runs afterwards, so
        // placement and zoom are not reloaded from the ini.
        f.ShowDialog();
        f.Dispose();

        // Get the updated Settings
        get_Settings();
        
	}

	private void mnuLock_Click(Object Sender, EventArgs ea)
	{
		// The new lock state goes to the same key readSettings reads, and keepSize follows it at
		// once, so wheel, keys and dragging are blocked or freed immediately.
		IniFiles.WriteInstrumentIni(StringDecoder.ez(-1285141399), StringDecoder.ez(-1285141314), mnuLock.Checked.ToString());
		keepSize = mnuLock.Checked;
	}

	private void mnuLock_CheckedChanged(Object Sender, EventArgs ea)
	{
		// Reset stays disabled while locked, so a locked instrument cannot change size from the
		// menu.
		mnuReset.Enabled = !mnuLock.Checked;
	}

	private void mnuReset_Click(Object Sender, EventArgs ea)
	{
		// The reset size is not written to the ini here; it is saved on the next zoom step or
		// deactivation.
		dblZoom = 1;
		setInstrumentSize(dblZoom);
	}

	private void mnuClose_Click(Object Sender, EventArgs ea)
	{
		Close();
	}

	// Instrument driving timer subroutine
	private void timerStart_Tick(Object sender, EventArgs e)
	{
		// Each wrapped angle stays between 0 and 360: a sum of 360 or more drops by 360, and a sum
		// of 0 or less gains 360. So an exact 0 becomes 360 and an exact 360 becomes 0.
		double Delta;

		// Heading Card
		if (m_intHeadingSteps > 0) {	
			// The card holds the negated heading: heading 359 is held as -359, so with a delta of
			// +2 the sum 361 wraps to 1 and is stored as -1.
			Delta = sldHeadingCard.Value * -1;
			Delta = Delta + m_douHeadingDelta;
			if (Delta >= 360) {
				sldHeadingCard.Value = (Delta - 360) * -1;
			} else if (Delta <= 0) {
				sldHeadingCard.Value = (360 + Delta) * -1;
			} else {
				sldHeadingCard.Value = Delta * -1;
			}
			m_intHeadingSteps -= 1;
		}


		// Heading Bug
		if (m_intHeadingbugSteps > 0) {
			Delta = sldHeadingBug.Value;
			Delta = Delta + m_douHeadingbugDelta;
			if (Delta >= 360) {
				sldHeadingBug.Value = Delta - 360;
			} else if (Delta <= 0) {
				sldHeadingBug.Value = 360 + Delta;
			}else{
				sldHeadingBug.Value = Delta;
			}
			m_intHeadingbugSteps -= 1;
		}


		// Course
		if (m_intCrsPilotSteps > 0) {
			Delta = sldCrsSelector.Value;
			Delta = Delta + m_douCrsPilotDelta;
			if (Delta >= 360) {
				sldCrsSelector.Value = Delta - 360;
			} else if (Delta <= 0) {
				sldCrsSelector.Value = 360 + Delta;
			}else{
				sldCrsSelector.Value = Delta;
			}
			m_intCrsPilotSteps -= 1;
		}


		// Course deviation
		if (m_intHdefSteps > 0) {
			sldHdef.Value = sldHdef.Value + m_douHdefDelta;
			m_intHdefSteps -= 1;
		}


		// ADF Left
		if (adf1Mode != string.Empty && m_intAdf1Steps > 0) {
			// A needle whose mode is empty keeps its remaining steps without moving.
			Delta = sldADF1_Needle.Value;
			Delta = Delta + m_douAdf1Delta;
			if (Delta >= 360) {
				sldADF1_Needle.Value = Delta - 360;
			} else if (Delta <= 0) {
				sldADF1_Needle.Value = 360 + Delta;
			}else{
				sldADF1_Needle.Value = Delta;
			}
			m_intAdf1Steps -= 1;
		}


		// ADF Right
		if (adf2Mode != string.Empty && m_intAdf2Steps > 0) {
			Delta = sldADF2_Needle.Value;
			Delta = Delta + m_douAdf2Delta;
			if (Delta >= 360) {
				sldADF2_Needle.Value = Delta - 360;
			} else if (Delta <= 0) {
				sldADF2_Needle.Value = 360 + Delta;
			}else{
				sldADF2_Needle.Value = Delta;
			}
			m_intAdf2Steps -= 1;
		}

	}

	// Work out steps and step size towards a new angle, turning the short way round
	private void setNeedleSteps(double target, double current, ref int steps, ref double delta)
	{
		// Equal values stop the part. Otherwise the gap is split over intSteppingBy steps, taken
		// the short way. From 350 to 10 the gap is 10 + 360 - 350 = 20, so with 10 steps the
		// needle gains 2 per tick; from 10 to 350 it is 350 - 10 - 360 = -20, so it loses 2 per
		// tick. A gap of exactly 180 is taken directly.
		if (target != current) {
			// Every read tick restarts the count from the current position. If reads come faster
			// than intSteppingBy ticks of timerStart, the part covers only part of the gap before
			// the next restart.
			steps = intSteppingBy;
			// Gaps over 180 degrees are taken across north, so the needle turns the short way.
			if (target > current && target - current > 180) {
				delta = (target - current - 360) / steps;
			} else if (target < current && current - target > 180) {
				delta = (target + 360 - current) / steps;
			} else {
				delta = (target - current) / steps;
			}
		} else {
			steps = 0;
			delta = 0;
		}
	}

	// Read the simulator values and set the instrument targets
	private void timerReadValues_Tick(Object sender, EventArgs e)
	{
		// Each array holds eight button ids that NAVTune handles. A press counts only when it is
		// in the array for the configured side.
		string[] pilotButtons = new string[] { StringDecoder.ez(-1285141761), StringDecoder.ez(-1285141713), StringDecoder.ez(-1285141849), StringDecoder.ez(-1285141897), StringDecoder.ez(-1285141657), StringDecoder.ez(-1285141621), StringDecoder.ez(-1285141521), StringDecoder.ez(-1285141567) };
		string[] copilotButtons = new string[] { StringDecoder.ez(-1285141820), StringDecoder.ez(-1285141759), StringDecoder.ez(-1285141863), StringDecoder.ez(-1285141924), StringDecoder.ez(-1285141628), StringDecoder.ez(-1285141512), StringDecoder.ez(-1285141549), StringDecoder.ez(-1285142475) };

		// An exception anywhere in the tick, such as from an unbound model object, silently ends
		// that tick, skipping the power update at its end; the next tick starts over.
		try {
			MemoryMap.FlightData.read();
			MemoryMap.AutoPilotData.read();
			MemoryMap.NavigationData.read();
			MemoryMap.HSIData.read();
			MemoryMap.GPSData.read();
			MemoryMap.AcfSystemsData.read();
			MemoryMap.MiscData.read();

			// A displaySide that matches neither string still takes the non-pilot branches for
			// heading, bug, course and deviation, but gets no TO/FROM, source, DME, speed or
			// distance update.
			string pilotSide = StringDecoder.ez(-1285140950);
			string copilotSide = StringDecoder.ez(-1285140766);
			string simulatorName = StringDecoder.ez(-1285142413);
			double target = 0;

			// Heading
			if (displaySide == pilotSide) {
				// On the pilot side, ElectricHeadingPilot and AHARSHeadingPilot are used only when
				// MiscData reports the simulator named above; otherwise the pilot vacuum heading
				// is used. A source matching none of the three leaves the target at 0.
				if (pfdsource == StringDecoder.ez(-1285140888)) {
					target = MemoryMap.FlightData.data.VacuumHeadingPilot;
				} else if (pfdsource == StringDecoder.ez(-1285140899)) {
					if (MemoryMap.MiscData.data.Simulator == simulatorName) {
						target = MemoryMap.FlightData.data.ElectricHeadingPilot;
					} else {
						target = MemoryMap.FlightData.data.VacuumHeadingPilot;
					}
				} else if (pfdsource == StringDecoder.ez(-1285140916)) {
					if (MemoryMap.MiscData.data.Simulator == simulatorName) {
						target = MemoryMap.FlightData.data.AHARSHeadingPilot;
					} else {
						target = MemoryMap.FlightData.data.VacuumHeadingPilot;
					}
				}
			} else if (pfdsource == StringDecoder.ez(-1285140888)) {
				// On the other side, every copilot heading, the vacuum one included, is used only
				// with that simulator; any other simulator gets the pilot vacuum heading.
				if (MemoryMap.MiscData.data.Simulator == simulatorName) {
					target = MemoryMap.FlightData.data.VacuumHeadingCopilot;
				} else {
					target = MemoryMap.FlightData.data.VacuumHeadingPilot;
				}
			} else if (pfdsource == StringDecoder.ez(-1285140899)) {
				if (MemoryMap.MiscData.data.Simulator == simulatorName) {
					target = MemoryMap.FlightData.data.ElectricHeadingCopilot;
				} else {
					target = MemoryMap.FlightData.data.VacuumHeadingPilot;
				}
			} else if (pfdsource == StringDecoder.ez(-1285140916)) {
				if (MemoryMap.MiscData.data.Simulator == simulatorName) {
					target = MemoryMap.FlightData.data.AHARSHeadingCopilot;
				} else {
					target = MemoryMap.FlightData.data.VacuumHeadingPilot;
				}
			}
			// The card holds the negated heading, so its value is negated back before it is
			// compared with the target.
			setNeedleSteps(target, sldHeadingCard.Value * -1, ref m_intHeadingSteps, ref m_douHeadingDelta);

			// Heading bug
			if (displaySide == pilotSide) {
				target = MemoryMap.AutoPilotData.data.HeadingSelectedPilot;
			} else if (MemoryMap.MiscData.data.Simulator == simulatorName) {
				// The copilot selected heading is likewise used only with the named simulator.
				target = MemoryMap.AutoPilotData.data.HeadingSelectedCopilot;
			} else {
				target = MemoryMap.AutoPilotData.data.HeadingSelectedPilot;
			}
			setNeedleSteps(target, sldHeadingBug.Value, ref m_intHeadingbugSteps, ref m_douHeadingbugDelta);

			// Course
			if (displaySide == pilotSide) {
				// Course takes the chosen side's own value, with no simulator check.
				target = MemoryMap.HSIData.data.CRSPilot;
			} else {
				target = MemoryMap.HSIData.data.CRSCopilot;
			}
			setNeedleSteps(target, sldCrsSelector.Value, ref m_intCrsPilotSteps, ref m_douCrsPilotDelta);

			// Course deviation
			if (displaySide == pilotSide) {
				// Deviation is doubled, so 1.5 becomes a slider target of 3, which is then reached
				// in intSteppingBy equal straight steps.
				target = MemoryMap.HSIData.data.HDEFPilot * 2;
			} else {
				target = MemoryMap.HSIData.data.HDEFCopilot * 2;
			}
			double current = sldHdef.Value;
			if (target != current) {
				m_intHdefSteps = intSteppingBy;
				m_douHdefDelta = (target - current) / m_intHdefSteps;
			} else {
				m_intHdefSteps = 0;
				m_douHdefDelta = 0;
			}

			// TO/FROM, source, DME, speed and distance
			if (displaySide == pilotSide) {
				// setToFrom reads sldNavSource, which is only updated a few lines below, so it
				// sees the source from the previous read.
				setToFrom(MemoryMap.HSIData.data.TFPilot);
			} else if (displaySide == copilotSide) {
				setToFrom(MemoryMap.HSIData.data.TFCopilot);
			}

			if (displaySide == pilotSide) {
				sldNavSource.Value = MemoryMap.HSIData.data.SRCPilot;
			} else if (displaySide == copilotSide) {
				sldNavSource.Value = MemoryMap.HSIData.data.SRCCopilot;
			}

			if (displaySide == pilotSide) {
				sldDME.Value = MemoryMap.HSIData.data.DMEPilot;
			} else if (displaySide == copilotSide) {
				sldDME.Value = MemoryMap.HSIData.data.DMECopilot;
			}

			// m_douSpeed keeps its previous value when displaySide matches neither side.
			if (displaySide == pilotSide) {
				m_douSpeed = MemoryMap.HSIData.data.SPDPilot;
			} else if (displaySide == copilotSide) {
				m_douSpeed = MemoryMap.HSIData.data.SPDCopilot;
			}

			if (displaySide == pilotSide) {
				// Distance is rounded to two places and capped, so 1234.567 becomes 1234.57 and
				// then 999.9. Time to station uses that capped value and the speed read just
				// above.
				sldDistance.Value = capDistance(Math.Round(MemoryMap.HSIData.data.DISPilot, 2));
				setTimeToStation(m_douSpeed, sldDistance.Value);
			} else if (displaySide == copilotSide) {
				sldDistance.Value = capDistance(Math.Round(MemoryMap.HSIData.data.DISCopilot, 2));
				setTimeToStation(m_douSpeed, sldDistance.Value);
			}

			// Ground speed
			if (MemoryMap.FlightData.data.GroundSpeed != sldGroundSpeed.Value) {
				// The slider shows ground speed after Conv.MPStoKNOTS converts it.
				sldGroundSpeed.Value = Conv.MPStoKNOTS(MemoryMap.FlightData.data.GroundSpeed);
			}

			// Bearing pointers
			if (adf1Mode == StringDecoder.ez(-1285141572)) {
				setNeedleSteps(MemoryMap.NavigationData.data.ADF1Bearing, sldADF1_Needle.Value, ref m_intAdf1Steps, ref m_douAdf1Delta);
			}
			if (adf2Mode == StringDecoder.ez(-1285141572)) {
				setNeedleSteps(MemoryMap.NavigationData.data.ADF1Bearing, sldADF2_Needle.Value, ref m_intAdf2Steps, ref m_douAdf2Delta);
			}

			if (adf1Mode == StringDecoder.ez(-1285141592)) {
				setNeedleSteps(MemoryMap.NavigationData.data.ADF2Bearing, sldADF1_Needle.Value, ref m_intAdf1Steps, ref m_douAdf1Delta);
			}
			if (adf2Mode == StringDecoder.ez(-1285141592)) {
				setNeedleSteps(MemoryMap.NavigationData.data.ADF2Bearing, sldADF2_Needle.Value, ref m_intAdf2Steps, ref m_douAdf2Delta);
			}

			if (adf1Mode == StringDecoder.ez(-1285141676)) {
				setNeedleSteps(MemoryMap.NavigationData.data.N1BRG, sldADF1_Needle.Value, ref m_intAdf1Steps, ref m_douAdf1Delta);
			}
			if (adf2Mode == StringDecoder.ez(-1285141676)) {
				setNeedleSteps(MemoryMap.NavigationData.data.N1BRG, sldADF2_Needle.Value, ref m_intAdf2Steps, ref m_douAdf2Delta);
			}

			if (adf1Mode == StringDecoder.ez(-1285141696)) {
				setNeedleSteps(MemoryMap.NavigationData.data.N2BRG, sldADF1_Needle.Value, ref m_intAdf1Steps, ref m_douAdf1Delta);
			}
			if (adf2Mode == StringDecoder.ez(-1285141696)) {
				setNeedleSteps(MemoryMap.NavigationData.data.N2BRG, sldADF2_Needle.Value, ref m_intAdf2Steps, ref m_douAdf2Delta);
			}

			// Pointer and arc settings from the simulator
			if (adfModeLock) {
				// Only while adfModeLock holds do simulator values choose pointer modes and the
				// arc. ArrowSGL drives the first pointer and ArrowDBL the second; Arc 1 sets the
				// arc slider to 1, Arc 2 sets it to 0, and any other Arc value leaves it. Any ADF
				// or arc button in NAVTune clears the flag, and this class never sets it again.
				setADF1(MemoryMap.HSIData.data.ArrowSGL);
				setADF2(MemoryMap.HSIData.data.ArrowDBL);
				if (MemoryMap.HSIData.data.Arc == 1) {
					setArc(1);
				} else if (MemoryMap.HSIData.data.Arc == 2) {
					setArc(0);
				}
			}

			// Panel buttons
			MemoryMap.ButtonData.getButtonPress();
			// A press is removed only when this side handles it, so an id for the other side, or
			// an unknown id, stays in ButtonData.
			if (pilotButtons.Contains(MemoryMap.ButtonData.data.ButtonPressed) && displaySide == pilotSide) {
				NAVTune(MemoryMap.ButtonData.data.ButtonPressed);
				MemoryMap.ButtonData.removeButtonPress();
			} else if (copilotButtons.Contains(MemoryMap.ButtonData.data.ButtonPressed) && displaySide == copilotSide) {
				NAVTune(MemoryMap.ButtonData.data.ButtonPressed);
				MemoryMap.ButtonData.removeButtonPress();
			}

			setPowerState(PowerUtils.IsSwitchedOn(isBusPowered, isOnByDefault));
		} catch {
		}
	}

	// Show or hide the power off cover
	private void setPowerState(bool isPowered)
	{
		try {
			// Visible is written only when it equals isPowered, so it always ends as the inverse:
			// powered hides the cover, unpowered shows it. An exception, such as from an unbound
			// cover, is swallowed.
			if (powerCover.Visible == isPowered) {
				powerCover.Visible = !isPowered;
			}
		} catch {
		}
	}

	// TO/FROM indication
	private void setToFrom(double toFrom) {
		// TO/FROM 0 hides both course needles, the distance and the time. A value of 1 shows
		// sldCrsPilot and 2 shows sldCrsCopilot, each with distance and time, but only while the
		// source slider is below 2. Any other value, or a source of 2 or more, hides all four.
		if(toFrom==0)
		{
			this.sldCrsCopilot.Visible = false;
			this.sldCrsPilot.Visible = false;
			this.sldDistance.Visible = false;
			this.lblMIN.Visible = false;
		}
		else if (toFrom==1 && this.sldNavSource.Value <2)
		{
			this.sldCrsCopilot.Visible = false;
			this.sldCrsPilot.Visible = true;
			this.sldDistance.Visible = true;
			this.lblMIN.Visible = true;
		}
		else if(toFrom==2 && this.sldNavSource.Value <2)
		{
			this.sldCrsCopilot.Visible = true;
			this.sldCrsPilot.Visible = false;
			this.sldDistance.Visible = true;
			this.lblMIN.Visible = true;
		}else{
			this.sldCrsCopilot.Visible = false;
			this.sldCrsPilot.Visible = false;
			this.sldDistance.Visible = false;
			this.lblMIN.Visible = false;
		}

	}

	// Set time to station
	private void setTimeToStation(double speed,double distance)
	{
		// Minutes are distance / speed * 60, split into hours and minutes: 150 at 100 gives 90
		// minutes, shown as 1 and 30. A speed of 1 or less, or no distance, shows the fixed text
		// below. More than 99 hours shows another fixed text.
		if (speed >1 && distance >0) {

		double minutes = distance / speed * 60;
		double h = Math.Floor(minutes / 60);
		double mi = minutes - h * 60;
		// With distance capped at 999.9 and a speed of 5, the time is 11998.8 minutes, or 199
		// hours, so the fixed text replaces the number.
		if (h > 99) {
			this.lblMIN.Text = StringDecoder.ez(-1285141970);
		}else{
		this.lblMIN.Text=h.ToString(StringDecoder.ez(-1285141998))+StringDecoder.ez(-1285141989)+Math.Round(mi).ToString(StringDecoder.ez(-1285141998));
		}
			} else {
				this.lblMIN.Text = StringDecoder.ez(-1285142013);
			}
	
	}

	/// <summary>
	/// Distances of 999.9 or more come back as 999.9, so 1500 displays as 999.9 and time to station
	/// is worked out from 999.9.
	/// </summary>
	private double capDistance(double distance) {

		if (distance >=999.9) {
			return 999.9;
		}else{
			return distance;
		}

	}


	#endregion

	//Adjustment Control
	private void NAVTune(string Button)
	{
		// Course and heading bug buttons move their slider by one degree and wrap: down from 0
		// gives 359 and up from 360 gives 1, while 1 down gives 0 and 359 up gives 360, so both 0
		// and 360 can appear. The new value goes out on ValueChannel after a prefix string, then a
		// command string on CommandChannel. The pilot course buttons share one prefix and the
		// copilot ones another; the heading bug buttons likewise.
		if(Button==StringDecoder.ez(-1285141897))
		{
			if (sldCrsSelector.Value - 1 <0) {
				sldCrsSelector.Value = (sldCrsSelector.Value - 1) + 360;
			}else{
				sldCrsSelector.Value=sldCrsSelector.Value - 1;
			}
			// The new value is passed to ValueChannel.send before CommandChannel.send is called.
			ValueChannel.send(StringDecoder.ez(-1285141916) + sldCrsSelector.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141905));
		} else if(Button==StringDecoder.ez(-1285141924)) {
			if (sldCrsSelector.Value - 1 <0) {
				sldCrsSelector.Value = (sldCrsSelector.Value - 1) + 360;
			}else{
				sldCrsSelector.Value = sldCrsSelector.Value - 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141949) + sldCrsSelector.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141840));
		}else if(Button==StringDecoder.ez(-1285141849)) {
			if (sldCrsSelector.Value + 1 > 360) {
				sldCrsSelector.Value = (sldCrsSelector.Value + 1) - 360;
			}else{
				sldCrsSelector.Value = sldCrsSelector.Value + 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141916) + sldCrsSelector.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141868));
		}else if(Button==StringDecoder.ez(-1285141863)) {
			if (sldCrsSelector.Value + 1 > 360) {
				sldCrsSelector.Value = (sldCrsSelector.Value + 1) - 360;
			}else{
				sldCrsSelector.Value = sldCrsSelector.Value + 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141949) + sldCrsSelector.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141880));
		}else if(Button==StringDecoder.ez(-1285141761)) {
			if (sldHeadingBug.Value - 1 <0) {
				sldHeadingBug.Value = (sldHeadingBug.Value - 1) + 360;
			}else{
				sldHeadingBug.Value = sldHeadingBug.Value - 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141780) + sldHeadingBug.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141801));
		}else if(Button==StringDecoder.ez(-1285141820)) {
			if (sldHeadingBug.Value - 1 <0) {
				sldHeadingBug.Value = (sldHeadingBug.Value - 1) + 360;
			}else{
				sldHeadingBug.Value = sldHeadingBug.Value - 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141813) + sldHeadingBug.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141704));
		}else if(Button==StringDecoder.ez(-1285141713)) {
			if (sldHeadingBug.Value + 1 > 360) {
				sldHeadingBug.Value = (sldHeadingBug.Value + 1) - 360;
			}else{
				sldHeadingBug.Value = sldHeadingBug.Value + 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141780) + sldHeadingBug.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141732));
		}else if(Button==StringDecoder.ez(-1285141759)) {
			if (sldHeadingBug.Value + 1 > 360) {
				sldHeadingBug.Value = (sldHeadingBug.Value + 1) - 360;
			}else{
				sldHeadingBug.Value = sldHeadingBug.Value + 1;
			}
			ValueChannel.send(StringDecoder.ez(-1285141813) + sldHeadingBug.Value.ToString());
			CommandChannel.send(StringDecoder.ez(-1285141648));
		}else if(Button==StringDecoder.ez(-1285141657)){
            // Pilot ADF inner
			if (this.adf1Mode== string.Empty) {
				// Both buttons of one pointer step through the same cycle: empty, the N1BRG mode,
				// the N2BRG mode, the ADF1Bearing mode, the ADF2Bearing mode, and back to empty.
				// The empty step hides the needle while its label keeps the last text. Any press
				// clears adfModeLock, so simulator settings stop overriding the choice.
				this.adf1Mode = StringDecoder.ez(-1285141676);
				this.lblADF1.Text=StringDecoder.ez(-1285141667);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141676)) {
				this.adf1Mode = StringDecoder.ez(-1285141696);
				this.lblADF1.Text=StringDecoder.ez(-1285141687);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141696)) {
				this.adf1Mode = StringDecoder.ez(-1285141572);
				this.lblADF1.Text=StringDecoder.ez(-1285141595);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141572)) {
				this.adf1Mode = StringDecoder.ez(-1285141592);
				this.lblADF1.Text=StringDecoder.ez(-1285141615);
				sldADF1_Needle.Visible=true;
			}else if(this.adf1Mode== StringDecoder.ez(-1285141592)){
				this.adf1Mode = string.Empty;
				sldADF1_Needle.Visible=false;
			}
			this.adfModeLock=false;
		}else if(Button==StringDecoder.ez(-1285141628)){
            // Pilot ADF outer
			if (this.adf1Mode== string.Empty) {
				this.adf1Mode = StringDecoder.ez(-1285141676);
				this.lblADF1.Text=StringDecoder.ez(-1285141667);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141676)) {
				this.adf1Mode = StringDecoder.ez(-1285141696);
				this.lblADF1.Text=StringDecoder.ez(-1285141687);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141696)) {
				this.adf1Mode = StringDecoder.ez(-1285141572);
				this.lblADF1.Text=StringDecoder.ez(-1285141595);
				sldADF1_Needle.Visible=true;
			}else if (this.adf1Mode== StringDecoder.ez(-1285141572)) {
				this.adf1Mode = StringDecoder.ez(-1285141592);
				this.lblADF1.Text=StringDecoder.ez(-1285141615);
				sldADF1_Needle.Visible=true;
			}else if(this.adf1Mode== StringDecoder.ez(-1285141592)){
				this.adf1Mode = string.Empty;
				sldADF1_Needle.Visible=false;
			}
			this.adfModeLock=false;
		}else if(Button==StringDecoder.ez(-1285141621)){
            // Copilot ADF inner
			if (this.adf2Mode== string.Empty) {
				// The second pointer cycles through the same modes and label texts as the first.
				this.adf2Mode = StringDecoder.ez(-1285141676);
				this.lblADF2.Text=StringDecoder.ez(-1285141667);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141676)) {
				this.adf2Mode = StringDecoder.ez(-1285141696);
				this.lblADF2.Text=StringDecoder.ez(-1285141687);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141696)) {
				this.adf2Mode = StringDecoder.ez(-1285141572);
				this.lblADF2.Text=StringDecoder.ez(-1285141595);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141572)) {
				this.adf2Mode = StringDecoder.ez(-1285141592);
				this.lblADF2.Text=StringDecoder.ez(-1285141615);
				sldADF2_Needle.Visible=true;
			}else if(this.adf2Mode== StringDecoder.ez(-1285141592)){
				this.adf2Mode = string.Empty;
				sldADF2_Needle.Visible=false;
			}
			this.adfModeLock=false;
		}else if(Button==StringDecoder.ez(-1285141512)){
            // Copilot ADF outer
			if (this.adf2Mode== string.Empty) {
				this.adf2Mode = StringDecoder.ez(-1285141676);
				this.lblADF2.Text=StringDecoder.ez(-1285141667);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141676)) {
				this.adf2Mode = StringDecoder.ez(-1285141696);
				this.lblADF2.Text=StringDecoder.ez(-1285141687);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141696)) {
				this.adf2Mode = StringDecoder.ez(-1285141572);
				this.lblADF2.Text=StringDecoder.ez(-1285141595);
				sldADF2_Needle.Visible=true;
			}else if (this.adf2Mode== StringDecoder.ez(-1285141572)) {
				this.adf2Mode = StringDecoder.ez(-1285141592);
				this.lblADF2.Text=StringDecoder.ez(-1285141615);
				sldADF2_Needle.Visible=true;
			}else if(this.adf2Mode== StringDecoder.ez(-1285141592)){
				this.adf2Mode = string.Empty;
				sldADF2_Needle.Visible=false;
			}
			this.adfModeLock=false;
		}else if(Button==StringDecoder.ez(-1285141521)) {
			// The arc buttons set the slider directly, two of them to 0 and two to 1, and like the
			// pointer buttons they end simulator control.
			sldArc.Value = 0;
            this.adfModeLock = false;
        } else if (Button==StringDecoder.ez(-1285141549)) {
			sldArc.Value = 0;
            this.adfModeLock = false;
        } else if (Button==StringDecoder.ez(-1285141567))
        {
            sldArc.Value = 1;
            this.adfModeLock = false;
        } else if (Button==StringDecoder.ez(-1285142475)) {
			sldArc.Value = 1;
            this.adfModeLock = false;
        }
		
	}

    #region ForServer
    private void setArc(double arc)
    {
        // sldArc is written only when the value differs.
        if (sldArc.Value != arc)
        {
            sldArc.Value = arc;
        }
    }

    /// <summary>
    /// Simulator values map to modes as 1 for N1BRG, 2 for N2BRG, 3 for ADF1Bearing, 4 for
    /// ADF2Bearing and 0 for off: the same modes and labels the buttons cycle through. Any other
    /// value is recorded as current but leaves the mode as it was.
    /// </summary>
    private void setADF1(double adf1)
    {
        if (adf1 != m_douAdf1Current)
        {
            m_douAdf1Current = adf1;
            if (adf1 == 1)
            {
                adf1Mode = StringDecoder.ez(-1285141676);
                this.lblADF1.Text = StringDecoder.ez(-1285141667);
                sldADF1_Needle.Visible = true;
            } else if (adf1 == 2)
            {
                adf1Mode = StringDecoder.ez(-1285141696);
                this.lblADF1.Text = StringDecoder.ez(-1285141687);
                sldADF1_Needle.Visible = true;
            } else if (adf1 == 3)
            {
                adf1Mode = StringDecoder.ez(-1285141572);
                this.lblADF1.Text = StringDecoder.ez(-1285141595);
                sldADF1_Needle.Visible = true;
            } else if (adf1 == 4)
            {
                adf1Mode = StringDecoder.ez(-1285141592);
                this.lblADF1.Text = StringDecoder.ez(-1285141615);
                sldADF1_Needle.Visible = true;
            } else if (adf1 == 0)
            {
                adf1Mode = string.Empty;
                sldADF1_Needle.Visible = false;
            }
        }
    }

    /// <summary>
    /// Same mapping as setADF1, applied to the second pointer from ArrowDBL.
    /// </summary>
    private void setADF2(double adf2)
    {
        if (adf2 != m_douAdf2Current)
        {
            m_douAdf2Current = adf2;
            if (adf2 == 1)
            {
                adf2Mode = StringDecoder.ez(-1285141676);
                this.lblADF2.Text = StringDecoder.ez(-1285141667);
                sldADF2_Needle.Visible = true;
            } else if (adf2 == 2)
            {
                adf2Mode = StringDecoder.ez(-1285141696);
                this.lblADF2.Text = StringDecoder.ez(-1285141687);
                sldADF2_Needle.Visible = true;
            } else if (adf2 == 3)
            {
                adf2Mode = StringDecoder.ez(-1285141572);
                this.lblADF2.Text = StringDecoder.ez(-1285141595);
                sldADF2_Needle.Visible = true;
            } else if (adf2 == 4)
            {
                adf2Mode = StringDecoder.ez(-1285141592);
                this.lblADF2.Text = StringDecoder.ez(-1285141615);
                sldADF2_Needle.Visible = true;
            } else if (adf2 == 0)
            {
                adf2Mode = string.Empty;
                sldADF2_Needle.Visible = false;
            }
        }
    }
    #endregion ForServer

	#region Windows Form Designer generated code
	/// <summary>
	/// Builds the widget, menu and timers. The widget's drawing comes from a resource string, and
	/// key and mouse events from both the widget and the form go to the same handlers. Neither
	/// timer is enabled here, and timerReadValues gets no interval until the Load handler sets one.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HsiForm));
		this.timerStart = new System.Windows.Forms.Timer(this.components);
		this.nD = new PerpetuumSoft.Instrumentation.Windows.Forms.Widget();
		this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuLock = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuReset = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
		this.timerReadValues = new System.Windows.Forms.Timer(this.components);
		this.contextMenuStrip1.SuspendLayout();
		this.SuspendLayout();
		// 
		// timerStart
		// 
		this.timerStart.Interval = 50;
		this.timerStart.Tick += new System.EventHandler(this.timerStart_Tick);
		// 
		// nD
		// 
		this.nD.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
		this.nD.ContextMenuStrip = this.contextMenuStrip1;
		this.nD.Cursor = System.Windows.Forms.Cursors.Default;
		this.nD.HideFocusRectangle = true;
		this.nD.InstrumentationStream = resources.GetString(StringDecoder.ez(-1285142432));
		this.nD.Location = new System.Drawing.Point(0, 0);
		this.nD.Name = StringDecoder.ez(-1285142464);
		this.nD.Size = new System.Drawing.Size(320, 320);
		this.nD.TabIndex = 1;
		this.nD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nD_KeyDown);
		this.nD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nD_MouseDown);
		this.nD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nD_MouseUp);
		// 
		// contextMenuStrip1
		// 
		this.contextMenuStrip1.Font = new System.Drawing.Font(StringDecoder.ez(-1285142454), 9F);
		this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		this.mnuSettings,
		this.mnuLock,
		this.toolStripSeparator1,
		this.mnuReset,
		this.toolStripSeparator3,
		this.mnuClose});
		this.contextMenuStrip1.Name = StringDecoder.ez(-1285142343);
		this.contextMenuStrip1.Size = new System.Drawing.Size(182, 104);
		// 
		// mnuSettings
		// 
		this.mnuSettings.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.ez(-1285142383))));
		this.mnuSettings.Name = StringDecoder.ez(-1285142282);
		this.mnuSettings.Size = new System.Drawing.Size(181, 22);
		this.mnuSettings.Text = StringDecoder.ez(-1285142291);
		this.mnuSettings.ToolTipText = StringDecoder.ez(-1285142329);
		this.mnuSettings.Click += new System.EventHandler(this.mnuSettings_Click);
		// 
		// mnuLock
		// 
		this.mnuLock.CheckOnClick = true;
		this.mnuLock.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.ez(-1285142240))));
		this.mnuLock.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.mnuLock.Name = StringDecoder.ez(-1285142271);
		this.mnuLock.Size = new System.Drawing.Size(181, 22);
		this.mnuLock.Text = StringDecoder.ez(-1285142172);
		this.mnuLock.ToolTipText = StringDecoder.ez(-1285142184);
		this.mnuLock.CheckedChanged += new System.EventHandler(this.mnuLock_CheckedChanged);
		this.mnuLock.Click += new System.EventHandler(this.mnuLock_Click);
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = StringDecoder.ez(-1285142110);
		this.toolStripSeparator1.Size = new System.Drawing.Size(178, 6);
		// 
		// mnuReset
		// 
		this.mnuReset.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.ez(-1285142140))));
		this.mnuReset.Name = StringDecoder.ez(-1285142018);
		this.mnuReset.Size = new System.Drawing.Size(181, 22);
		this.mnuReset.Text = StringDecoder.ez(-1285142038);
		this.mnuReset.Click += new System.EventHandler(this.mnuReset_Click);
		// 
		// toolStripSeparator3
		// 
		this.toolStripSeparator3.Name = StringDecoder.ez(-1285142053);
		this.toolStripSeparator3.Size = new System.Drawing.Size(178, 6);
		// 
		// mnuClose
		// 
		this.mnuClose.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.ez(-1285142984))));
		this.mnuClose.Name = StringDecoder.ez(-1285143019);
		this.mnuClose.Size = new System.Drawing.Size(181, 22);
		this.mnuClose.Text = StringDecoder.ez(-1285143036);
		this.mnuClose.ToolTipText = StringDecoder.ez(-1285143025);
		this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
		// 
		// timerReadValues
		// 
		this.timerReadValues.Tick += new System.EventHandler(this.timerReadValues_Tick);
		// 
		// HsiForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.DarkSlateGray;
		this.ClientSize = new System.Drawing.Size(320, 320);
		this.ControlBox = false;
		this.Controls.Add(this.nD);
		this.DoubleBuffered = true;
		this.Font = new System.Drawing.Font(StringDecoder.ez(-1285142939), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.ForeColor = System.Drawing.SystemColors.ControlText;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.ez(-1285142952);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.TopMost = true;
		this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
		this.Deactivate += new System.EventHandler(this.HsiForm_Deactivate);
		this.Load += new System.EventHandler(this.HsiForm_OnLoad);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nD_KeyDown);
		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nD_MouseDown);
		this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nD_MouseUp);
		this.contextMenuStrip1.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion
}
