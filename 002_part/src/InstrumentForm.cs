/*
 * Shows an always-on-top, borderless instrument window and copies engine, fuel, electrical and
 * environment values from shared memory maps onto gauge sliders and digit readouts. On load it
 * looks up the gauge objects by name, reads units and saved window settings from the instrument
 * ini, opens the memory maps and then starts the timers. tmrValueRate reads the maps and works out
 * a per-step increment for each animated gauge. tmrRefresh applies one increment every 50 ms, so
 * needles glide to each new value. A one-second timer adds fuel flow into fuelUsed while flow is
 * above zero. Wheel and plus/minus keys change a saved zoom factor, and the lock flag blocks
 * zooming and dragging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Model.Specialized;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using System.Runtime.InteropServices;
using MemoryMap;


public sealed class InstrumentForm : Form
{
   /// <summary>
   /// Read once when the form is built. The constructor checks for more than one entry to decide
   /// between panel mode and stand-alone mode.
   /// </summary>
   public string[] CommandLineArgs = System.Environment.GetCommandLineArgs();
   /// <summary>
   /// Scale factor for the whole face, where 1.0 is the base 580 by 900 size. The wheel and the
   /// keys change it, ReadConfiguration can restore it, and SaveConfiguration stores it under
   /// zoom/1.
   /// </summary>
   private double widgetZoom = 1.0d;
   /// <summary>
   /// When true, wheel and key zoom are ignored and a left press shows the No cursor instead of
   /// starting a window drag. It is set from the saved Lock value, the Lock menu item, or a panel
   /// lock in instrument_Load.
   /// </summary>
   private bool locked;
   /// <summary>
   /// These four groups are face elements looked up by name in instrument_Load. The bezel follows
   /// the scale setting, the power cover follows switch power, and the two bases follow the day and
   /// night lighting rules.
   /// </summary>
   private Group bezelPartDeep = null;
   private Group powerCover = null;
   private Group baseNighttime = null;
   private Group baseDaytime = null;
   /// <summary>
   /// Number of refresh ticks over which each gauge moves to a newly read value. With 50 ms refresh
   /// ticks, a value of 10 would spread each move over 500 ms.
   /// </summary>
   private int defaultStepNumber = InstrumentSettings.defaultStepping;
   /// <summary>
   /// Each pair of fields holds one gauge's increment per refresh tick and the number of ticks
   /// still to apply. tmrValueRate sets both fields, and tmrRefresh uses them up.
   /// </summary>
   private double torqueSliderCurrentValue;
   private int torqueStepNumber;
   private double ITTSliderCurrentValue;
   private int ITTStepNumber;
   private double N1PSliderCurrentValue;
   private int N1PStepNumber;
   private double Fuel1SliderCurrentValue;
   private int Fuel1StepNumber;
   private double Fuel2SliderCurrentValue;
   private int Fuel2StepNumber;
   private double oilTempSliderCurrentValue;
   private int oilTempStepNumber;
   private double oilPressSliderCurrentValue;
   private int oilPressStepNumber;
   private double fuelFlowSliderCurrentValue;
   private int fuelFlowStepNumber;
   private double rpmPropSliderCurrentValue;
   private int rpmPropStepNumber;
   /// <summary>
   /// Switch states read by getUnits, with defaults of on for this field and off for the battery
   /// field. Each tick passes them to PowerUtils.IsSwitchedOn to decide whether the power cover is
   /// shown.
   /// </summary>
   private bool powerSwitcherDC2OnOffStatus = true;
   private bool powerSwitcherBatOnOffStatus;
   /// <summary>
   /// The letter C or F, set by getUnits. The read tick picks the ITT and oil temperature
   /// conversions from these letters.
   /// </summary>
   string ittTempUnit = "C";
   string oilTempUnit = "C";
   /// <summary>
   /// Divisor for the fuel gauges. A tank quantity equal to this value reads 100 and half of it
   /// reads 50. getUnits replaces it with the Tank setting when one is present.
   /// </summary>
   double FuelQtyForEngine = 198.35000610351562;
   /// <summary>
   /// Running total added to by tmrElapsedSec, copied to timerSlider each read tick, and reset to
   /// zero by the FuelFlow+ action.
   /// </summary>
   double fuelUsed = 0;

   /// <summary>
   /// These sliders stay null until instrument_Load fetches them by name. Every timer tick relies
   /// on them, so the timers are enabled only after the lookups are done.
   /// </summary>
   Slider ITTSlider = null; Slider torqueSlider = null; Slider N1PSlider = null;
   Slider Fuel1Slider = null; Slider Fuel2Slider = null; Slider oilTempSlider = null;
   Slider oilPressSlider = null; Slider fuelTotal = null; Slider fuelFlowSlider = null;
   Slider gen1AmpsSlider = null; Slider gen2AmpsSlider = null;
   Slider gen1VoltsSlider = null; Slider gen2VoltsSlider = null;
   Slider rpmPropSlider = null; Slider ambientTempSlider = null;
   Slider chipSlider = null; Slider ccStatus = null; Slider pause = null;
   Slider timerSlider = null;
   /// <summary>
   /// Text readouts on the face, also fetched in instrument_Load: endurance, day, month and local
   /// time.
   /// </summary>
   Digits elapsedHrText = null; Digits dateDayText = null; Digits dateMonthText = null; Digits timeHrText = null;

   /// <summary>
   /// Owns the context menu and the three timers, so disposing it in Dispose disposes them as well.
   /// </summary>
   private System.ComponentModel.IContainer components = null;
   private PerpetuumSoft.Instrumentation.Windows.Forms.Widget widgetInstrument1;
   /// <summary>
   /// Read timer. Its interval is set from InstrumentSettings.valueReadInterval in instrument_Load
   /// rather than in InitializeComponent.
   /// </summary>
   private System.Windows.Forms.Timer tmrValueRate;
   /// <summary>
   /// Animation timer, set to 50 ms in InitializeComponent.
   /// </summary>
   private System.Windows.Forms.Timer tmrRefresh;
   private System.Windows.Forms.ContextMenuStrip fmWidgetContextMenu;
   private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
   private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;
   private System.Windows.Forms.ToolStripMenuItem showScaleTicksToolStripMenuItem;
   private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
   private System.Windows.Forms.ToolStripMenuItem resizeToolStripMenuItem;
   private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
   private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
   /// <summary>
   /// Fuel-use timer, set to 1000 ms. The read tick turns it on and off with the fuel flow needle.
   /// </summary>
   private System.Windows.Forms.Timer tmrElapsedSec;


   //windowZoom
   [DllImport("user32.dll")]
   public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

   /// <summary>
   /// ReleaseCapture and SendMessage are used together in widgetInstrument1_MouseDown to hand a
   /// left press on the face over to the window.
   /// </summary>
   [DllImport("user32.dll")]
   public static extern bool ReleaseCapture();

   /// <summary>
   /// Builds the controls first, because the later steps touch the menu items and the widget. It
   /// then picks the ini path and sets up the optional timer and the wheel handler.
   /// </summary>
   public InstrumentForm()
   {
      InitializeComponent();

      //Get Form passed parameter to determine Instrument Number then configure appropriate Panel
      if (CommandLineArgs.Length > 1)
      {
         // Fills InstrumentSettings, including panel name, instrument number and lock, before
         // those values are used to build the ini path below.
         StartUp.parseCommandLine(CommandLineArgs);

         //Merge common parameters and panel specific instrument parameters into one ini file
         ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "_" +
            InstrumentSettings.panelName + "_" + InstrumentSettings.instrumentNumber + ".ini";

         // In panel mode the Exit item and the separator above it are hidden, so the window cannot
         // be closed from its own menu.
         exitToolStripMenuItem.Visible = false;
         toolStripSeparator2.Visible = false;

         // This branch sets the widget's ContextMenu property. The ContextMenuStrip that
         // InitializeComponent assigned is cleared later, in instrument_Load.
         if (InstrumentSettings.lockInstrument == true)
            this.widgetInstrument1.ContextMenu = null;
      }
      else
      {
         //when instrument is running stand alone use default setup
         ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath + "_AccuSim.ini";
      }

      // Without a licence, a local timer is started. Its handler hides the widget when it fires.
      if (InstrumentSettings.instrumentLicensed == false)
      {
         System.Windows.Forms.Timer licenceDelayTimer = new System.Windows.Forms.Timer();
         licenceDelayTimer.Tick += new System.EventHandler(this.LicenceDelayTimer_Tick);
         // The interval is in milliseconds, so 600000 is ten minutes, as the comment beside it
         // states.
         licenceDelayTimer.Interval = 600000;       //600000 = 10 min
         licenceDelayTimer.Enabled = true;
      }

      // The widget gets its own wheel handler so that scrolling over the face changes the zoom.
      widgetInstrument1.MouseWheel += new MouseEventHandler(InstrumentForm_MouseWheel);
   }


   /// <summary>
   /// Only hides the widget. The timer keeps running, so each later tick sets Visible to false
   /// again.
   /// </summary>
   void LicenceDelayTimer_Tick(object sender, System.EventArgs e)
   {
      this.widgetInstrument1.Visible = false;
   }


   /// <summary>
   /// Scales the base 580 by 900 size and rounds each side. For example, a ratio of 1.5 gives 870
   /// by 1350. The widget is given the same size and its ZoomScale, so the face fills the window.
   /// No bounds are applied to the ratio here.
   /// </summary>
   private void UpdateSize(double ratio)
   {
      this.Size = new Size((int)Math.Round(580d * ratio), (int)Math.Round(900d * ratio));
      this.widgetInstrument1.Size = this.Size;
      this.widgetInstrument1.ZoomScale = ratio;
   }


   /// <summary>
   /// Converts the wheel delta into a zoom change. One standard notch of 120 gives 120 / 1000 / 16
   /// = 0.0075, the same step as one plus or minus key press. Scrolling down subtracts. Each change
   /// is saved at once.
   /// </summary>
   private void InstrumentForm_MouseWheel(object sender, MouseEventArgs e)
   {
      if (locked == false)
      {
         double dScale = e.Delta / 1000.0 / 16.0;
         widgetZoom = widgetZoom + dScale;

         UpdateSize(widgetZoom);  
         
         // save
         SaveConfiguration();
      }
   }


   /// <summary>
   /// Hooked to both the widget and the form. The plus key adds 0.0075 and the minus key subtracts
   /// it.
   /// </summary>
   void InstrumentForm_KeyDown(object sender, KeyEventArgs e)
   {
      // Locked, as with the wheel, no key resizes.
      if (locked)
         return;
      // Any other key leaves delta at 0, but the size is still reapplied and the configuration is
      // still saved.
      double delta = 0;
      if (e.KeyCode == Keys.Add)
         delta = +0.0075;
      else if (e.KeyCode == Keys.Subtract)
         delta = -0.0075;

      widgetZoom = widgetZoom + delta;

      UpdateSize(widgetZoom);

      //  Save
      SaveConfiguration();
   }


   /// <summary>
   /// Saves the position relative to the top-left corner of the screen the form is on, along with
   /// that screen's index. For example, a form at X 2020 on a screen starting at X 1920 is stored
   /// as 100. ReadConfiguration adds that screen's offset back. The Lock value comes from the menu
   /// item's check, not from the locked field.
   /// </summary>
   void SaveConfiguration()
   {
      Screen screenIn = Screen.FromControl(this);
      int screenIndex = Array.IndexOf(Screen.AllScreens, screenIn);
      int screenX = screenIn.Bounds.X;
      int screenY = screenIn.Bounds.Y;

      int windowX = this.Location.X - screenX;
      int windowY = this.Location.Y - screenY;

      //Screen
      IniFiles.WriteInstrumentIni("configuration", "screen", screenIndex.ToString());
      IniFiles.WriteInstrumentIni("configuration", "locationX", windowX.ToString());
      IniFiles.WriteInstrumentIni("configuration", "locationY", windowY.ToString());

      //Lock
      IniFiles.WriteInstrumentIni("configuration", "Lock", this.lockToolStripMenuItem.Checked.ToString());

      //Zoom
      IniFiles.WriteInstrumentIni("zoom", "1", widgetZoom.ToString());
   }


   //Get Saved Location
   void ReadConfiguration()
   {
      //Screen
      if (IniFiles.ReadInstrumentIni("configuration", "locationX") != null)
      {
         // Index 0 is used when no screen index was saved or when the saved index is beyond the
         // monitors now attached. A window saved on a second monitor then reopens at the same
         // offset on the first one.
         int screenIndex = 0;
         if (IniFiles.ReadInstrumentIni("configuration", "screen") != null)
            screenIndex = int.Parse(IniFiles.ReadInstrumentIni("configuration", "screen"));
         if (screenIndex > Screen.AllScreens.Count() - 1)
            screenIndex = 0;
         Screen screenOut = Screen.AllScreens[screenIndex];
         int screenX = screenOut.Bounds.X;
         int screenY = screenOut.Bounds.Y;

         // locationY is parsed without a null check. It is expected to be present whenever
         // locationX is, because SaveConfiguration always writes both.
         int windowX = int.Parse(IniFiles.ReadInstrumentIni("configuration", "locationX")) + screenX;
         int windowY = int.Parse(IniFiles.ReadInstrumentIni("configuration", "locationY")) + screenY;
         this.Location = new Point(windowX, windowY);

         //Lock
         if (IniFiles.ReadInstrumentIni("configuration", "Lock") != null)
         {
            // A panel lock keeps the form locked even if the saved value is False.
            locked = bool.Parse(IniFiles.ReadInstrumentIni("configuration", "Lock")) || InstrumentSettings.lockInstrument;
         }
         else
         {
            locked = false;
         }
         this.lockToolStripMenuItem.Checked = locked;

         //Zoom
         if (IniFiles.ReadInstrumentIni("zoom", "1") != null)
            widgetZoom = Double.Parse(IniFiles.ReadInstrumentIni("zoom", "1"));
      }

      // Runs even when nothing was saved, so the window is always sized from widgetZoom. That
      // value is 1.0 unless a saved zoom was read.
      UpdateSize(widgetZoom);
   }


   /// <summary>
   /// Reads the units, tank capacity and switch states from the PressureTempUnits section. A
   /// missing key restores the default. A temperature value other than DEGF or DEGC leaves the unit
   /// as it was. The settings dialog calls this again after it closes.
   /// </summary>
   void getUnits()
   {
      // Each setting is read from the ini more than once: first to test for null, then again to
      // compare or convert.
      if (IniFiles.ReadInstrumentIni("PressureTempUnits", "ITTSlider") != null)
      {
         if (IniFiles.ReadInstrumentIni("PressureTempUnits", "ITTSlider") == "DEGF")
            ittTempUnit = "F";
         else if (IniFiles.ReadInstrumentIni("PressureTempUnits", "ITTSlider") == "DEGC")
            ittTempUnit = "C";
      }
      else
      {
         ittTempUnit = "C";
      }

      if (IniFiles.ReadInstrumentIni("PressureTempUnits", "TempUnits") != null)
      {
         if (IniFiles.ReadInstrumentIni("PressureTempUnits", "TempUnits") == "DEGF")
            oilTempUnit = "F";
         else if (IniFiles.ReadInstrumentIni("PressureTempUnits", "TempUnits") == "DEGC")
            oilTempUnit = "C";
      }
      else
      {
         oilTempUnit = "C";
      }

      if (IniFiles.ReadInstrumentIni("PressureTempUnits", "Tank") != null)
      {
         FuelQtyForEngine = System.Convert.ToDouble(IniFiles.ReadInstrumentIni("PressureTempUnits", "Tank"));
      }
      else
      {
         FuelQtyForEngine = 198.35000610351562;
      }

      if (IniFiles.ReadInstrumentIni("PressureTempUnits", "BatterySwitch") != null)
      {
         powerSwitcherBatOnOffStatus = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni("PressureTempUnits", "BatterySwitch"));
      }
      else
      {
         powerSwitcherBatOnOffStatus = false;
      }

      if (IniFiles.ReadInstrumentIni("PressureTempUnits", "Generator2Switch") != null)
      {
         powerSwitcherDC2OnOffStatus = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni("PressureTempUnits", "Generator2Switch"));
      }
      else
      {
         powerSwitcherDC2OnOffStatus = true;
      }
   }


   /// <summary>
   /// The order matters. Gauge objects must exist before ShowScaleTicks uses the bezel group. Units
   /// and configuration must be read, and the memory maps opened, before the timers start reading
   /// them.
   /// </summary>
   private void instrument_Load(object sender, EventArgs e)
   {
      //Slider objects
      torqueSlider = widgetInstrument1.Instrument.GetObject("TQSlider") as Slider;
      // Names must match objects in the instrument stream. A missing name leaves the field null,
      // and the read tick's catch then stops that tick at the first use.
      ITTSlider = widgetInstrument1.Instrument.GetObject("ITTSlider") as Slider;
      N1PSlider = widgetInstrument1.Instrument.GetObject("N1PSlider") as Slider;
      Fuel1Slider = widgetInstrument1.Instrument.GetObject("Fuel1SLD") as Slider;
      Fuel2Slider = widgetInstrument1.Instrument.GetObject("Fuel2SLD") as Slider;
      oilPressSlider = widgetInstrument1.Instrument.GetObject("OilPSLD") as Slider;
      oilTempSlider = widgetInstrument1.Instrument.GetObject("OilTSLD") as Slider;
      fuelTotal = widgetInstrument1.Instrument.GetObject("FuelTotalText") as Slider;
      fuelFlowSlider = widgetInstrument1.Instrument.GetObject("FFLSlider") as Slider;
      timerSlider = widgetInstrument1.Instrument.GetObject("TimerSlider") as Slider;
      rpmPropSlider = widgetInstrument1.Instrument.GetObject("RPMSlider") as Slider;
      ambientTempSlider = widgetInstrument1.Instrument.GetObject("AMBTSensor") as Slider;
      elapsedHrText = widgetInstrument1.Instrument.GetObject("ETEXT1") as Digits;
      // These objects are looked up through torqueSlider's Instrument property, not through the
      // widget's.
      gen1AmpsSlider = torqueSlider.Instrument.GetObject("LAMPSlider") as Slider;
      gen2AmpsSlider = torqueSlider.Instrument.GetObject("RAMPSlider") as Slider;
      gen1VoltsSlider = torqueSlider.Instrument.GetObject("LVOLTSlider") as Slider;
      gen2VoltsSlider = torqueSlider.Instrument.GetObject("RVOLTSlider") as Slider;
      dateDayText = widgetInstrument1.Instrument.GetObject("DateTEXT1") as Digits;
      dateMonthText = widgetInstrument1.Instrument.GetObject("DateTEXT2") as Digits;
      timeHrText = widgetInstrument1.Instrument.GetObject("TimeTEXT1") as Digits;
      chipSlider = torqueSlider.Instrument.GetObject("WnCTEXT") as Slider;
      ccStatus = torqueSlider.Instrument.GetObject("CCStatus") as Slider;
      pause = torqueSlider.Instrument.GetObject("PSTSlider") as Slider;

      //Additional UI properties and methods
      bezelPartDeep = widgetInstrument1.Instrument.GetObject("BACKG_BEZEL") as Group;
      powerCover = widgetInstrument1.Instrument.GetObject("BACKG_BEZEL2") as Group;
      baseNighttime = widgetInstrument1.Instrument.GetObject("LIGbase2") as Group;
      baseDaytime = widgetInstrument1.Instrument.GetObject("LIGbase1") as Group;


      // Sets the bezel and the menu text from the ini.
      ShowScaleTicks();
      // Loads units, tank size and switch states for the first read tick.
      getUnits();
      // Restores position, lock and zoom, then sizes the window.
      ReadConfiguration();
      // Opens the memory maps.
      openMemoryMaps();

      // A panel lock also fixes position and size, with or without a saved Lock value.
      if (Utility.InstrumentSettings.lockInstrument == true)
      {
         // Clears the strip assigned in InitializeComponent and forces the lock. This runs after
         // ReadConfiguration, so it overrides any saved value.
         this.widgetInstrument1.ContextMenuStrip = null;
         locked = true;
      }

      //Start the widget refresh cycle
      this.tmrRefresh.Enabled = true;
      // Read rate and animation rate are separate. Each read can start up to defaultStepNumber
      // refresh ticks of movement.
      this.tmrValueRate.Interval = InstrumentSettings.valueReadInterval;    //Gets values from the RAM to the slider objects refresh rate
      this.tmrValueRate.Enabled = true;
   }


   /// <summary>
   /// Hooked to both the widget and the form. Presses on the three named switch elements are turned
   /// into actions. Any other left press starts a window drag, unless the form is locked.
   /// </summary>
   private void widgetInstrument1_MouseDown(object sender, MouseEventArgs e)
   {
      // Assumes the point is over some element. A null result would throw on the name checks
      // below.
      Element element = widgetInstrument1.GetElementAt(e.X, e.Y);
      if (string.Compare(element.Name, "switchDC2") != 0 && string.Compare(element.Name, "switchDC1") != 0 && string.Compare(element.Name, "switchBAT") != 0)
      {
         if (e.Button == MouseButtons.Left)
         {
            if (locked)
            {
               System.Windows.Forms.Cursor.Current = Cursors.No;
               return;
            }
            // ReleaseCapture frees the mouse from the widget first. The message sent to the form's
            // own handle then lets the window take over the press.
            System.Windows.Forms.Cursor.Current = Cursors.Hand;
            ReleaseCapture();
            SendMessage(this.Handle, 0xA1, 0x2, 0);
         }
      }
      else if (string.Compare(element.Name, "switchDC2") == 0)
      {
         // The DC2 switch runs the same action as the FuelFlow+ command read from the button map.
         buttonPressAction("FuelFlow+");
      }
      else if (string.Compare(element.Name, "switchDC1") == 0)
      {
         buttonPressAction("SwitchDC1");
      }
      else if (string.Compare(element.Name, "switchBAT") == 0)
      {
         buttonPressAction("SwitchBAT");
      }
   }


   /// <summary>
   /// The three actions are: reset fuelUsed to zero, light ccStatus, or light pause. The two lights
   /// are set to 1 here and cleared by widgetInstrument1_MouseUp, so they stay on only while the
   /// button is held.
   /// </summary>
   private void buttonPressAction(string button)
   {
      // powerCover is shown by the read tick exactly when the power switches report off, so switch
      // presses are ignored while unpowered.
      if (!powerCover.Visible)
      {
         if (button == "FuelFlow+")
         {
            fuelUsed = 0d;
         }
         else if (button == "SwitchDC1")
         {
            ccStatus.Value = 1d;
         }
         else if (button == "SwitchBAT")
         {
            pause.Value = 1d;
         }
      }
   }


   /// <summary>
   /// Saves position, lock and zoom whenever the window loses focus. A zoom reset from the menu is
   /// therefore stored at this point.
   /// </summary>
   private void InstrumentForm_Deactivate(object sender, EventArgs e)
   {
      SaveConfiguration();
   }


   /// <summary>
   /// Clearing ccStatus and pause on release makes the DC1 and BAT switch lights momentary.
   /// </summary>
   private void widgetInstrument1_MouseUp(object sender, MouseEventArgs e)
   {
      this.Cursor = Cursors.Default;
      ccStatus.Value = 0d;
      pause.Value = 0d;
   }


   /// <summary>
   /// CheckOnClick has already flipped Checked before Click fires, so the stored value and locked
   /// both take the new state.
   /// </summary>
   private void lockToolStripMenuItem_Click(object sender, EventArgs e)
   {
      IniFiles.WriteInstrumentIni("configuration", "Lock", lockToolStripMenuItem.Checked.ToString());
      locked = lockToolStripMenuItem.Checked;
   }


   /// <summary>
   /// Resets the window to 580 by 900. This method does not save the change.
   /// </summary>
   private void resizeToolStripMenuItem_Click(object sender, EventArgs e)
   {
      widgetZoom = 1.0;    //Default face zoom level
      UpdateSize(widgetZoom);
   }


   private void exitToolStripMenuItem_Click(object sender, EventArgs e)
   {
      Close();
   }


   /// <summary>
   /// The dialog is modal. getUnits runs only after it closes, so any unit or tank changes apply
   /// from the next read tick.
   /// </summary>
   private void SettingToolStripMenuItem_Click(object sender, EventArgs e)
   {
      SettingsForm settingForm = new SettingsForm();
      settingForm.ShowDialog();
      settingForm.Dispose();

      getUnits();
   }


   //one-time call to initialize the loaded memory maps with saved data (or defaults if the data hasn't been previously established
   private void openMemoryMaps()
   {
      // Each map is opened or created and then initialized, in the order shown. PowerUtils is
      // initialized last, after all the maps.
      AcfSystemsData.openOrCreate();
      AcfSystemsData.initialize();

      AnnunciatorData.openOrCreate();
      AnnunciatorData.initialize();

      EngineData.openOrCreate();
      EngineData.initialize();

      FuelData.openOrCreate();
      FuelData.initialize();

      MiscData.openOrCreate();
      MiscData.initialize();

      EnviroData.openOrCreate();
      EnviroData.initialize();

      ButtonData.openOrCreate();
      ButtonData.initialize();

      PowerUtils.initialize();
   }


   //Get dll memory mapped file and read it's data stream
   private void tmrValueRate_Tick(object sender, EventArgs e)
   {
      // Only FuelFlow+ is handled from the button map. Other pressed buttons are not acted on or
      // removed here.
      string[] commands = new string[] { "FuelFlow+" };

      // Any exception ends the tick without a message and skips the remaining updates. The next
      // tick starts again from the top.
      try
      {
         AcfSystemsData.read();
         AnnunciatorData.read();
         EngineData.read();
         FuelData.read();
         MiscData.read();
         EnviroData.read();

         //--------------------------------------TORQUE--------------------------------------------
         double value = EngineData.data.Torque1 / 100.0;
         // Sets up a glide from the slider's current position. For example, with the slider at 20,
         // a target of 50 and 10 steps, each refresh adds 3. A new reading in the middle of a
         // glide restarts it from wherever the needle is.
         double dComp = this.torqueSlider.Value;
         if (value != dComp)
         {
            torqueStepNumber = this.defaultStepNumber;
            this.torqueSliderCurrentValue = (value - dComp) / this.torqueStepNumber;
         }
         else
         {
            torqueStepNumber = 0;
            this.torqueSliderCurrentValue = 0d;
         }


         //--------------------------------------ITT--------------------------------------------
         if (ittTempUnit == "C")
         {
            value = EngineData.data.InterTurbineTemp1;
         }
         else if (ittTempUnit == "F")
         {
            // When the unit is F, the value goes through Conv.DEGFtoDEGC before it is compared
            // with the slider.
            value = Conv.DEGFtoDEGC(EngineData.data.InterTurbineTemp1);
         }

         dComp = this.ITTSlider.Value;
         if (value != dComp)
         {
            ITTStepNumber = this.defaultStepNumber;
            this.ITTSliderCurrentValue = (value - dComp) / this.ITTStepNumber;
         }
         else
         {
            ITTStepNumber = 0;
            this.ITTSliderCurrentValue = 0d;
         }


         //--------------------------------------N1--------------------------------------------
         value = EngineData.data.N1Percent1;
         dComp = this.N1PSlider.Value;
         if (value != dComp)
         {
            N1PStepNumber = this.defaultStepNumber;
            this.N1PSliderCurrentValue = (value - dComp) / this.N1PStepNumber;
         }
         else
         {
            N1PStepNumber = 0;
            this.N1PSliderCurrentValue = 0d;
         }


         //--------------------------------------FUEL QUANTITY--------------------------------------------
         //------Left
         //First check if simulator is generic and if so convert externally, else regular read data
         double fuelQuantity = 0d;
         // The first tank quantity is scaled by a fixed factor when the simulator reports Generic
         // and is used as read otherwise. It is then turned into a percentage of FuelQtyForEngine.
         if (MiscData.data.Simulator == "Generic")
            fuelQuantity = FuelData.data.FuelQty1 * 0.3654485046863556;
         else
            fuelQuantity = FuelData.data.FuelQty1;

         value = fuelQuantity / FuelQtyForEngine * 100.0;
         dComp = this.Fuel1Slider.Value;
         if (value != dComp)
         {
            Fuel1StepNumber = this.defaultStepNumber;
            this.Fuel1SliderCurrentValue = (value - dComp) / this.Fuel1StepNumber;
         }
         else
         {
            Fuel1StepNumber = 0;
            this.Fuel1SliderCurrentValue = 0d;
         }

         //------Right
         //First check if simulator is generic and if so convert externally, else regular read data
         if (MiscData.data.Simulator == "Generic")
            fuelQuantity = FuelData.data.FuelQty2 * 0.3654485046863556;
         else
            fuelQuantity = FuelData.data.FuelQty2;

         value = fuelQuantity / FuelQtyForEngine * 100.0;
         dComp = this.Fuel2Slider.Value;
         if (value != dComp)
         {
            Fuel2StepNumber = this.defaultStepNumber;
            this.Fuel2SliderCurrentValue = (value - dComp) / this.Fuel2StepNumber;
         }
         else
         {
            Fuel2StepNumber = 0;
            this.Fuel2SliderCurrentValue = 0d;
         }


         //--------------------------------------OIL TEMPURATURE--------------------------------------------
         if (oilTempUnit == "F")
         {
            value = Conv.DEGFtoDEGC(EngineData.data.OilTemp1);
         }
         else if (oilTempUnit == "C")
         {
            value = EngineData.data.OilTemp1;
         }

         dComp = this.oilTempSlider.Value;
         if (value != dComp)
         {
            oilTempStepNumber = this.defaultStepNumber;
            this.oilTempSliderCurrentValue = (value - dComp) / this.oilTempStepNumber;
         }
         else
         {
            oilTempStepNumber = 0;
            this.oilTempSliderCurrentValue = 0d;
         }


         //--------------------------------------OIL PRESSURE--------------------------------------------
         value = EngineData.data.OilPress1;
         dComp = this.oilPressSlider.Value;
         if (value != dComp)
         {
            oilPressStepNumber = this.defaultStepNumber;
            this.oilPressSliderCurrentValue = (value - dComp) / this.oilPressStepNumber;
         }
         else
         {
            oilPressStepNumber = 0;
            this.oilPressSliderCurrentValue = 0d;
         }


         //--------------------------------FUEL QUANTITY Kg-----------------------------------------------
         //First check if simulator is generic and if so convert externally, else regular read data
         double dTotalFuelRemainingInPounds = 0d;
         // The total is the sum of both tanks, each converted with a fixed multiplier. The
         // non-Generic path first passes each tank through Conv.GALtoKGJetA1.
         if (MiscData.data.Simulator == "Generic")
         {
            dTotalFuelRemainingInPounds = FuelData.data.FuelQty1 * 2.200000047683716;
            dTotalFuelRemainingInPounds = dTotalFuelRemainingInPounds + FuelData.data.FuelQty2 * 2.200000047683716;
         }
         else
         {
            dTotalFuelRemainingInPounds = Conv.GALtoKGJetA1(FuelData.data.FuelQty1) * 2.200000047683716;
            dTotalFuelRemainingInPounds = dTotalFuelRemainingInPounds + Conv.GALtoKGJetA1(FuelData.data.FuelQty2) * 2.200000047683716;
         }

         // The total readout is set directly and is not animated.
         if (fuelTotal.Value != dTotalFuelRemainingInPounds)
         {
            fuelTotal.Value = dTotalFuelRemainingInPounds;
         }

         //Update Fuel Flow Units
         if (MiscData.data.Simulator == "Generic")
            value = FuelData.data.FuelFlow1 * 2.200000047683716 * 3600.0; //To convert to pph multiply by 3600 for hr
         else
            value = Conv.GALtoKGJetA1(FuelData.data.FuelFlow1) * 2.200000047683716;


         //--------------------------------------FUEL FLOW--------------------------------------------
         dComp = this.fuelFlowSlider.Value;
         if (value != dComp)
         {
            fuelFlowStepNumber = this.defaultStepNumber;
            this.fuelFlowSliderCurrentValue = (value - dComp) / this.fuelFlowStepNumber;
         }
         else
         {
            fuelFlowStepNumber = 0;
            this.fuelFlowSliderCurrentValue = 0d;
         }


         //Process the chronometer thead
         if (this.fuelFlowSlider.Value > 0)
         {
            // The fuel-use timer runs only while the fuel flow needle, not the raw reading, is
            // above zero. The needle may therefore keep the timer running for a few refresh ticks
            // after the flow drops to zero.
            if (this.tmrElapsedSec.Enabled == false)
               this.tmrElapsedSec.Enabled = true;
         }
         else
         {
            if (this.tmrElapsedSec.Enabled == true)
               this.tmrElapsedSec.Enabled = false;
         }
         // Copies fuelUsed from the fuel-use timer onto the timer slider on each read.
         if (timerSlider.Value != fuelUsed)
         {
            timerSlider.Value = fuelUsed;
         }


         //--------------------------------------RPM PROP--------------------------------------------
         value = EngineData.data.RPMProp1;
         dComp = this.rpmPropSlider.Value;
         if (value != dComp)
         {
            rpmPropStepNumber = this.defaultStepNumber;
            this.rpmPropSliderCurrentValue = (value - dComp) / this.rpmPropStepNumber;
         }
         else
         {
            rpmPropStepNumber = 0;
            this.rpmPropSliderCurrentValue = 0d;
         }


         //--------------------------------------AMBIENT TEMPURATURE--------------------------------------------
         if (ambientTempSlider.Value != EnviroData.data.OutsideTempC)
         {
            ambientTempSlider.Value = EnviroData.data.OutsideTempC;
         }


         //------------------Calculate Elapsed Time----------------------------
         if (this.fuelTotal.Value > 0 && this.fuelFlowSlider.Value > 0)
         {
            // Divides total fuel by the flow rate to get endurance. For example, 900 and 400 give
            // 2.25, which is shown as 02:15. With either value at zero, 00:00 is shown.
            double enduranceHours = Math.Floor(this.fuelTotal.Value / this.fuelFlowSlider.Value);
            double enduranceMinutes = fuelTotal.Value / fuelFlowSlider.Value - enduranceHours;
            enduranceMinutes = Math.Floor(60 * enduranceMinutes);
            elapsedHrText.Text = (Convert.ToInt32(enduranceHours).ToString("00")) + ":" + (Convert.ToInt32(enduranceMinutes).ToString("00"));
         }
         else
            elapsedHrText.Text = "00:00";


         //--------------------------------------OLD GEN 1 AMPS--------------------------------------------
         if (this.gen1AmpsSlider.Value != MemoryMap.AcfSystemsData.data.Generator1Amps)
         {
            this.gen1AmpsSlider.Value = MemoryMap.AcfSystemsData.data.Generator1Amps;
         }


         //--------------------------------------OLD GEN 2 AMPS--------------------------------------------
         if (this.gen2AmpsSlider.Value != AcfSystemsData.data.Generator2Amps)
         {
            this.gen2AmpsSlider.Value = AcfSystemsData.data.Generator2Amps;
         }

         //--------------------------------------GEN 1 VOLTS--------------------------------------------
         if (this.gen1VoltsSlider.Value != MemoryMap.AcfSystemsData.data.Bus1Volts)
         {
            this.gen1VoltsSlider.Value = MemoryMap.AcfSystemsData.data.Bus1Volts;
         }


         //--------------------------------------GEN 2 VOLTS--------------------------------------------
         if (this.gen2VoltsSlider.Value != MemoryMap.AcfSystemsData.data.Bus2Volts)
         {
            this.gen2VoltsSlider.Value = MemoryMap.AcfSystemsData.data.Bus2Volts;
         }


         //--------------------------------------DATE--------------------------------------------
         string dateString = string.Format("{0:00.00}", EnviroData.data.CurrentDay);
         // For example, day 5 is formatted as 05.00. The same applies to the month.
         if (dateDayText.Text != dateString)
         {
            dateDayText.Text = dateString;
         }

         string monthString = string.Format("{0:00.00}", EnviroData.data.CurrentMonth);
         if (dateMonthText.Text != monthString)
         {
            dateMonthText.Text = monthString;
         }


         //--------------------------------------TIME--------------------------------------------
         string timeString = string.Format("{0:00}:{1:00}", EnviroData.data.LocalTimeHours, EnviroData.data.LocalTimeMinutes);
         // Hours 9 and minutes 5 are formatted as 09:05.
         if (timeHrText.Text != timeString)
         {
            timeHrText.Text = timeString;
         }


         //--------------------------------------WARNING CAUTION--------------------------------------------
         if (chipSlider.Value != AnnunciatorData.data.Engine1Chip)
         {
            // The chip value is copied first and may be cleared again below when power is off.
            chipSlider.Value = AnnunciatorData.data.Engine1Chip;
         }


         //-------------------------------------Annunciator Lights---------------------------------------

         powerCover.Visible = !PowerUtils.IsSwitchedOn(powerSwitcherBatOnOffStatus, powerSwitcherDC2OnOffStatus);

         // powerCover's visibility is the power-off state that buttonPressAction checks. While it
         // is shown, the chip and momentary lights are forced to zero every tick, after the chip
         // value was copied above.
         if (powerCover.Visible)
         {
            // Clearing the lights after the copies above keeps all three dark for the whole
            // unpowered period.
            chipSlider.Value = 0d;
            ccStatus.Value = 0d;
            pause.Value = 0d;
         }


         //------------------------------------- Process the Buttons ---------------------------------------

         MemoryMap.ButtonData.getButtonPress();

         // The press is removed only after it has been handled. An unhandled press stays in the
         // map for another reader.
         if (commands.Contains(ButtonData.data.ButtonPressed))
         {
            buttonPressAction(ButtonData.data.ButtonPressed);

            MemoryMap.ButtonData.removeButtonPress();
         }

         //----------------------------------Lighting Mode--------------------------------------

         if (InstrumentSettings.instrumentLighting == "Daytime")
         {
            // In Daytime mode the night base appears only when it is dark and night mode is
            // enabled. In Nighttime mode the day base follows the same test. Each mode changes
            // only its own group.
            baseNighttime.Visible = (EnviroData.data.IsDark > 0.0d) && InstrumentSettings.enableNightMode;
         }
         else if (InstrumentSettings.instrumentLighting == "Nighttime")
         {
            baseDaytime.Visible = (EnviroData.data.IsDark > 0.0d) && InstrumentSettings.enableNightMode;
         }
      }
      catch
      {
         //nothing
      }
   }


   /// <summary>
   /// Moves each gauge by one increment per 50 ms tick while its counter is above zero. A counter
   /// at zero leaves that slider untouched, so a gauge stops once its steps are used up.
   /// </summary>
   private void tmrRefresh_Tick(object sender, EventArgs e)
   {
      if (this.torqueStepNumber > 0)
      {
         this.torqueSlider.Value += this.torqueSliderCurrentValue;
         this.torqueStepNumber--;
      }


      //---------------------------------------
      if (this.ITTStepNumber > 0)
      {
         this.ITTSlider.Value += this.ITTSliderCurrentValue;
         this.ITTStepNumber--;
      }


      //-------------------------
      if (this.N1PStepNumber > 0)
      {
         this.N1PSlider.Value += this.N1PSliderCurrentValue;
         this.N1PStepNumber--;
      }


      //-------------------------
      if (this.Fuel1StepNumber > 0)
      {
         this.Fuel1Slider.Value += this.Fuel1SliderCurrentValue;
         this.Fuel1StepNumber--;
      }


      //-------------------------
      if (this.Fuel2StepNumber > 0)
      {
         this.Fuel2Slider.Value += this.Fuel2SliderCurrentValue;
         this.Fuel2StepNumber--;
      }


      //-------------------------
      if (this.oilTempStepNumber > 0)
      {
         this.oilTempSlider.Value += this.oilTempSliderCurrentValue;
         this.oilTempStepNumber--;
      }


      //-------------------------
      if (this.oilPressStepNumber > 0)
      {
         this.oilPressSlider.Value += this.oilPressSliderCurrentValue;
         this.oilPressStepNumber--;
      }


      //------------------------
      if (this.fuelFlowStepNumber > 0)
      {
         this.fuelFlowSlider.Value += this.fuelFlowSliderCurrentValue;
         this.fuelFlowStepNumber--;
      }


      //------------------------
      if (this.rpmPropStepNumber > 0)
      {
         this.rpmPropSlider.Value += this.rpmPropSliderCurrentValue;
         this.rpmPropStepNumber--;
      }

   }


   /// <summary>
   /// With a saved showBezel value, the bezel follows that value and the menu item is checked.
   /// Without one, the bezel follows InstrumentSettings.showBezel and the item is unchecked. The
   /// menu text depends on both the visibility and which branch ran. Recalculate then redraws the
   /// face.
   /// </summary>
   private void ShowScaleTicks()
   {
      if (IniFiles.ReadInstrumentIni("InstrumentBezel", "showBezel") != null)
      {
         bezelPartDeep.Visible = Convert.ToBoolean(IniFiles.ReadInstrumentIni("InstrumentBezel", "showBezel"));

         if (bezelPartDeep.Visible == false)
            this.showScaleTicksToolStripMenuItem.Text = "Hide Scale";
         else
            this.showScaleTicksToolStripMenuItem.Text = "Show Scale";

         showScaleTicksToolStripMenuItem.Checked = true;
      }
      else
      {
         bezelPartDeep.Visible = InstrumentSettings.showBezel;

         if (bezelPartDeep.Visible == true)
            this.showScaleTicksToolStripMenuItem.Text = "Hide Scale";
         else
            this.showScaleTicksToolStripMenuItem.Text = "Show Scale";

         showScaleTicksToolStripMenuItem.Checked = false;
      }
      widgetInstrument1.Instrument.Recalculate();
   }


   /// <summary>
   /// CheckOnClick flips Checked before this runs. From the unsaved state with the bezel shown, a
   /// click sets Checked, and the Hide Scale text writes False. A further click clears Checked and
   /// takes the last branch.
   /// </summary>
   private void showScaleTicksToolStripMenuItem_Click(object sender, EventArgs e)
   {
      if (showScaleTicksToolStripMenuItem.Checked && this.showScaleTicksToolStripMenuItem.Text == "Hide Scale")
      {
         IniFiles.WriteInstrumentIni("InstrumentBezel", "showBezel", "False");
      }
      else if (showScaleTicksToolStripMenuItem.Checked && this.showScaleTicksToolStripMenuItem.Text == "Show Scale")
      {
         IniFiles.WriteInstrumentIni("InstrumentBezel", "showBezel", "True");
      }
      else
      {
         // Calls the writer with a null key and a null value for the section. ShowScaleTicks then
         // reads back whatever the ini holds.
         IniFiles.WriteInstrumentIni("InstrumentBezel", null, null);
      }

      ShowScaleTicks();
   }


   /// <summary>
   /// Each one-second tick adds one second's share of the hourly flow, so fuelUsed
   /// accumulates fuel used. For example, 360 per hour adds 0.1 per tick. It runs only while the
   /// fuel flow needle is above zero, and the FuelFlow+ action resets it.
   /// </summary>
   private void tmrElapsedSec_Tick(object sender, EventArgs e)
   {
      //convert fuel flow from hr to sec for total  fuelUsed
      double fuelFlowSec = this.fuelFlowSlider.Value / 3600.0;
      this.fuelUsed += fuelFlowSec;    //Add on a second of flow at a time from this second
   }


   /// <summary>
   /// Runs on every mouse move over the widget, so the cursor and the menu change as the pointer
   /// moves on and off the switches.
   /// </summary>
   private void widgetInstrument1_MouseMove(object sender, MouseEventArgs e)
   {
      // Assumes an element is found at the pointer, as in MouseDown.
      Element element = widgetInstrument1.GetElementAt(e.X, e.Y);
      // Over a switch the hand cursor shows and the form's context menu is removed. Elsewhere the
      // menu is restored, unless a panel lock removed it.
      if (string.Compare(element.Name, "switchDC2") == 0 || string.Compare(element.Name, "switchDC1") == 0 || string.Compare(element.Name, "switchBAT") == 0)
      {
         this.Cursor = Cursors.Hand;
         this.ContextMenuStrip = null;
      }
      else
      {
         this.ContextMenuStrip = InstrumentSettings.lockInstrument ? null : fmWidgetContextMenu;
         this.Cursor = Cursors.Default;
      }
   }


   /// <summary>
   /// Disposing the components container also disposes the timers and the context menu created in
   /// InitializeComponent.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
      if (disposing && (components != null))
      {
         components.Dispose();
      }
      base.Dispose(disposing);
   }


   /// <summary>
   /// Builds the widget from the resource stream and wires the menu, mouse, key, load and
   /// deactivate handlers. KeyDown and MouseDown are attached to both the widget and the form. The
   /// timers are created disabled, and tmrValueRate gets no interval here. The background colour
   /// matches TransparencyKey, so the form's background is drawn transparent around the face.
   /// </summary>
   private void InitializeComponent()
   {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentForm));
      this.widgetInstrument1 = new PerpetuumSoft.Instrumentation.Windows.Forms.Widget();
      this.fmWidgetContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.showScaleTicksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.resizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tmrValueRate = new System.Windows.Forms.Timer(this.components);
      this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
      this.tmrElapsedSec = new System.Windows.Forms.Timer(this.components);
      this.fmWidgetContextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // widgetInstrument1
      // 
      this.widgetInstrument1.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.widgetInstrument1.ContextMenuStrip = this.fmWidgetContextMenu;
      this.widgetInstrument1.Cursor = System.Windows.Forms.Cursors.Default;
      this.widgetInstrument1.HideFocusRectangle = true;
      this.widgetInstrument1.InstrumentationStream = resources.GetString("widgetInstrument1.InstrumentationStream");
      this.widgetInstrument1.Location = new System.Drawing.Point(0, 0);
      this.widgetInstrument1.Name = "widgetInstrument1";
      this.widgetInstrument1.Size = new System.Drawing.Size(580, 900);
      this.widgetInstrument1.TabIndex = 1;
      this.widgetInstrument1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InstrumentForm_KeyDown);
      this.widgetInstrument1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.widgetInstrument1_MouseDown);
      this.widgetInstrument1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.widgetInstrument1_MouseMove);
      this.widgetInstrument1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.widgetInstrument1_MouseUp);
      // 
      // fmWidgetContextMenu
      // 
      this.fmWidgetContextMenu.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.fmWidgetContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.settingToolStripMenuItem,
         this.lockToolStripMenuItem,
         this.showScaleTicksToolStripMenuItem,
         this.toolStripSeparator1,
         this.resizeToolStripMenuItem,
         this.toolStripSeparator2,
         this.exitToolStripMenuItem});
      this.fmWidgetContextMenu.Name = "fmWidgetContextMenu";
      this.fmWidgetContextMenu.Size = new System.Drawing.Size(186, 126);
      // 
      // settingToolStripMenuItem
      // 
      this.settingToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("settingToolStripMenuItem.Image")));
      this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
      this.settingToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
      this.settingToolStripMenuItem.Text = "Settings";
      this.settingToolStripMenuItem.ToolTipText = "Instrument settings";
      this.settingToolStripMenuItem.Click += new System.EventHandler(this.SettingToolStripMenuItem_Click);
      // 
      // lockToolStripMenuItem
      // 
      this.lockToolStripMenuItem.CheckOnClick = true;
      this.lockToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomInToolStripMenuItem.Image")));
      this.lockToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lockToolStripMenuItem.Name = "zoomInToolStripMenuItem";
      this.lockToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
      this.lockToolStripMenuItem.Text = "Lock";
      this.lockToolStripMenuItem.ToolTipText = "Lock position and size";
      this.lockToolStripMenuItem.Click += new System.EventHandler(this.lockToolStripMenuItem_Click);
      // 
      // showScaleTicksToolStripMenuItem
      // 
      this.showScaleTicksToolStripMenuItem.CheckOnClick = true;
      this.showScaleTicksToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showScaleTicksToolStripMenuItem.Image")));
      this.showScaleTicksToolStripMenuItem.Name = "showScaleTicksToolStripMenuItem";
      this.showScaleTicksToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
      this.showScaleTicksToolStripMenuItem.Text = "Hide Scale";
      this.showScaleTicksToolStripMenuItem.Click += new System.EventHandler(this.showScaleTicksToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
      // 
      // resizeToolStripMenuItem
      // 
      this.resizeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("resizeToolStripMenuItem.Image")));
      this.resizeToolStripMenuItem.Name = "resizeToolStripMenuItem";
      this.resizeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
      this.resizeToolStripMenuItem.Text = "Reset Size";
      this.resizeToolStripMenuItem.Click += new System.EventHandler(this.resizeToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("EXItoolStripMenuItem1.Image")));
      this.exitToolStripMenuItem.Name = "EXItoolStripMenuItem1";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.ToolTipText = "Close the instrument";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // tmrValueRate
      // 
      this.tmrValueRate.Tick += new System.EventHandler(this.tmrValueRate_Tick);
      // 
      // tmrRefresh
      // 
      this.tmrRefresh.Interval = 50;
      this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
      // 
      // tmrElapsedSec
      // 
      this.tmrElapsedSec.Interval = 1000;
      this.tmrElapsedSec.Tick += new System.EventHandler(this.tmrElapsedSec_Tick);
      // 
      // InstrumentForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.DarkSlateGray;
      this.ClientSize = new System.Drawing.Size(580, 900);
      this.ControlBox = false;
      this.Controls.Add(this.widgetInstrument1);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ForeColor = System.Drawing.SystemColors.ControlText;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "InstrumentForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.TopMost = true;
      this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
      this.Deactivate += new System.EventHandler(this.InstrumentForm_Deactivate);
      this.Load += new System.EventHandler(this.instrument_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InstrumentForm_KeyDown);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.widgetInstrument1_MouseDown);
      this.fmWidgetContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
   }
}
