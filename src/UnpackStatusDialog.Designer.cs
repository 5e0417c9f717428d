namespace UnpackerV3
{
    partial class UnpackStatusDialog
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
            this.components = new System.ComponentModel.Container();
            this.UnpackProgress = new System.Windows.Forms.ProgressBar();
            this.txtUnpackFrom = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StopButton = new System.Windows.Forms.Button();
            this.txtPercentDone = new System.Windows.Forms.Label();
            this.txtUnpackTo = new System.Windows.Forms.Label();
            this.linkLabelViewLog = new System.Windows.Forms.LinkLabel();
            this.linkLabelViewErrorLog = new System.Windows.Forms.LinkLabel();
            this.labelResults = new System.Windows.Forms.Label();
            this.linkLabelViewFiles = new System.Windows.Forms.LinkLabel();
            this.statusToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.linkLabelViewSources = new System.Windows.Forms.LinkLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // UnpackProgress
            // 
            this.UnpackProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UnpackProgress.Location = new System.Drawing.Point(12, 63);
            this.UnpackProgress.Name = "UnpackProgress";
            this.UnpackProgress.Size = new System.Drawing.Size(360, 15);
            this.UnpackProgress.Step = 1;
            this.UnpackProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.UnpackProgress.TabIndex = 0;
            this.UnpackProgress.Value = 50;
            // 
            // txtUnpackFrom
            // 
            this.txtUnpackFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUnpackFrom.AutoEllipsis = true;
            this.txtUnpackFrom.Location = new System.Drawing.Point(9, 9);
            this.txtUnpackFrom.Name = "txtUnpackFrom";
            this.txtUnpackFrom.Size = new System.Drawing.Size(363, 15);
            this.txtUnpackFrom.TabIndex = 1;
            this.txtUnpackFrom.Text = "Unpacking Files from ...";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 182);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(384, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(73, 17);
            this.toolStripStatusLabel.Text = "Unpacking...";
            this.toolStripStatusLabel.ToolTipText = "Indicates current unpack operation";
            // 
            // StopButton
            // 
            this.StopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.StopButton.Location = new System.Drawing.Point(297, 148);
            this.StopButton.Name = "StopButton";
            this.StopButton.Size = new System.Drawing.Size(75, 23);
            this.StopButton.TabIndex = 3;
            this.StopButton.Text = "Stop";
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // txtPercentDone
            // 
            this.txtPercentDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPercentDone.AutoSize = true;
            this.txtPercentDone.Location = new System.Drawing.Point(345, 47);
            this.txtPercentDone.Name = "txtPercentDone";
            this.txtPercentDone.Size = new System.Drawing.Size(27, 13);
            this.txtPercentDone.TabIndex = 4;
            this.txtPercentDone.Text = "50%";
            this.txtPercentDone.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtUnpackTo
            // 
            this.txtUnpackTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUnpackTo.AutoEllipsis = true;
            this.txtUnpackTo.Location = new System.Drawing.Point(9, 24);
            this.txtUnpackTo.Name = "txtUnpackTo";
            this.txtUnpackTo.Size = new System.Drawing.Size(363, 17);
            this.txtUnpackTo.TabIndex = 1;
            this.txtUnpackTo.Text = "Saving Files to ...";
            // 
            // linkLabelViewLog
            // 
            this.linkLabelViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelViewLog.AutoSize = true;
            this.linkLabelViewLog.Location = new System.Drawing.Point(145, 158);
            this.linkLabelViewLog.Name = "linkLabelViewLog";
            this.linkLabelViewLog.Size = new System.Drawing.Size(88, 13);
            this.linkLabelViewLog.TabIndex = 5;
            this.linkLabelViewLog.TabStop = true;
            this.linkLabelViewLog.Tag = "";
            this.linkLabelViewLog.Text = "View Activity Log";
            this.statusToolTip.SetToolTip(this.linkLabelViewLog, "Views the Unpack activity log.");
            this.linkLabelViewLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewLog_LinkClicked);
            // 
            // linkLabelViewErrorLog
            // 
            this.linkLabelViewErrorLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelViewErrorLog.AutoSize = true;
            this.linkLabelViewErrorLog.Location = new System.Drawing.Point(145, 142);
            this.linkLabelViewErrorLog.Name = "linkLabelViewErrorLog";
            this.linkLabelViewErrorLog.Size = new System.Drawing.Size(76, 13);
            this.linkLabelViewErrorLog.TabIndex = 5;
            this.linkLabelViewErrorLog.TabStop = true;
            this.linkLabelViewErrorLog.Tag = "";
            this.linkLabelViewErrorLog.Text = "View Error Log";
            this.statusToolTip.SetToolTip(this.linkLabelViewErrorLog, "Views the error log which contains detailed information about any errors encountered during Unpacking.");
            this.linkLabelViewErrorLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewErrorLog_LinkClicked);
            // 
            // labelResults
            // 
            this.labelResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelResults.Location = new System.Drawing.Point(12, 86);
            this.labelResults.Name = "labelResults";
            this.labelResults.Size = new System.Drawing.Size(360, 43);
            this.labelResults.TabIndex = 6;
            this.labelResults.Text = "(Unpack Status)";
            // 
            // linkLabelViewFiles
            // 
            this.linkLabelViewFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelViewFiles.AutoSize = true;
            this.linkLabelViewFiles.Location = new System.Drawing.Point(12, 158);
            this.linkLabelViewFiles.Name = "linkLabelViewFiles";
            this.linkLabelViewFiles.Size = new System.Drawing.Size(107, 13);
            this.linkLabelViewFiles.TabIndex = 7;
            this.linkLabelViewFiles.TabStop = true;
            this.linkLabelViewFiles.Tag = "";
            this.linkLabelViewFiles.Text = "View Unpacked Files";
            this.statusToolTip.SetToolTip(this.linkLabelViewFiles, "Opens the destination folder to allow you to view the unpacked files.");
            this.linkLabelViewFiles.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewFiles_LinkClicked);
            // 
            // statusToolTip
            // 
            this.statusToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // linkLabelViewSources
            // 
            this.linkLabelViewSources.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelViewSources.AutoSize = true;
            this.linkLabelViewSources.Location = new System.Drawing.Point(12, 142);
            this.linkLabelViewSources.Name = "linkLabelViewSources";
            this.linkLabelViewSources.Size = new System.Drawing.Size(91, 13);
            this.linkLabelViewSources.TabIndex = 7;
            this.linkLabelViewSources.TabStop = true;
            this.linkLabelViewSources.Tag = "";
            this.linkLabelViewSources.Text = "View Source Files";
            this.statusToolTip.SetToolTip(this.linkLabelViewSources, "Opens the source folder to allow you to view the raw files.");
            this.linkLabelViewSources.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewSources_LinkClicked);
            // 
            // UnpackStatusDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 204);
            this.ControlBox = false;
            this.Controls.Add(this.linkLabelViewSources);
            this.Controls.Add(this.linkLabelViewFiles);
            this.Controls.Add(this.labelResults);
            this.Controls.Add(this.linkLabelViewErrorLog);
            this.Controls.Add(this.linkLabelViewLog);
            this.Controls.Add(this.UnpackProgress);
            this.Controls.Add(this.txtPercentDone);
            this.Controls.Add(this.StopButton);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.txtUnpackTo);
            this.Controls.Add(this.txtUnpackFrom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 240);
            this.Name = "UnpackStatusDialog";
            this.Text = "Unpacking...";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar UnpackProgress;
        private System.Windows.Forms.Label txtUnpackFrom;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        public System.Windows.Forms.Button StopButton;
        private System.Windows.Forms.Label txtPercentDone;
        private System.Windows.Forms.Label txtUnpackTo;
        private System.Windows.Forms.LinkLabel linkLabelViewLog;
        private System.Windows.Forms.LinkLabel linkLabelViewErrorLog;
        private System.Windows.Forms.Label labelResults;
        private System.Windows.Forms.LinkLabel linkLabelViewFiles;
        private System.Windows.Forms.ToolTip statusToolTip;
        private System.Windows.Forms.LinkLabel linkLabelViewSources;
    }
}
