/*
 * Runs a borderless, always-on-top attitude instrument window that polls simulator values from
 * shared memory maps and animates gauge elements toward them. The constructor picks the
 * per-instrument ini file from the command line. The Load handler then looks up the gauge
 * elements, reads station and power settings, restores position and scale, opens the memory maps
 * and starts two timers. readTimer_Tick reads each map and sets switch-like elements directly. For
 * moving elements it stores a per-tick increment and a remaining step count in paired fields,
 * which animationTimer_Tick consumes every 50 ms. Mouse, keypad and menu handlers move, resize,
 * lock and reconfigure the window, and write location and scale to the ini file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PerpetuumSoft.Instrumentation;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using System.Drawing;
using Utility;
using PerpetuumSoft.Instrumentation.Windows.Forms;

/// <summary>
/// Form hosting one IndicatorWidget. The form background is made transparent, so only the drawn
/// instrument shows on screen.
/// </summary>
public sealed class InstrumentPanel : Form
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Fires every 50 ms (set in InitializeComponent). Each tick advances every element whose step
    /// count is still above zero.
    /// </summary>
    private Timer animationTimer;
    /// <summary>
    /// Its interval comes from InstrumentSettings.valueReadInterval in InitializeInstrument, not
    /// from InitializeComponent. Each tick sets new animation targets.
    /// </summary>
    private Timer readTimer;
    /// <summary>
    /// The gauge control. Elements are fetched from its Instrument by name, and its size tracks the
    /// form in zoom.
    /// </summary>
    private IndicatorWidget IndicatorWidget;
    private ContextMenuStrip instrumentContextMenu;
    private ToolStripMenuItem settingsToolStripMenuItem;
    private ToolStripMenuItem toggleLock;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem resetZoomToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem exitToolStripMenuItem;

    /// <summary>
    /// When true, the wheel, keypad and left-drag handlers do nothing except show the No cursor. It
    /// is set from the ini file, the menu check item or InstrumentSettings.lockInstrument.
    /// </summary>
    private bool isLocked;

    /// <summary>
    /// Element 0 is the executable path, so the twelve-element check in the constructor covers the
    /// eleven listed parameters.
    /// </summary>
    public string[] CommandLineArgs = Environment.GetCommandLineArgs(); // Gets the command line arguments for the Copilot instrument.
    /// <summary>
    /// Updated only by setPowerState, and only when the overlay actually changes state.
    /// </summary>
    private bool isPowered = true;

    // Simconfig
    private bool powerSwitch1 = true;

    /// <summary>
    /// Together with powerSwitch1 this is passed to PowerUtils.IsSwitchedOn on every read tick to
    /// decide whether the power-off overlay shows.
    /// </summary>
    private bool powerSwitch2;
    /// <summary>
    /// Compared with "Pilot" on each read tick to choose the pilot or copilot fields of the memory
    /// maps. Any other value selects the copilot fields for most elements.
    /// </summary>
    private string station = "Pilot"; // pilot/copilot to monitor

    // Animation parameters
    private double slipIncrement, pitchIncrement, rollIncrement, hdefIncrement, vdefIncrement, fdPitchIncrement, fdRollIncrement;

    /// <summary>
    /// Number of animation ticks one ramp is split into. Each read resets the step counts to this
    /// value.
    /// </summary>
    private int animationSpeed = InstrumentSettings.defaultStepping;

    /// <summary>
    /// Scale factor where 1 means the native 320x320 size. The wheel and keypad add to it, and it
    /// is saved under Size/scale.
    /// </summary>
    private double zoomStep = 1;

    /// <summary>
    /// Read from the Simming section (default true). When false, the flight director group stays
    /// hidden even when the director is on.
    /// </summary>
    private bool showErrors;
    /// <summary>
    /// Last visibility requested through setFdVisible. The read tick compares against it so the
    /// group is toggled only on a change.
    /// </summary>
    private bool fdOn;
    /// <summary>
    /// Remaining animation ticks per element. Zero means the element is at rest and its increment
    /// is not applied.
    /// </summary>
    private int slipMsgCount,
        pitchMsgCount,
        rollMsgCount,
        hdefMsgCount,
        vdefMsgCount,
        fdPitchMsgCount,
        fdRollMsgCount;

    // Display elements
    private Slider slipBall, pitchLine, rollIndicator, hdefElement, vdefElement, fdPitch, fdRoll, attDisplayFlag, dhBugPointer, radioAltDigital, tSignal, glideSlopeSignal, autoPilotIndicator, sourceIndicator, approachOn, headingHold, navOn, yawDamperIndicator, altHold;

    /// <summary>
    /// Groups are shown or hidden directly instead of animated. attDisplayOverlay is the power-off
    /// cover toggled by setPowerState.
    /// </summary>
    private Group flightDirectorGroup, attDisplayOverlay;

    /// <summary>
    /// Runs before Load, so the instrument ini path must be settled here before
    /// InitializeInstrument reads any setting through IniFiles.
    /// </summary>
    public InstrumentPanel()
    {
        // Creates the widget and menu items that the later lines hide or detach.
        InitializeComponent();

        // With the full argument set, the ini file name is built from panel name and instrument
        // number. For example, a panel named P with instrument 3 gives PInstrument3.ini under the
        // data path.
        if (CommandLineArgs.Length >= 12)
        {
            // Command line arguments for Copilot: CommandWindow Command(1) Tag(2) PanelName(3) InstrumentNumber(4) SectionOnPanel(5) GroupPageNumber(6) InstrumentXPositionOnPanel(7) InstrumentYPositionOnPanel(8) PF4Mode(9) HideMenu(10) locked(11)

            StartUp.parseCommandLine(CommandLineArgs);
            // StartUp.parseCommandLine must run first, because this path uses the panelName and
            // instrumentNumber it fills in.
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "\\" + InstrumentSettings.panelName + "Instrument" + InstrumentSettings.instrumentNumber + ".ini";
            // In this launch mode the Exit item and the separator above it are hidden from the
            // context menu.
            exitToolStripMenuItem.Visible = false;
            toolStripSeparator3.Visible = false;
            if (InstrumentSettings.lockInstrument)
            {
                // This clears the ContextMenu property. The ContextMenuStrip attached in
                // InitializeComponent is cleared later in InitializeInstrument.
                IndicatorWidget.ContextMenu = null;
            }
        }
        else
        {
            // Without the full argument set, every instance shares this fixed ini file name.
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "\\" + "ArtificialHorizonInstrument.ini";
        }

        // The timer is not stored in a field or added to components. Its first tick, ten minutes
        // after construction, hides the widget.
        if (!InstrumentSettings.instrumentLicensed)
        {
            Timer enableTimer = new Timer();
            // Every later tick sets Visible to false again, so the widget stays hidden even if
            // something shows it.
            enableTimer.Tick += new System.EventHandler(enableTimer_Tick);
            enableTimer.Interval = 600000;  // 10 minutes
            enableTimer.Enabled = true;
        }

        // Enable mouse wheel scroll to adjust size.  Hack because zoom requires a right click to work normally
        IndicatorWidget.MouseWheel += new MouseEventHandler(scroll_MouseWheel);
    }

    /// <summary>
    /// Hiding the widget also stops IndicatorMouseDown from doing anything, because that handler
    /// checks Visible first.
    /// </summary>
    private void enableTimer_Tick(object sender, EventArgs e)
    {
        // Hides the instrument in the unlicensed version of the software
        IndicatorWidget.Visible = false;
    }

    /// <summary>
    /// Wheel resizing is ignored while locked. Otherwise the new scale is applied and saved right
    /// away.
    /// </summary>
    private void scroll_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (!isLocked)
        {
            // One standard notch of 120 gives 120 / 1000 / 16 = 0.0075, the same step the keypad
            // uses. Scrolling the other way subtracts it.
            double delta = e.Delta / 1000.0 / 16.0; // Default scroll = unit 16
            zoomStep = zoomStep + delta;
            zoom(zoomStep);
            saveLocation();
        }
    }

    /// <summary>
    /// Both sizes are rounded from the native 320 pixels. For example, zoom 1.0075 gives 322.4,
    /// which rounds to 322 for width and height.
    /// </summary>
    private void zoom(double zoom)
    {
        //  Instrument is 320x320 natively
        Size = new Size((int)Math.Round(320 * zoom), (int)Math.Round(320 * zoom));
        // The widget fills the whole form, and ZoomScale makes it draw at the matching scale.
        IndicatorWidget.Size = Size;
        IndicatorWidget.ZoomScale = zoom;
    }

    /// <summary>
    /// Stores position relative to the top-left corner of the current screen, plus the screen
    /// index. A window at X 2020 on a screen starting at X 1920 is saved as 100 on that screen.
    /// </summary>
    private void saveLocation()
    {
        // Get the screen this control is displayed on
        var screen = Screen.FromControl(this);
        // Index into Screen.AllScreens, which loadLocation uses to look the same screen up again.
        var index = Array.IndexOf(Screen.AllScreens, screen);
        int screenX = screen.Bounds.X;
        int screenY = screen.Bounds.Y;
        int relativeX = Location.X - screenX;
        int relativeY = Location.Y - screenY;
        IniFiles.WriteInstrumentIni("Location", "Screen", index.ToString());
        IniFiles.WriteInstrumentIni("Location", "X", relativeX.ToString());
        IniFiles.WriteInstrumentIni("Location", "Y", relativeY.ToString());
        // The lock state is saved with the position, so a single write records both.
        IniFiles.WriteInstrumentIni("Location", "locked", toggleLock.Checked.ToString());
        // The scale is written with the default ToString format. loadLocation reads it back with
        // Double.Parse.
        IniFiles.WriteInstrumentIni("Size", "scale", zoomStep.ToString());
    }

    /// <summary>
    /// The stored position is used only when an X value exists. The scale is applied at the end in
    /// every case, so with no stored values the form opens at 320x320.
    /// </summary>
    private void loadLocation()
    {
        if (IniFiles.ReadInstrumentIni("Location", "X") != null)
        {
            // only set the screen if stored

            //set it to the default value - will kick in if no ini entries set or error found
            int screen = 0;
            //if not null then overwrite, else retains default
            if (IniFiles.ReadInstrumentIni("Location", "Screen") != null)
            {
                // The stored index is replaced with 0 below when it is larger than the highest
                // current screen index.
                screen = Int32.Parse(IniFiles.ReadInstrumentIni("Location", "Screen"));
            }

            //if screen out of range then set to 0, should happen if switch from multi to single monitor
            if (screen > Screen.AllScreens.Count() - 1)
            {
                // Example: index 1 saved with two monitors but read with one monitor gives 1 > 0,
                // so the form is placed on the primary list entry.
                screen = 0;
            }

            //get the bounds of the screen we want to show the form on
            Screen screenLocationShowForm = Screen.AllScreens[screen];

            int screenX = screenLocationShowForm.Bounds.X;
            int screenY = screenLocationShowForm.Bounds.Y;

            // Adds the screen origin back to the stored offset, the reverse of saveLocation.
            int requestedX = Int32.Parse(IniFiles.ReadInstrumentIni("Location", "X")) + screenX;
            int requestedY = Int32.Parse(IniFiles.ReadInstrumentIni("Location", "Y")) + screenY;

            Location = new Point(requestedX, requestedY);

            if (IniFiles.ReadInstrumentIni("Location", "locked") != null)
            {
                // The stored flag is ORed with the command-line lock, so a locked launch stays
                // locked even when the ini file says false.
                isLocked = Boolean.Parse(IniFiles.ReadInstrumentIni("Location", "locked")) || InstrumentSettings.lockInstrument;
            }
            else
            {
                isLocked = false;
            }
            // Setting Checked raises CheckedChanged, which disables Reset Zoom when locked.
            toggleLock.Checked = isLocked;


            if (IniFiles.ReadInstrumentIni("Size", "scale") != null)
            {
                // Reads the scale only inside the stored-position branch. Otherwise zoomStep keeps
                // its current value.
                zoomStep = Double.Parse(IniFiles.ReadInstrumentIni("Size", "scale"));
            }
        }
        zoom(zoomStep);
    }

    /// <summary>
    /// Runs on Load. Element lookups must come before setFdVisible, and openMemoryMaps must open
    /// the shared memory before readTimer starts reading it.
    /// </summary>
    private void InitializeInstrument(object sender, EventArgs e)
    {
        // Elements used to drive the animation by setting their Value and letting the instrument autoanimate to that value
        slipBall = IndicatorWidget.Instrument.GetObject("SlipBall") as Slider;
        // Each lookup uses as Slider, so a missing or differently typed element becomes null. The
        // read tick's try block then swallows the resulting exception.
        pitchLine = IndicatorWidget.Instrument.GetObject("Pitch") as Slider;
        rollIndicator = IndicatorWidget.Instrument.GetObject("Roll") as Slider;
        fdPitch = IndicatorWidget.Instrument.GetObject("FDPitchG") as Slider;
        fdRoll = IndicatorWidget.Instrument.GetObject("FDRollG") as Slider;
        hdefElement = IndicatorWidget.Instrument.GetObject("HDEF") as Slider;
        vdefElement = IndicatorWidget.Instrument.GetObject("VDEF") as Slider;

        // Elements that do not animate with a change to Value and must be shown or hidden directly
        flightDirectorGroup = IndicatorWidget.Instrument.GetObject(StringTable.am(1823913869)) as Group;
        attDisplayOverlay = IndicatorWidget.Instrument.GetObject(StringTable.am(1823913976)) as Group;
        attDisplayFlag = IndicatorWidget.Instrument.GetObject("AttDisplayFlag") as Slider;
        dhBugPointer = IndicatorWidget.Instrument.GetObject("DHBugPointer") as Slider;
        radioAltDigital = IndicatorWidget.Instrument.GetObject("RadioAltDigital") as Slider;
        glideSlopeSignal = IndicatorWidget.Instrument.GetObject(StringTable.am(1823913566)) as Slider;
        autoPilotIndicator = IndicatorWidget.Instrument.GetObject(StringTable.am(1823913943)) as Slider;
        sourceIndicator = IndicatorWidget.Instrument.GetObject(StringTable.am(1823913947)) as Slider;
        tSignal = IndicatorWidget.Instrument.GetObject("TSignal") as Slider;
        approachOn = IndicatorWidget.Instrument.GetObject("ApproachON") as Slider;
        navOn = IndicatorWidget.Instrument.GetObject("NAVON") as Slider;
        yawDamperIndicator = IndicatorWidget.Instrument.GetObject("YawDamperSignalIndicator") as Slider;
        altHold = IndicatorWidget.Instrument.GetObject("ALTON") as Slider;
        headingHold = IndicatorWidget.Instrument.GetObject("SRCON") as Slider;

        // At this point showErrors has not been read yet and defaults to false, so the flight
        // director group starts hidden in every case.
        setFdVisible(false);
        // Reads the station, error display and power switch settings from the instrument ini file
        // selected in the constructor.
        loadSimmingConfig();
        loadLocation();
        // Every map is opened and initialized here, before readTimer is enabled below.
        openMemoryMaps();
        if (InstrumentSettings.lockInstrument)
        {
            // The menu strip is attached in InitializeComponent, so clearing it here removes the
            // right-click menu from a locked instrument. The lock holds even when none was stored.
            IndicatorWidget.ContextMenuStrip = null;
            isLocked = true;
        }
        // The animation starts with all step counts at zero, so nothing moves until the first read
        // tick sets targets.
        animationTimer.Enabled = true;
        // animationTimer animates every 50 ms, while readTimer sets how often new targets arrive.
        readTimer.Interval = InstrumentSettings.valueReadInterval;
        readTimer.Enabled = true;
    }

    /// <summary>
    /// The group is shown only when the requested state is on and showErrors is true. The requested
    /// state is stored in fdOn either way.
    /// </summary>
    private void setFdVisible(bool fdOn)
    {
        // Toggle the switch between indicating AP is off or on with FD
        try
        {
            // Any exception, for example a missing group, is swallowed, and fdOn is then left
            // unchanged.
            if (fdOn && showErrors)
            {
                flightDirectorGroup.Visible = true;
            }
            else
            {
                flightDirectorGroup.Visible = false;
            }
            this.fdOn = fdOn;
        }
        catch { }
    }

    /// <summary>
    /// The overlay is visible only while unpowered. It is changed only when it currently equals the
    /// powered flag, which means it shows the wrong state.
    /// </summary>
    private void setPowerState(bool powered)
    {
        // Toggle the power-off overlay
        try
        {
            // Example: powered true with the overlay visible gives true == true, so the overlay is
            // hidden and isPowered becomes true. Powered true with the overlay hidden leaves
            // everything as it is.
            if (attDisplayOverlay.Visible == powered)
            {
                if (powered)
                {
                    attDisplayOverlay.Visible = false;
                }
                else
                {
                    attDisplayOverlay.Visible = true;
                }
                isPowered = powered;
            }
        }
        catch { }
    }

    /// <summary>
    /// Drives the flag element as a two-state value: 1 when alerting, 0 otherwise.
    /// </summary>
    private void displayDecisionHeightAlert(bool alert)
    {
        if (alert)
        {
            attDisplayFlag.Value = 1;
        }
        else
        {
            attDisplayFlag.Value = 0;
        }
    }

    /// <summary>
    /// Each map is opened or created and then initialized, in that order, and PowerUtils is
    /// initialized last. readTimer_Tick reads from the same five maps.
    /// </summary>
    private void openMemoryMaps() {
        MemoryMap.FlightData.openOrCreate();
        MemoryMap.FlightData.initialize();
        MemoryMap.AutoPilotData.openOrCreate();
        MemoryMap.AutoPilotData.initialize();
        MemoryMap.AcfSystemsData.openOrCreate();
        MemoryMap.AcfSystemsData.initialize();
        MemoryMap.HSIData.openOrCreate();
        MemoryMap.HSIData.initialize();
        MemoryMap.MiscData.openOrCreate();
        MemoryMap.MiscData.initialize();
        PowerUtils.initialize();
    }

    /// <summary>
    /// Each setting falls back to a fixed default when its key is absent. The two boolean keys
    /// parsed differently both throw on text other than true or false.
    /// </summary>
    private void loadSimmingConfig()
    {
        if (IniFiles.ReadInstrumentIni("Simming", "Pilot") != null)
        {
            station = IniFiles.ReadInstrumentIni("Simming", "Pilot");
        }
        else
        {
            station = "Pilot";
        }
        if (IniFiles.ReadInstrumentIni("Simming", "showErrors") != null)
        {
            showErrors = Boolean.Parse(IniFiles.ReadInstrumentIni("Simming", "showErrors"));
        }
        else
        {
            showErrors = true;
        }
        if (IniFiles.ReadInstrumentIni("Simming", "PowerSwitch1") != null)
        {
            powerSwitch1 = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Simming", "PowerSwitch1"));
        }
        else
        {
            powerSwitch1 = true;
        }
        if (IniFiles.ReadInstrumentIni("Simming", "PowerSwitch2") != null)
        {
            powerSwitch2 = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Simming", "PowerSwitch2"));
        }
        else
        {
            powerSwitch2 = false;
        }
        // Recalculate runs after the settings are read.
        IndicatorWidget.Instrument.Recalculate();
    }

    /// <summary>
    /// A left press on an unlocked, visible instrument starts a window drag. The form and the
    /// widget both route MouseDown here.
    /// </summary>
    private void IndicatorMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (IndicatorWidget.Visible)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!isLocked)
                {
                    Cursor.Current = Cursors.Hand;
                    // Releasing capture and then sending WM_NCLBUTTONDOWN with HTCAPTION makes
                    // Windows treat the press as a title-bar drag of this borderless form.
                    ReleaseCapture();
                    SendMessage(Handle, 0xA1, 0x2, 0);
                }
                else
                {
                    Cursor.Current = Cursors.No;
                }
            }
        }
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern bool ReleaseCapture();

    /// <summary>
    /// Saves the position when the window loses focus, which records where a drag ended.
    /// </summary>
    private void InstrumentPanel_Deactivate(object sender, System.EventArgs e)
    {
        saveLocation();
    }

    /// <summary>
    /// Each channel adds its increment once per tick until its count reaches zero. For example, 10
    /// steps at 50 ms move an element to its target over 500 ms.
    /// </summary>
    private void animationTimer_Tick(object sender, System.EventArgs e)
    {
        // Set the display animation values
        if (pitchMsgCount > 0)
        {
            pitchLine.Value = pitchLine.Value + pitchIncrement;
            pitchMsgCount--;
        }

        if (rollMsgCount > 0)
        {
            rollIndicator.Value = rollIndicator.Value + rollIncrement;
            rollMsgCount--;
        }

        if (fdRollMsgCount > 0)
        {
            fdRoll.Value = fdRoll.Value + fdRollIncrement;
            fdRollMsgCount--;
        }

        if (fdPitchMsgCount > 0)
        {
            fdPitch.Value = fdPitch.Value + fdPitchIncrement;
            fdPitchMsgCount--;
        }

        if (slipMsgCount > 0)
        {
            slipBall.Value = slipBall.Value + slipIncrement;
            slipMsgCount--;
        }

        if (vdefMsgCount > 0)
        {
            vdefElement.Value = vdefElement.Value + vdefIncrement;
            vdefMsgCount--;
        }

        if (hdefMsgCount > 0)
        {
            hdefElement.Value = hdefElement.Value + hdefIncrement;
            hdefMsgCount--;
        }
    }

    /// <summary>
    /// Any exception in this tick is swallowed, and the remaining element updates for that tick are
    /// skipped.
    /// </summary>
    private void readTimer_Tick(object sender, EventArgs e)
    {
        // Read the simulator data and prepare the animation steps
        try
        {
            MemoryMap.FlightData.read();
            MemoryMap.AutoPilotData.read();
            MemoryMap.HSIData.read();
            MemoryMap.AcfSystemsData.read();
            MemoryMap.MiscData.read();

            // Picks pilot-side or copilot-side fields for every element below that has both.
            bool pilotStation = station == "Pilot";
            // Compared against a simulator name from the string table. When it matches, slip
            // scaling, glide slope, flight director and autopilot values are read differently.
            bool customSimulator = MemoryMap.MiscData.data.Simulator == StringTable.am(1823913738);

            // Pitch
            double target = pilotStation
                ? MemoryMap.FlightData.data.PitchPilot * -1
                : MemoryMap.FlightData.data.PitchCopilot * -1;
            // The ramp starts from the slider's current value, not from the previous target.
            double current = pitchLine.Value;
            if (target != current)
            {
                pitchMsgCount = animationSpeed;
                // The ramp restarts from the slider's current value on every read, so a new target
                // arriving mid-animation never overshoots. Example: current 0, target 5, 10 steps
                // gives 0.5 per tick. If animationSpeed is 0 the increment is infinite or NaN, but
                // the count is also 0, so animationTimer_Tick never applies it.
                pitchIncrement = (target - current) / pitchMsgCount;
            }
            else
            {
                pitchMsgCount = 0;
                pitchIncrement = 0;
            }

            // Roll
            target = pilotStation
                ? MemoryMap.FlightData.data.RollPilot * -1
                : MemoryMap.FlightData.data.RollCopilot * -1;
            // Roll uses the same negated reading and ramp as pitch.
            current = rollIndicator.Value;
            if (target != current)
            {
                rollMsgCount = animationSpeed;
                rollIncrement = (target - current) / rollMsgCount;
            }
            else
            {
                rollMsgCount = 0;
                rollIncrement = 0;
            }

            // Slip
            current = slipBall.Value;
            // For the matching simulator, slip is scaled and negated. For example, 0.2 gives
            // -3.175. Otherwise the raw value is used.
            target = customSimulator
                ? MemoryMap.FlightData.data.Slip * -15.875
                : MemoryMap.FlightData.data.Slip;
            if (target != current)
            {
                slipMsgCount = animationSpeed;
                slipIncrement = (target - current) / slipMsgCount;
            }
            else
            {
                slipMsgCount = 0;
                slipIncrement = 0;
            }

            // Flight director pitch is relative to the aircraft pitch
            target = pilotStation
                ? MemoryMap.AutoPilotData.data.FlightDirectorPitch + MemoryMap.FlightData.data.PitchPilot * -1
                : MemoryMap.AutoPilotData.data.FlightDirectorPitch + MemoryMap.FlightData.data.PitchCopilot * -1;
            // The director bar is placed relative to the aircraft pitch. For example, director 2
            // with pilot pitch 3 gives 2 + -3 = -1.
            current = fdPitch.Value;
            if (target != current)
            {
                fdPitchMsgCount = animationSpeed;
                fdPitchIncrement = (target - current) / fdPitchMsgCount;
            }
            else
            {
                fdPitchMsgCount = 0;
                fdPitchIncrement = 0;
            }

            // Flight director roll
            target = MemoryMap.AutoPilotData.data.FlightDirectorRoll;
            current = fdRoll.Value;
            if (target != current)
            {
                fdRollMsgCount = animationSpeed;
                fdRollIncrement = (target - current) / fdRollMsgCount;
            }
            else
            {
                fdRollMsgCount = 0;
                fdRollIncrement = 0;
            }

            // Decision height bug
            dhBugPointer.Value = pilotStation
                ? MemoryMap.FlightData.data.DHBugPilot
                : MemoryMap.FlightData.data.DHBugCopilot;

            // Radio altitude and decision height alert
            double radioAlt = pilotStation
                ? MemoryMap.FlightData.data.RadioAltPilot
                : MemoryMap.FlightData.data.RadioAltCopilot;
            // The alert is re-evaluated only when the radio altitude changes. For example, 150
            // under a bug of 200 sets the flag, while readings of 1 or less never do.
            if (radioAltDigital.Value != radioAlt)
            {
                radioAltDigital.Value = radioAlt;
                displayDecisionHeightAlert(radioAltDigital.Value < dhBugPointer.Value && radioAltDigital.Value > 1);
            }

            // Horizontal deviation
            current = hdefElement.Value;
            // Deviation is scaled by -2.5. For example, a deviation of 2 moves the element to -5.
            target = pilotStation
                ? MemoryMap.HSIData.data.HDEFPilot * -2.5
                : MemoryMap.HSIData.data.HDEFCopilot * -2.5;
            if (target != current)
            {
                hdefMsgCount = animationSpeed;
                hdefIncrement = (target - current) / hdefMsgCount;
            }
            else
            {
                hdefMsgCount = 0;
                hdefIncrement = 0;
            }

            // Vertical deviation
            current = vdefElement.Value;
            target = pilotStation
                ? MemoryMap.HSIData.data.VDEFPilot * -2.5
                : MemoryMap.HSIData.data.VDEFCopilot * -2.5;
            if (target != current)
            {
                vdefMsgCount = animationSpeed;
                vdefIncrement = (target - current) / vdefMsgCount;
            }
            else
            {
                vdefMsgCount = 0;
                vdefIncrement = 0;
            }

            // To/from signal
            if (pilotStation)
            {
                tSignal.Value = MemoryMap.HSIData.data.TFPilot > 0 ? 1 : 0;
            }
            else
            {
                tSignal.Value = MemoryMap.HSIData.data.TFCopilot > 0 ? 1 : 0;
            }

            // Glide slope signal
            if (pilotStation)
            {
                if (customSimulator)
                {
                    // For the matching simulator the glide slope value is inverted: 0 shows the
                    // signal and anything else hides it. Otherwise the raw value is used.
                    glideSlopeSignal.Value = MemoryMap.HSIData.data.GSPilot == 0 ? 1 : 0;
                }
                else
                {
                    glideSlopeSignal.Value = MemoryMap.HSIData.data.GSPilot;
                }
            }
            else if (customSimulator)
            {
                glideSlopeSignal.Value = MemoryMap.HSIData.data.GSCopilot == 0 ? 1 : 0;
            }
            else
            {
                glideSlopeSignal.Value = MemoryMap.HSIData.data.GSCopilot;
            }

            // Flight director visibility
            if (customSimulator)
            {
                // For the matching simulator any mode above zero counts as director on. Otherwise
                // only mode 1 does. setFdVisible is called only on a change.
                if (fdOn != (MemoryMap.AutoPilotData.data.FlightDirectorMode > 0))
                {
                    setFdVisible(MemoryMap.AutoPilotData.data.FlightDirectorMode > 0);
                }
            }
            else if (fdOn != (MemoryMap.AutoPilotData.data.FlightDirectorMode == 1))
            {
                setFdVisible(MemoryMap.AutoPilotData.data.FlightDirectorMode == 1);
            }

            // Autopilot annunciator
            if (customSimulator)
            {
                // For the matching simulator the autopilot annunciator lights only for director
                // mode 2.
                autoPilotIndicator.Value = MemoryMap.AutoPilotData.data.FlightDirectorMode == 2 ? 1 : 0;
            }
            else
            {
                autoPilotIndicator.Value = MemoryMap.AutoPilotData.data.AutoPilotOn;
            }

            // Navigation source
            if (pilotStation)
            {
                // When the station is neither "Pilot" nor the second name from the string table,
                // the source indicator keeps its last value.
                sourceIndicator.Value = MemoryMap.HSIData.data.SRCPilot;
            }
            else if (station == StringTable.am(1823912965))
            {
                sourceIndicator.Value = MemoryMap.HSIData.data.SRCCopilot;
            }

            approachOn.Value = MemoryMap.AutoPilotData.data.ApproachHold;
            navOn.Value = MemoryMap.AutoPilotData.data.NavHold;
            yawDamperIndicator.Value = MemoryMap.AutoPilotData.data.YawDamper;
            altHold.Value = MemoryMap.AutoPilotData.data.AltitudeHold;
            headingHold.Value = MemoryMap.AutoPilotData.data.HeadingHold;

            // Evaluated last, so an exception earlier in the tick also skips the power update.
            setPowerState(PowerUtils.IsSwitchedOn(powerSwitch1, powerSwitch2));
        }
        catch { }
    }

    /// <summary>
    /// The dialog is modal, so its settings are saved before loadSimmingConfig rereads them. It is
    /// disposed explicitly because ShowDialog does not dispose the form on close.
    /// </summary>
    private void settingsToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
        // Allow user to choose between pilot and copilot
        SettingsDialog m = new SettingsDialog();
        m.ShowDialog();
        m.Dispose();

        loadSimmingConfig();

        // Repeats the read tick's director rule immediately, so a changed showErrors takes effect
        // without waiting for a state change.
        if (MemoryMap.MiscData.data.Simulator == StringTable.am(1823913738))
        {
            setFdVisible(MemoryMap.AutoPilotData.data.FlightDirectorMode > 0);
        }
        else
        {
            setFdVisible(MemoryMap.AutoPilotData.data.FlightDirectorMode == 1);
        }
    }

    /// <summary>
    /// With CheckOnClick, Checked already holds the new state here. It is written straight to the
    /// ini file without rewriting the position.
    /// </summary>
    private void toggleLock_Click(object sender, EventArgs e)
    {
        IniFiles.WriteInstrumentIni("Location", "locked", toggleLock.Checked.ToString());
        isLocked = toggleLock.Checked;
    }

    private void toggleLock_CheckedChanged(object sender, EventArgs e)
    {
        // Zoom can only be reset while the instrument is unlocked
        resetZoomToolStripMenuItem.Enabled = !toggleLock.Checked;
    }

    /// <summary>
    /// Resets the scale to native size. It is written to the ini file only at the next
    /// saveLocation, for example on Deactivate.
    /// </summary>
    private void resetZoomToolStripMenuItem_Click(object sender, EventArgs e)
    {
        zoomStep = 1;
        zoom(zoomStep);
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void IndicatorMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // Only allows movement of the overlay
        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Unless locked, the keypad plus and minus keys change the scale by the same 0.0075 as one
    /// wheel notch.
    /// </summary>
    private void IndicatorKeyDown(object sender, KeyEventArgs e)
    {
        // Keypad plus and minus adjust the size, unless locked as for the wheel
        if (isLocked)
        {
            return;
        }
        double delta = 0;
        if (e.KeyCode == Keys.Add)
        {
            delta = 0.0075;
        }
        else if (e.KeyCode == Keys.Subtract)
        {
            delta = -0.0075;
        }
        // Any other key leaves the scale unchanged, but the scale is still re-applied and the
        // location saved.
        zoomStep = zoomStep + delta;
        zoom(zoomStep);
        saveLocation();
    }

    /// <summary>
    /// Disposes the components container, which owns both timers and the context menu created in
    /// InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the widget, context menu and timers, and wires their handlers. Load runs
    /// InitializeInstrument, and Deactivate saves the location. The background color doubles as the
    /// TransparencyKey, and the form is borderless, top-most, hidden from the taskbar and manually
    /// positioned, so loadLocation controls where it appears.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentPanel));
        this.animationTimer = new Timer(this.components);
        this.IndicatorWidget = new IndicatorWidget();
        this.instrumentContextMenu = new ContextMenuStrip(this.components);
        this.settingsToolStripMenuItem = new ToolStripMenuItem();
        this.toggleLock = new ToolStripMenuItem();
        this.toolStripSeparator1 = new ToolStripSeparator();
        this.resetZoomToolStripMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator3 = new ToolStripSeparator();
        this.exitToolStripMenuItem = new ToolStripMenuItem();
        this.readTimer = new Timer(this.components);
        this.instrumentContextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // animationTimer
        // 
        this.animationTimer.Interval = 50;
        this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
        // 
        // IndicatorWidget
        // 
        this.IndicatorWidget.AutoValidate = AutoValidate.EnablePreventFocusChange;
        this.IndicatorWidget.ContextMenuStrip = this.instrumentContextMenu;
        this.IndicatorWidget.Cursor = Cursors.Default;
        this.IndicatorWidget.HideFocusRectangle = true;
        this.IndicatorWidget.InstrumentationStream = resources.GetString(StringTable.am(1823913853));
        this.IndicatorWidget.Location = new Point(0, 0);
        this.IndicatorWidget.Maximum = 0D;
        this.IndicatorWidget.Minimum = 0D;
        this.IndicatorWidget.Name = StringTable.am(1823913807);
        this.IndicatorWidget.Size = new Size(320, 320);
        this.IndicatorWidget.TabIndex = 2;
        this.IndicatorWidget.KeyDown += new KeyEventHandler(this.IndicatorKeyDown);
        this.IndicatorWidget.MouseDown += new MouseEventHandler(this.IndicatorMouseDown);
        this.IndicatorWidget.MouseUp += new MouseEventHandler(this.IndicatorMouseUp);
        // 
        // instrumentContextMenu
        // 
        this.instrumentContextMenu.Font = new Font(StringTable.am(1823912103), 9F);
        this.instrumentContextMenu.Items.AddRange(new ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.toggleLock,
            this.toolStripSeparator1,
            this.resetZoomToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
        this.instrumentContextMenu.Name = StringTable.am(1823912104);
        this.instrumentContextMenu.Size = new Size(182, 104);
        // 
        // settingsToolStripMenuItem
        // 
        this.settingsToolStripMenuItem.Image = (Image)resources.GetObject(StringTable.am(1823912064));
        this.settingsToolStripMenuItem.Name = StringTable.am(1823912163);
        this.settingsToolStripMenuItem.Size = new Size(181, 22);
        this.settingsToolStripMenuItem.Text = StringTable.am(1823912156);
        this.settingsToolStripMenuItem.ToolTipText = StringTable.am(1823911986);
        this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
        // 
        // toggleLock
        // 
        this.toggleLock.CheckOnClick = true;
        this.toggleLock.Image = (Image)resources.GetObject(StringTable.am(1823911953));
        this.toggleLock.ImageAlign = ContentAlignment.MiddleLeft;
        this.toggleLock.Name = StringTable.am(1823912048);
        this.toggleLock.Size = new Size(181, 22);
        this.toggleLock.Text = StringTable.am(1823912021);
        this.toggleLock.ToolTipText = StringTable.am(1823912009);
        this.toggleLock.CheckedChanged += new System.EventHandler(this.toggleLock_CheckedChanged);
        this.toggleLock.Click += new System.EventHandler(this.toggleLock_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = StringTable.am(1823912351);
        this.toolStripSeparator1.Size = new Size(178, 6);
        // 
        // resetZoomToolStripMenuItem
        // 
        this.resetZoomToolStripMenuItem.Image = (Image)resources.GetObject(StringTable.am(1823912437));
        this.resetZoomToolStripMenuItem.Name = StringTable.am(1823912427);
        this.resetZoomToolStripMenuItem.Size = new Size(181, 22);
        this.resetZoomToolStripMenuItem.Text = StringTable.am(1823912391);
        this.resetZoomToolStripMenuItem.Click += new System.EventHandler(this.resetZoomToolStripMenuItem_Click);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = StringTable.am(1823912246);
        this.toolStripSeparator3.Size = new Size(178, 6);
        // 
        // exitToolStripMenuItem
        // 
        this.exitToolStripMenuItem.Image = (Image)resources.GetObject(StringTable.am(1823912233));
        this.exitToolStripMenuItem.Name = StringTable.am(1823912196);
        this.exitToolStripMenuItem.Size = new Size(181, 22);
        this.exitToolStripMenuItem.Text = StringTable.am(1823912309);
        this.exitToolStripMenuItem.ToolTipText = StringTable.am(1823912314);
        this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
        // 
        // readTimer
        // 
        this.readTimer.Tick += new System.EventHandler(this.readTimer_Tick);
        // 
        // InstrumentPanel
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.DarkSlateGray;
        this.ClientSize = new Size(320, 320);
        this.ControlBox = false;
        this.Controls.Add(this.IndicatorWidget);
        this.DoubleBuffered = true;
        this.Font = new Font(StringTable.am(1823912276), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = SystemColors.ControlText;
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringTable.am(1823912265);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.TopMost = true;
        this.TransparencyKey = Color.DarkSlateGray;
        this.Deactivate += new System.EventHandler(this.InstrumentPanel_Deactivate);
        this.Load += new System.EventHandler(this.InitializeInstrument);
        this.MouseDown += new MouseEventHandler(this.IndicatorMouseDown);
        this.instrumentContextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
