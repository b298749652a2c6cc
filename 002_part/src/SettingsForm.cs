/*
 * Fills the controls from five PressureTempUnits keys in the instrument ini, each with its own
 * default when the key is missing, and writes all five back when OK is clicked. okButton carries
 * DialogResult.OK, so its Click handler runs and then the dialog closes. Cancel skips the handler.
 */
using System;
using System.Windows.Forms;
using Utility;

/// <summary>
/// The engine display's settings: ITT and oil temperature units, the tank size that each fuel
/// quantity is a share of, and the battery and generator 2 switches. OK writes them where
/// InstrumentForm.getUnits reads them back; Cancel writes nothing.
/// </summary>
public sealed class SettingsForm : Form
{
   private System.Windows.Forms.Label ittUnitLabel;
   private System.Windows.Forms.ComboBox ittUnitComboBox;
   private System.Windows.Forms.Label oilUnitLabel;
   private System.Windows.Forms.ComboBox oilUnitComboBox;
   private System.Windows.Forms.Label tankLabel;
   private System.Windows.Forms.NumericUpDown tankNumericUpDown;
   private System.Windows.Forms.CheckBox batteryCheckBox;
   private System.Windows.Forms.CheckBox generator2CheckBox;
   private System.Windows.Forms.Button okButton;
   private System.Windows.Forms.Button cancelButton;

   public SettingsForm()
   {
      InitializeComponent();

      // Both combo boxes are drop-down lists of DEGC and DEGF. A stored value outside those leaves
      // no item selected, so SelectedItem stays null. OK then passes null to WriteInstrumentIni,
      // which deletes the key, and the next read falls back to DEGC.
      ittUnitComboBox.SelectedItem = IniFiles.ReadInstrumentIni("PressureTempUnits", "ITTSlider") ?? "DEGC";
      oilUnitComboBox.SelectedItem = IniFiles.ReadInstrumentIni("PressureTempUnits", "TempUnits") ?? "DEGC";
      tankNumericUpDown.Value = (decimal)System.Convert.ToDouble(IniFiles.ReadInstrumentIni("PressureTempUnits", "Tank") ?? "198.35");
      batteryCheckBox.Checked = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni("PressureTempUnits", "BatterySwitch") ?? "False");
      generator2CheckBox.Checked = System.Convert.ToBoolean(IniFiles.ReadInstrumentIni("PressureTempUnits", "Generator2Switch") ?? "True");
   }


   private void okButton_Click(object sender, EventArgs e)
   {
      IniFiles.WriteInstrumentIni("PressureTempUnits", "ITTSlider", (string)ittUnitComboBox.SelectedItem);
      IniFiles.WriteInstrumentIni("PressureTempUnits", "TempUnits", (string)oilUnitComboBox.SelectedItem);
      IniFiles.WriteInstrumentIni("PressureTempUnits", "Tank", tankNumericUpDown.Value.ToString());
      IniFiles.WriteInstrumentIni("PressureTempUnits", "BatterySwitch", batteryCheckBox.Checked.ToString());
      IniFiles.WriteInstrumentIni("PressureTempUnits", "Generator2Switch", generator2CheckBox.Checked.ToString());
   }


   private void InitializeComponent()
   {
      this.ittUnitLabel = new System.Windows.Forms.Label();
      this.ittUnitComboBox = new System.Windows.Forms.ComboBox();
      this.oilUnitLabel = new System.Windows.Forms.Label();
      this.oilUnitComboBox = new System.Windows.Forms.ComboBox();
      this.tankLabel = new System.Windows.Forms.Label();
      this.tankNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.batteryCheckBox = new System.Windows.Forms.CheckBox();
      this.generator2CheckBox = new System.Windows.Forms.CheckBox();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // ittUnitLabel
      // 
      this.ittUnitLabel.Location = new System.Drawing.Point(12, 15);
      this.ittUnitLabel.Name = "ittUnitLabel";
      this.ittUnitLabel.Size = new System.Drawing.Size(130, 20);
      this.ittUnitLabel.Text = "ITT unit";
      // 
      // ittUnitComboBox
      // 
      this.ittUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ittUnitComboBox.Items.AddRange(new object[] { "DEGC", "DEGF" });
      this.ittUnitComboBox.Location = new System.Drawing.Point(150, 12);
      this.ittUnitComboBox.Name = "ittUnitComboBox";
      this.ittUnitComboBox.Size = new System.Drawing.Size(100, 21);
      // 
      // oilUnitLabel
      // 
      this.oilUnitLabel.Location = new System.Drawing.Point(12, 42);
      this.oilUnitLabel.Name = "oilUnitLabel";
      this.oilUnitLabel.Size = new System.Drawing.Size(130, 20);
      this.oilUnitLabel.Text = "Oil temperature unit";
      // 
      // oilUnitComboBox
      // 
      this.oilUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oilUnitComboBox.Items.AddRange(new object[] { "DEGC", "DEGF" });
      this.oilUnitComboBox.Location = new System.Drawing.Point(150, 39);
      this.oilUnitComboBox.Name = "oilUnitComboBox";
      this.oilUnitComboBox.Size = new System.Drawing.Size(100, 21);
      // 
      // tankLabel
      // 
      this.tankLabel.Location = new System.Drawing.Point(12, 69);
      this.tankLabel.Name = "tankLabel";
      this.tankLabel.Size = new System.Drawing.Size(130, 20);
      this.tankLabel.Text = "Tank size";
      // 
      // tankNumericUpDown
      // 
      this.tankNumericUpDown.DecimalPlaces = 2;
      this.tankNumericUpDown.Location = new System.Drawing.Point(150, 66);
      this.tankNumericUpDown.Maximum = new decimal(100000);
      this.tankNumericUpDown.Minimum = new decimal(1);
      this.tankNumericUpDown.Name = "tankNumericUpDown";
      this.tankNumericUpDown.Size = new System.Drawing.Size(100, 20);
      // 
      // batteryCheckBox
      // 
      this.batteryCheckBox.Location = new System.Drawing.Point(12, 94);
      this.batteryCheckBox.Name = "batteryCheckBox";
      this.batteryCheckBox.Size = new System.Drawing.Size(238, 24);
      this.batteryCheckBox.Text = "Battery switch";
      // 
      // generator2CheckBox
      // 
      this.generator2CheckBox.Location = new System.Drawing.Point(12, 120);
      this.generator2CheckBox.Name = "generator2CheckBox";
      this.generator2CheckBox.Size = new System.Drawing.Size(238, 24);
      this.generator2CheckBox.Text = "Generator 2 switch";
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(94, 154);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.Text = "OK";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(175, 154);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.Text = "Cancel";
      // 
      // SettingsForm
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(262, 189);
      this.Controls.AddRange(new System.Windows.Forms.Control[] { this.ittUnitLabel, this.ittUnitComboBox, this.oilUnitLabel, this.oilUnitComboBox, this.tankLabel, this.tankNumericUpDown, this.batteryCheckBox, this.generator2CheckBox, this.okButton, this.cancelButton });
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SettingsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Engine display settings";
      this.TopMost = true;
      this.ResumeLayout(false);
   }
}
