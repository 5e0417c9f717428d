/*
 * Drives one unpacker and its shared URAO from the window. Choosing a source folder runs
 * ReadSourceFolder, which resets and rereads the URAO, presets the firmware and refreshes the
 * instrument boxes. StartUnpack then copies the firmware, instrument and output choices into the
 * URAO and the UnpackerClass, saves both folders to their MRU lists and starts the run with the
 * Unpack button disabled. OnDoneUnpacking enables the button again and, for a command-line run,
 * sets ExitCode and closes the window.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace UnpackerV3
{
    /// <summary>
    /// The main window: source and destination folders, firmware version, instruments and output
    /// options. It keeps one UnpackerClass and one UnpackStatusDialog for all runs.
    /// </summary>
    public partial class UnpackerDialog : Form
    {
        /// <summary>
        /// Set to 1 when a command-line run has a folder error or the unpacker reports HadErrors;
        /// it stays 0 otherwise.
        /// </summary>
        public int ExitCode = 0;

        /// <summary>
        /// SOURCE and DESTINATION from the command line, or null when the window is used by hand.
        /// </summary>
        private string[] CommandLine;
        private UnpackerClass Unpacker;
        private UnpackStatusDialog StatusDialog;
        private MRU SrcMRU = new MRU("Source");
        private MRU DstMRU = new MRU("Destination");

        /// <summary>
        /// The engineering file layouts, oldest first, with the component count of each smart
        /// layout (0 for the classic ones).
        /// </summary>
        private static readonly int[] EFiles = {
            URAO.EFILE_V301, URAO.EFILE_V304, URAO.EFILE_V310, URAO.EFILE_V316,
            URAO.SMART_EFILE_V404, URAO.SMART_EFILE_V409, URAO.SMART_EFILE_V413, URAO.SMART_EFILE_V417,
            URAO.SMART_EFILE_V420, URAO.SMART_EFILE_V427, URAO.SMART_EFILE_V430, URAO.SMART_EFILE_V440 };
        /// <summary>
        /// Matches EFiles index by index, because ApplyFirmware reads both arrays with the same i,
        /// so both must keep the same length and order.
        /// </summary>
        private static readonly int[] EngComponents = {
            0, 0, 0, 0,
            URAO.ENG_COMPONENTS_V404, URAO.ENG_COMPONENTS_V409, URAO.ENG_COMPONENTS_V413, URAO.ENG_COMPONENTS_V417,
            URAO.ENG_COMPONENTS_V420, URAO.ENG_COMPONENTS_V427, URAO.ENG_COMPONENTS_V430, URAO.ENG_COMPONENTS_V440 };

        public UnpackerDialog(string[] args)
        {
            InitializeComponent();
            // Only exactly two arguments make a command-line run; with any other count CommandLine
            // stays null.
            if (args.Length == 2)
                CommandLine = args;

            Unpacker = new UnpackerClass();
            Unpacker.DoneUnpacking += new UnpackerClass.DoneUnpackingDelegate(OnDoneUnpacking);
            StatusDialog = new UnpackStatusDialog();

            SrcMRU.Load();
            DstMRU.Load();
            FillFromMRU(comboBoxSrcFolder, SrcMRU);
            FillFromMRU(comboBoxDstFolder, DstMRU);

            comboBoxFirmware.Items.AddRange(URAOList.Versions);
            // The last entry is the newest listed version, 5.00.
            comboBoxFirmware.SelectedIndex = comboBoxFirmware.Items.Count - 1;
            optionsList.SetOptionsList(Unpacker.GetURAO());
        }

        private static void FillFromMRU(ComboBox box, MRU mru)
        {
            box.Items.Clear();
            for (int i = 0; i < mru.Count; i++)
                box.Items.Add(mru.List[i]);
        }

        /// <summary>
        /// Reads DEPLOY.DAT and PROFILES.DAT of the folder into a freshly reset URAO, presets the
        /// firmware when DEPLOY.DAT was read, then the instrument boxes.
        /// </summary>
        private void ReadSourceFolder(string folder)
        {
            URAO urao = Unpacker.GetURAO();
            Unpacker.SrcFolder = folder;
            // The reset comes before the read so the folder is read into a reset URAO.
            urao.Reset();
            Unpacker.ReadURAO();
            if (urao.DeployDatWasRead)
            {
                // The newest listed layout that is not above the version in the file.
                int index = 0;
                // Versions is ascending and each match overwrites index, so the newest version not
                // above Initialized wins. For example, Initialized 405 stops at 404, index 12. A
                // value below 301 leaves index 0.
                for (int i = 0; i < URAOList.Versions.Length; i++)
                    if (URAOList.Versions[i].Version <= urao.Initialized)
                        index = i;
                // Changing SelectedIndex in code raises SelectedIndexChanged and so ApplyFirmware.
                // It does not raise SelectionChangeCommitted, so the boxes are refreshed on the
                // next line.
                comboBoxFirmware.SelectedIndex = index;
            }
            optionsList.SetOptionsList(urao);
        }

        /// <summary>
        /// Sets the firmware and, from it, the engineering file layout and its component count.
        /// </summary>
        private void ApplyFirmware()
        {
            URAO urao = Unpacker.GetURAO();
            urao.SelectedFirmware = ((URAOList.URAOVersion)comboBoxFirmware.SelectedItem).Version;
            // Each layout not above the firmware overwrites the last, so with EFiles oldest first
            // the newest such layout is kept. If none qualifies, SelectedEFile keeps its earlier
            // value.
            for (int i = 0; i < EFiles.Length; i++)
            {
                if (EFiles[i] <= urao.SelectedFirmware)
                {
                    urao.SelectedEFile = EFiles[i];
                    // Classic layouts have a count of 0 and leave InstrumentCount as it was.
                    if (EngComponents[i] != 0)
                        urao.InstrumentCount = EngComponents[i];
                }
            }
        }

        /// <summary>
        /// Returns null when both folders are usable, else what is wrong with them.
        /// </summary>
        private string CheckFolders(string src, string dst)
        {
            // Callers trim the text first, so a folder of blanks counts as empty.
            if (src == "" || dst == "")
                return "Please choose a source and a destination folder.";
            if (!Directory.Exists(src))
                return "The source folder \"" + src + "\" does not exist.";
            if (!Directory.Exists(dst))
                return "The destination folder \"" + dst + "\" does not exist.";
            return null;
        }

        private void StartUnpack(string src, string dst)
        {
            // The folder is reread only when it differs from the last one read. For the same
            // folder, a firmware chosen by hand is not replaced by the preset from DEPLOY.DAT.
            if (src != Unpacker.SrcFolder)
                ReadSourceFolder(src);

            URAO urao = Unpacker.GetURAO();
            // This must run before the UnpackENG check, because ApplyFirmware sets SelectedEFile
            // and the EFILE_NONE override has to come after it.
            ApplyFirmware();
            if (!optionsList.UnpackENG)
                urao.SelectedEFile = URAO.EFILE_NONE;
            urao.SelectedCTD = optionsList.UnpackCTD ? optionsList.CTD : URAO.CTD_NONE;
            // For any other CTD, IsRBR_XR_620 keeps whatever value it had before.
            if (urao.SelectedCTD == URAO.CTD_RBRLOGGER)
                urao.IsRBR_XR_620 = optionsList.CTD_Is_RBR_XR;
            urao.SelectedACM = optionsList.UnpackACM ? optionsList.ACM : URAO.ACM_NONE;
            urao.UnpackAPL = optionsList.UnpackAPL;
            urao.UnpackSUNA = optionsList.UnpackSUNA;
            urao.UnpackBIOSUITE = optionsList.UnpackBIOSUITE;
            urao.UnpackMOTIONPACK = optionsList.UnpackMOTIONPACK;
            urao.UnpackWETLABSCSTAR = optionsList.UnpackWETLABSCSTAR;
            urao.UnpackWETLABSSEAOWL = optionsList.UnpackWETLABSSEAOWL;
            urao.UnpackFLUOROPROBE = optionsList.UnpackFLUOROPROBE;
            urao.UnpackPROOCEANUSCO2 = optionsList.UnpackPROCO2;
            urao.UnpackPROOCEANUSMETHANE = optionsList.UnpackPROMETHANE;

            Unpacker.DstFolder = dst;
            Unpacker.OutputFileType = radioButtonSpace.Checked ? UnpackerClass.OUTPUTFILETYPE_SPACEPADDED : UnpackerClass.OUTPUTFILETYPE_COMMASEPARATED;
            Unpacker.MakeHumanReadable = checkBoxHumanReadable.Checked;
            Unpacker.AddPrefixString = checkBoxAddPrefix.Checked;
            Unpacker.PrefixString = textBoxPrefix.Text;
            Unpacker.CloseWhenDone = checkBoxCloseWhenDone.Checked;
            Unpacker.CloseIfErrors = checkBoxCloseIfErrors.Checked;

            SrcMRU.Add(src);
            SrcMRU.Save();
            DstMRU.Add(dst);
            DstMRU.Save();
            FillFromMRU(comboBoxSrcFolder, SrcMRU);
            FillFromMRU(comboBoxDstFolder, DstMRU);
            // The text is set after the refill so the boxes show the folders just used.
            comboBoxSrcFolder.Text = src;
            comboBoxDstFolder.Text = dst;

            // OnDoneUnpacking enables the button again.
            buttonUnpack.Enabled = false;
            Unpacker.Unpack(ref StatusDialog);
        }

        private void OnDoneUnpacking()
        {
            buttonUnpack.Enabled = true;
            if (CommandLine != null)
            {
                // Only a command-line run turns the unpacker's result into an exit code and closes
                // the window.
                ExitCode = Unpacker.HadErrors ? 1 : 0;
                Close();
            }
        }

        /// <summary>
        /// A command-line run unpacks as soon as the window is shown and closes when done.
        /// </summary>
        private void UnpackerDialog_Shown(object sender, EventArgs e)
        {
            if (CommandLine == null)
                return;
            // Without a window in use, the folder error goes to the console instead of a message
            // box.
            string error = CheckFolders(CommandLine[0], CommandLine[1]);
            if (error != null)
            {
                Console.WriteLine(error);
                ExitCode = 1;
                Close();
                return;
            }
            comboBoxSrcFolder.Text = CommandLine[0];
            comboBoxDstFolder.Text = CommandLine[1];
            // These become CloseWhenDone and CloseIfErrors in StartUnpack, so the status dialog
            // closes even when there are errors.
            checkBoxCloseWhenDone.Checked = true;
            checkBoxCloseIfErrors.Checked = true;
            // This read sets SrcFolder to CommandLine[0], so StartUnpack sees the same folder and
            // does not read it a second time.
            ReadSourceFolder(CommandLine[0]);
            StartUnpack(CommandLine[0], CommandLine[1]);
        }

        private void buttonUnpack_Click(object sender, EventArgs e)
        {
            string src = comboBoxSrcFolder.Text.Trim();
            string dst = comboBoxDstFolder.Text.Trim();
            string error = CheckFolders(src, dst);
            if (error != null)
            {
                MessageBox.Show(this, error, "UnpackerV3", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            StartUnpack(src, dst);
        }

        private void comboBoxSrcFolder_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (comboBoxSrcFolder.SelectedItem != null)
                ReadSourceFolder(comboBoxSrcFolder.SelectedItem.ToString());
        }

        private void comboBoxSrcFolder_Leave(object sender, EventArgs e)
        {
            string src = comboBoxSrcFolder.Text.Trim();
            // Leaving the box rereads only a new, non-empty folder, so tabbing away does not reset
            // the URAO or the firmware choice.
            if (src != "" && src != Unpacker.SrcFolder)
                ReadSourceFolder(src);
        }

        private void buttonBrowseSrc_Click(object sender, EventArgs e)
        {
            string folder = BrowseFolder(comboBoxSrcFolder.Text);
            if (folder != null)
            {
                comboBoxSrcFolder.Text = folder;
                ReadSourceFolder(folder);
            }
        }

        private void buttonBrowseDst_Click(object sender, EventArgs e)
        {
            string folder = BrowseFolder(comboBoxDstFolder.Text);
            if (folder != null)
                comboBoxDstFolder.Text = folder;
        }

        private string BrowseFolder(string start)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = start;
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.SelectedPath : null;
            }
        }

        private void comboBoxFirmware_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs on changes made in code as well as by hand. Only the handler below also
            // refreshes the instrument boxes.
            ApplyFirmware();
        }

        /// <summary>
        /// A firmware chosen by hand changes which instrument boxes apply.
        /// </summary>
        private void comboBoxFirmware_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A choice made by hand raises both events, so ApplyFirmware runs here as well as in
            // SelectedIndexChanged.
            ApplyFirmware();
            optionsList.SetOptionsList(Unpacker.GetURAO());
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
