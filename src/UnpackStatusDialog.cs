/*
 * Status window for one unpack run. A background thread reports progress, the current operation,
 * the missing-file count and the final outcome through public members, and each of these uses
 * Invoke so that the private Set and Get methods touch the controls on the UI thread. Reset
 * restores the Stop caption and hides the result area before a run. SetDoneState, SetAbortState or
 * SetErrorState then switches the window to its finished layout, where links open the source
 * folder, the destination folder or the logs kept in the destination folder. Most of the Invoke
 * wrappers swallow every exception, so a call made after the window is gone does nothing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace UnpackerV3
{
    public partial class UnpackStatusDialog : Form
    {
        /// <summary>
        /// Kept so the link handlers can open this folder later; it is only set through srcFolder,
        /// and dstFolder works the same way.
        /// </summary>
        private string m_srcFolder;
        private string m_dstFolder;

        /// <summary>
        /// This is written by Reset and by SetMissingFiles, which runs on the UI thread through
        /// Invoke, and it is read in SetState on that same thread.
        /// </summary>
        private int MissingFileCount;

        /// <summary>
        /// Values passed to SetState; its switch handles only these three and ignores any other
        /// value.
        /// </summary>
        private const int STATE_COMPLETE = 0;
        private const int STATE_ABORTED = 1;
        private const int STATE_ERROR = 2;

        // Used with Invoke() to update value from background thread
        private delegate void SetStateCallback(int state);
        private delegate void SetCurrentOperationCallback(string text);
        private delegate void SetMissingFileCountCallback(int cnt);
        private delegate void SetPercentDoneCallback(int percent);
        private delegate int GetPercentDoneCallback();

        /// <summary>
        /// Public field, so callers assign or combine handlers directly; the button raises it if it
        /// is set.
        /// </summary>
        public delegate void StopPressedDelegate();
        public StopPressedDelegate StopPressed;

        public UnpackStatusDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes controls without Invoke, so it must run on the UI thread. Clearing the count
        /// keeps a previous run's missing files from adding the note to the next completion
        /// message.
        /// </summary>
        public void Reset()
        {
            this.StopButton.Text = "Stop";
            this.toolStripStatusLabel.Text = "Preparing to unpack data...";
            this.MissingFileCount = 0;

            this.labelResults.Visible = false;
            this.linkLabelViewErrorLog.Visible = false;
            this.linkLabelViewLog.Visible = false;
            this.linkLabelViewFiles.Visible = false;
            this.linkLabelViewSources.Visible = false;
        }


        /// <summary>
        /// Invoke blocks the calling thread until SetState has finished on the UI thread; the empty
        /// catch drops failures such as a form whose handle no longer exists.
        /// </summary>
        public void SetDoneState()
        {
            try
            {
                SetStateCallback d = new SetStateCallback(SetState);
                this.Invoke(d, new object[] { STATE_COMPLETE });
            }
            catch { }
        }

        public void SetAbortState()
        {
            try
            {
                SetStateCallback d = new SetStateCallback(SetState);
                this.Invoke(d, new object[] { STATE_ABORTED });
            }
            catch { }
        }

        public void SetErrorState()
        {
            try
            {
                SetStateCallback d = new SetStateCallback(SetState);
                this.Invoke(d, new object[] { STATE_ERROR });
            }
            catch { }
        }

        /// <summary>
        /// Every outcome turns the button into Close and shows the results label and the log, files
        /// and sources links; only the error state also shows the error-log link.
        /// </summary>
        private void SetState(int state)
        {
            switch (state)
            {
                case STATE_ABORTED:
                    try
                    {
                        this.StopButton.Text = "Close";
                        this.toolStripStatusLabel.Text = "Unpack operation interrupted";

                        this.labelResults.Text = "Unpack cancelled.";
                        this.labelResults.Visible = true;
                        this.linkLabelViewLog.Visible = true;
                        this.linkLabelViewErrorLog.Visible = false;
                        this.linkLabelViewFiles.Visible = true;
                        this.linkLabelViewSources.Visible = true;
                    }
                    catch { }
                    break;

                case STATE_ERROR:
                    try
                    {
                        this.StopButton.Text = "Close";
                        this.toolStripStatusLabel.Text = "Unpack operation incomplete.";

                        this.labelResults.Text = "There were errors during the unpacking.";
                        this.labelResults.Visible = true;
                        this.linkLabelViewLog.Visible = true;
                        this.linkLabelViewErrorLog.Visible = true;
                        this.linkLabelViewFiles.Visible = true;
                        this.linkLabelViewSources.Visible = true;
                    }
                    catch { }
                    break;

                case STATE_COMPLETE:
                    try
                    {
                        this.StopButton.Text = "Close";
                        this.toolStripStatusLabel.Text = "Unpack complete.";

                        this.labelResults.Text = "Unpack complete.";
                        // For example, SetMissingFileCount(3) before SetDoneState adds the
                        // missing-files note, while a count of 0 leaves just "Unpack complete.".
                        if (MissingFileCount != 0)
                        {
                            this.labelResults.Text += "\r\n\r\n(There were missing files - see activity log for details)";
                        }
                        this.labelResults.Visible = true;
                        this.linkLabelViewLog.Visible = true;
                        this.linkLabelViewErrorLog.Visible = false;
                        this.linkLabelViewFiles.Visible = true;
                        this.linkLabelViewSources.Visible = true;
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// Write-only and without Invoke, so it must be set on the UI thread before its folder is
        /// needed by a link.
        /// </summary>
        public string srcFolder
        {
            set 
            {
                m_srcFolder = value;
                this.txtUnpackFrom.Text = "Unpacking from " + value; 
            }
        }

        public string dstFolder
        {
            set 
            {
                m_dstFolder = value;
                this.txtUnpackTo.Text = "to " + value; 
            }
        }

        /// <summary>
        /// Unlike the other wrappers, this Invoke has no catch, so any failure reaches the caller.
        /// </summary>
        public string CurrentOperation 
        { 
            set
            {
                SetCurrentOperationCallback d = new SetCurrentOperationCallback(SetCurrentOperation);
                this.Invoke(d, new object[] { value });
            }
        }

        public int PercentDone
        {
            get
            {
                try
                {
                    GetPercentDoneCallback d = new GetPercentDoneCallback(GetPercentDone);
                    // Invoke returns the int boxed as object; if anything fails, the catch reports
                    // 0 instead.
                    return (int)this.Invoke(d);
                }
                catch { return 0;  }
            }

            set 
            {
                try
                {
                    SetPercentDoneCallback d = new SetPercentDoneCallback(SetPercentDone);
                    this.Invoke(d, new object[] { value });
                }
                catch { }
            }
        }

        public void SetMissingFileCount(int missing)
        {
            try
            {
                SetMissingFileCountCallback d = new SetMissingFileCountCallback(SetMissingFiles);
                this.Invoke(d, new object[] { missing });
            }
            catch { }
        }


        private void SetCurrentOperation(string text)
        {
            this.toolStripStatusLabel.Text = text;
        }

        private void SetPercentDone(int percent)
        {
            // The designer leaves the bar's range at 0 to 100, and a value outside it throws
            // before the text changes, so a value of 150 leaves both controls as they were, and
            // the setter's catch hides the error.
            this.UnpackProgress.Value = percent;
            // "D1" means at least one digit with no padding, so 7 shows as "7%".
            this.txtPercentDone.Text = percent.ToString("D1") + "%";
        }

        private int GetPercentDone()
        {
            return this.UnpackProgress.Value;
        }

        private void SetMissingFiles(int missing)
        {
            MissingFileCount = missing;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // Without a handler the window is only hidden, not closed or disposed.
            if (StopPressed != null) { StopPressed(); }
            else { this.Hide(); } // If "StopPressed" event has not been wired up, just hide the window.
        }

        private void linkLabelViewLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The log sits in the destination folder; if dstFolder was never set, Path.Combine
                // throws on the null and the catch ignores the click.
                string path = Path.Combine(m_dstFolder, UnpackerClass.LogFile);
                // Hands the path to the shell, which opens the file with its associated program.
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                return;
            }
        }

        private void linkLabelViewErrorLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string path = Path.Combine(m_dstFolder, UnpackerClass.ErrFile);
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                return;
            }
        }

        private void linkLabelViewFiles_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The shell opens the folder in a file browser window; a null or missing path
                // fails silently through the catch.
                System.Diagnostics.Process.Start(m_dstFolder);
            }
            catch
            {
                return;
            }
        }

        private void linkLabelViewSources_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(m_srcFolder);
            }
            catch
            {
                return;
            }
        }
    }
}
