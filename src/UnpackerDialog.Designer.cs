namespace UnpackerV3
{
    partial class UnpackerDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelSrcFolder = new System.Windows.Forms.Label();
            this.comboBoxSrcFolder = new System.Windows.Forms.ComboBox();
            this.buttonBrowseSrc = new System.Windows.Forms.Button();
            this.labelDstFolder = new System.Windows.Forms.Label();
            this.comboBoxDstFolder = new System.Windows.Forms.ComboBox();
            this.buttonBrowseDst = new System.Windows.Forms.Button();
            this.labelFirmware = new System.Windows.Forms.Label();
            this.comboBoxFirmware = new System.Windows.Forms.ComboBox();
            this.optionsList = new UnpackerV3.UnpackOptionsList();
            this.groupBoxOutput = new System.Windows.Forms.GroupBox();
            this.radioButtonComma = new System.Windows.Forms.RadioButton();
            this.radioButtonSpace = new System.Windows.Forms.RadioButton();
            this.checkBoxHumanReadable = new System.Windows.Forms.CheckBox();
            this.checkBoxAddPrefix = new System.Windows.Forms.CheckBox();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.checkBoxCloseWhenDone = new System.Windows.Forms.CheckBox();
            this.checkBoxCloseIfErrors = new System.Windows.Forms.CheckBox();
            this.buttonUnpack = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.groupBoxOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSrcFolder
            // 
            this.labelSrcFolder.AutoSize = true;
            this.labelSrcFolder.Location = new System.Drawing.Point(12, 15);
            this.labelSrcFolder.Name = "labelSrcFolder";
            this.labelSrcFolder.Text = "Source folder";
            // 
            // comboBoxSrcFolder
            // 
            this.comboBoxSrcFolder.Location = new System.Drawing.Point(120, 12);
            this.comboBoxSrcFolder.Name = "comboBoxSrcFolder";
            this.comboBoxSrcFolder.Size = new System.Drawing.Size(490, 21);
            this.comboBoxSrcFolder.TabIndex = 0;
            this.comboBoxSrcFolder.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSrcFolder_SelectionChangeCommitted);
            this.comboBoxSrcFolder.Leave += new System.EventHandler(this.comboBoxSrcFolder_Leave);
            // 
            // buttonBrowseSrc
            // 
            this.buttonBrowseSrc.Location = new System.Drawing.Point(616, 10);
            this.buttonBrowseSrc.Name = "buttonBrowseSrc";
            this.buttonBrowseSrc.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseSrc.TabIndex = 1;
            this.buttonBrowseSrc.Text = "Browse...";
            this.buttonBrowseSrc.Click += new System.EventHandler(this.buttonBrowseSrc_Click);
            // 
            // labelDstFolder
            // 
            this.labelDstFolder.AutoSize = true;
            this.labelDstFolder.Location = new System.Drawing.Point(12, 44);
            this.labelDstFolder.Name = "labelDstFolder";
            this.labelDstFolder.Text = "Destination folder";
            // 
            // comboBoxDstFolder
            // 
            this.comboBoxDstFolder.Location = new System.Drawing.Point(120, 41);
            this.comboBoxDstFolder.Name = "comboBoxDstFolder";
            this.comboBoxDstFolder.Size = new System.Drawing.Size(490, 21);
            this.comboBoxDstFolder.TabIndex = 2;
            // 
            // buttonBrowseDst
            // 
            this.buttonBrowseDst.Location = new System.Drawing.Point(616, 39);
            this.buttonBrowseDst.Name = "buttonBrowseDst";
            this.buttonBrowseDst.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseDst.TabIndex = 3;
            this.buttonBrowseDst.Text = "Browse...";
            this.buttonBrowseDst.Click += new System.EventHandler(this.buttonBrowseDst_Click);
            // 
            // labelFirmware
            // 
            this.labelFirmware.AutoSize = true;
            this.labelFirmware.Location = new System.Drawing.Point(12, 73);
            this.labelFirmware.Name = "labelFirmware";
            this.labelFirmware.Text = "Firmware version";
            // 
            // comboBoxFirmware
            // 
            this.comboBoxFirmware.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFirmware.Location = new System.Drawing.Point(120, 70);
            this.comboBoxFirmware.Name = "comboBoxFirmware";
            this.comboBoxFirmware.Size = new System.Drawing.Size(100, 21);
            this.comboBoxFirmware.TabIndex = 4;
            this.comboBoxFirmware.SelectedIndexChanged += new System.EventHandler(this.comboBoxFirmware_SelectedIndexChanged);
            this.comboBoxFirmware.SelectionChangeCommitted += new System.EventHandler(this.comboBoxFirmware_SelectionChangeCommitted);
            // 
            // optionsList
            // 
            this.optionsList.Location = new System.Drawing.Point(12, 100);
            this.optionsList.Name = "optionsList";
            this.optionsList.Size = new System.Drawing.Size(420, 300);
            this.optionsList.TabIndex = 5;
            // 
            // groupBoxOutput
            // 
            this.groupBoxOutput.Controls.Add(this.radioButtonComma);
            this.groupBoxOutput.Controls.Add(this.radioButtonSpace);
            this.groupBoxOutput.Controls.Add(this.checkBoxHumanReadable);
            this.groupBoxOutput.Controls.Add(this.checkBoxAddPrefix);
            this.groupBoxOutput.Controls.Add(this.textBoxPrefix);
            this.groupBoxOutput.Controls.Add(this.checkBoxCloseWhenDone);
            this.groupBoxOutput.Controls.Add(this.checkBoxCloseIfErrors);
            this.groupBoxOutput.Location = new System.Drawing.Point(440, 100);
            this.groupBoxOutput.Name = "groupBoxOutput";
            this.groupBoxOutput.Size = new System.Drawing.Size(251, 190);
            this.groupBoxOutput.TabIndex = 6;
            this.groupBoxOutput.Text = "Output";
            // 
            // radioButtonComma
            // 
            this.radioButtonComma.AutoSize = true;
            this.radioButtonComma.Checked = true;
            this.radioButtonComma.Location = new System.Drawing.Point(10, 20);
            this.radioButtonComma.Name = "radioButtonComma";
            this.radioButtonComma.TabIndex = 0;
            this.radioButtonComma.TabStop = true;
            this.radioButtonComma.Text = "Comma-separated";
            // 
            // radioButtonSpace
            // 
            this.radioButtonSpace.AutoSize = true;
            this.radioButtonSpace.Location = new System.Drawing.Point(10, 43);
            this.radioButtonSpace.Name = "radioButtonSpace";
            this.radioButtonSpace.TabIndex = 1;
            this.radioButtonSpace.Text = "Space-padded";
            // 
            // checkBoxHumanReadable
            // 
            this.checkBoxHumanReadable.AutoSize = true;
            this.checkBoxHumanReadable.Location = new System.Drawing.Point(10, 70);
            this.checkBoxHumanReadable.Name = "checkBoxHumanReadable";
            this.checkBoxHumanReadable.TabIndex = 2;
            this.checkBoxHumanReadable.Text = "Human readable";
            // 
            // checkBoxAddPrefix
            // 
            this.checkBoxAddPrefix.AutoSize = true;
            this.checkBoxAddPrefix.Location = new System.Drawing.Point(10, 95);
            this.checkBoxAddPrefix.Name = "checkBoxAddPrefix";
            this.checkBoxAddPrefix.TabIndex = 3;
            this.checkBoxAddPrefix.Text = "Add prefix";
            // 
            // textBoxPrefix
            // 
            this.textBoxPrefix.Location = new System.Drawing.Point(110, 93);
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.Size = new System.Drawing.Size(130, 20);
            this.textBoxPrefix.TabIndex = 4;
            // 
            // checkBoxCloseWhenDone
            // 
            this.checkBoxCloseWhenDone.AutoSize = true;
            this.checkBoxCloseWhenDone.Location = new System.Drawing.Point(10, 125);
            this.checkBoxCloseWhenDone.Name = "checkBoxCloseWhenDone";
            this.checkBoxCloseWhenDone.TabIndex = 5;
            this.checkBoxCloseWhenDone.Text = "Close status when done";
            // 
            // checkBoxCloseIfErrors
            // 
            this.checkBoxCloseIfErrors.AutoSize = true;
            this.checkBoxCloseIfErrors.Location = new System.Drawing.Point(10, 150);
            this.checkBoxCloseIfErrors.Name = "checkBoxCloseIfErrors";
            this.checkBoxCloseIfErrors.TabIndex = 6;
            this.checkBoxCloseIfErrors.Text = "Close even if errors";
            // 
            // buttonUnpack
            // 
            this.buttonUnpack.Location = new System.Drawing.Point(535, 370);
            this.buttonUnpack.Name = "buttonUnpack";
            this.buttonUnpack.Size = new System.Drawing.Size(75, 23);
            this.buttonUnpack.TabIndex = 7;
            this.buttonUnpack.Text = "Unpack";
            this.buttonUnpack.Click += new System.EventHandler(this.buttonUnpack_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(616, 370);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(75, 23);
            this.buttonExit.TabIndex = 8;
            this.buttonExit.Text = "Exit";
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // UnpackerDialog
            // 
            this.AcceptButton = this.buttonUnpack;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(703, 405);
            this.Controls.Add(this.labelSrcFolder);
            this.Controls.Add(this.comboBoxSrcFolder);
            this.Controls.Add(this.buttonBrowseSrc);
            this.Controls.Add(this.labelDstFolder);
            this.Controls.Add(this.comboBoxDstFolder);
            this.Controls.Add(this.buttonBrowseDst);
            this.Controls.Add(this.labelFirmware);
            this.Controls.Add(this.comboBoxFirmware);
            this.Controls.Add(this.optionsList);
            this.Controls.Add(this.groupBoxOutput);
            this.Controls.Add(this.buttonUnpack);
            this.Controls.Add(this.buttonExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "UnpackerDialog";
            this.Text = "UnpackerV3";
            this.Shown += new System.EventHandler(this.UnpackerDialog_Shown);
            this.groupBoxOutput.ResumeLayout(false);
            this.groupBoxOutput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelSrcFolder;
        internal System.Windows.Forms.ComboBox comboBoxSrcFolder;
        private System.Windows.Forms.Button buttonBrowseSrc;
        private System.Windows.Forms.Label labelDstFolder;
        internal System.Windows.Forms.ComboBox comboBoxDstFolder;
        private System.Windows.Forms.Button buttonBrowseDst;
        private System.Windows.Forms.Label labelFirmware;
        internal System.Windows.Forms.ComboBox comboBoxFirmware;
        internal UnpackerV3.UnpackOptionsList optionsList;
        private System.Windows.Forms.GroupBox groupBoxOutput;
        private System.Windows.Forms.RadioButton radioButtonComma;
        private System.Windows.Forms.RadioButton radioButtonSpace;
        private System.Windows.Forms.CheckBox checkBoxHumanReadable;
        private System.Windows.Forms.CheckBox checkBoxAddPrefix;
        private System.Windows.Forms.TextBox textBoxPrefix;
        private System.Windows.Forms.CheckBox checkBoxCloseWhenDone;
        private System.Windows.Forms.CheckBox checkBoxCloseIfErrors;
        internal System.Windows.Forms.Button buttonUnpack;
        private System.Windows.Forms.Button buttonExit;
    }
}
