using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;



namespace UnpackerV3
{
    /// <summary>
    /// Each optional instrument has one check box. The CTD and ACM groups each hold several sensor
    /// boxes, and the handlers keep at most one box per group checked.
    /// </summary>
    public class UnpackOptionsList : System.Windows.Forms.UserControl
    {


        /// <summary>
        /// Tracks which of the two RBR boxes was checked last. It is set only in the RBR and RBRXR
        /// handlers, and only on a check, never on an uncheck. If both boxes are later cleared, or
        /// another sensor is chosen, it keeps its last value. It starts false.
        /// </summary>
        public bool CTD_Is_RBR_XR = false;

        #region UnpackOptionsList_Constructor


        public UnpackOptionsList()
        {
            // Creates the boxes and wires their CheckedChanged handlers. SetOptionsList must be
            // called afterwards to apply a configuration.
            InitializeComponent();
        }


        //###################################################################################
        //# PUBLIC METHOD: SetOptionsList(URAO urao)
        //# PURPOSE: This is called to pass in a URAO and use it to configure the available
        //#     check boxes
        //###################################################################################
        public void SetOptionsList(URAO urao)
        {

            //Engineering is always On
            setENGoptions(urao);

            // Each group sets both its Enabled and Checked state from urao, so calling this again
            // fully re-applies the configuration. One exception: CTD_Is_RBR_XR is changed only
            // when the RBRXR or RBR box actually turns on.
            setCTDoptions(urao);
            setACMoptions(urao);
            // APL is the only optional instrument that is never preselected; its box always starts
            // unchecked.
            setAPLoptions(urao);
            // For SUNA and the groups after it, the box is enabled when the deployment file was
            // never read or the instrument is present, and it is checked only when present.
            setSUNAoptions(urao);
            setBIOSUITEoptions(urao);
            setMOTIONPACKoptions(urao);
            setFLUOROPROBEoptions(urao);
            setPROMETHANEoptions(urao);
            setPROCO2options(urao);
            setCSTARoptions(urao);
            setSEAOWLoptions(urao);
        }


        #endregion


        //#########################################################
        //#  #########  ##### #   # #####  ####   ####
        //#     #       #    ## ##   #   #      #
        //#     #        ###  # #   #    ###    ###
        //#     #           # #   #     ###      ###
        //# #   #       #   # #   #   #      #      #
        //#  ###        ### #   # #####  ####   ####
        //#######################################################


        #region Engineering_Methods

        //###################################################################################
        //# METHOD: setENGoptions(URAO urao)
        //# PURPOSE: The eng flag will always be set
        //###################################################################################
        private void setENGoptions(URAO urao)
        {


            //changed to always turn on ENG
            checkBoxENG.Checked = true;


        }


        //###################################################################################
        //# METHOD: checkBoxENG_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: No actions needed right now with ENG flag
        //###################################################################################
        private void checkBoxENG_CheckedChanged(object sender, EventArgs e)
        {

            //Nothing changes when this changes because it should always be on

        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackENG
        //# PURPOSE: This is called to get check box value of the engineering files
        //###################################################################################
        public bool UnpackENG
        {

            get
            {

                // Always true after SetOptionsList, since the box is forced on there and its
                // handler does nothing.
                return checkBoxENG.Checked;

            }
        }


        #endregion


        //  #####  #######  ####
        // #        #     #   ##
        // #        #    #     #
        // #        #    #     #
        // #        #    #     #
        //  #####    #     ####
        //###################


        #region CTD_Methods


        //###################################################################################
        //# METHOD: setCTDoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the CTD check boxe
        //###################################################################################
        private void setCTDoptions(URAO urao)
        {


            // selected is true for any nonzero urao.CTD, negative values included.
            bool selected;

            // Enabled is set before Checked below. Writing Checked on a disabled box still works
            // and still fires its handler, so the defaults apply even to locked boxes.
            if (urao.CTD == URAO.CTD_NONE) selected = false;
            else selected = true;


            //Enable the CTD list
            checkBoxCTD.Enabled = true;


            //Make the CTD check boxes operational
            checkBoxCTD_FSIEM.Enabled = !selected;
            // When a CTD is configured, only the SeaBird boxes that match the configuration stay
            // enabled, and every other sensor box is locked. With no CTD configured (urao.CTD ==
            // CTD_NONE), every sensor box is enabled so the operator can pick one.
            checkBoxCTD_SBE41CP.Enabled = (selected) ? (urao.HasSeaBird_41CP) : true;
            checkBoxCTD_SBE41CPplus.Enabled = (selected) ? (urao.HasSeaBird_41CPplus) : true;
            // 41CPIDO follows HasSeaBird_41CP, not a flag of its own. It is available exactly when
            // 41CP is.
            checkBoxCTD_SBE41CPIDO.Enabled = (selected) ? (urao.HasSeaBird_41CP) : true;
            checkBoxCTD_SBE52MP.Enabled = !selected;
            checkBoxCTD_RBR.Enabled = !selected;
            checkBoxCTD_RBRXR.Enabled = !selected;


            //Check the CTD list if a CTD is configured
            checkBoxCTD.Checked = selected;


            //Add defaults to the check boxes inside the CTD list
            checkBoxCTD_FSIEM.Checked = urao.HasFSI_EMCTD;
            // Each assignment here that changes a box to true fires that box's handler, which
            // clears the other CTD boxes. So when urao reports more than one sensor, the last one
            // set true in this list wins. For example, HasFSI_EMCTD and HasSeaBird_52MP both true
            // leaves only 52MP checked. Reordering these lines changes which sensor survives.
            checkBoxCTD_SBE41CP.Checked = urao.HasSeaBird_41CP;
            checkBoxCTD_SBE41CPplus.Checked = urao.HasSeaBird_41CPplus;
            // 41CPIDO is never preselected. The operator must choose it by hand, and only when its
            // box is enabled.
            checkBoxCTD_SBE41CPIDO.Checked = false;
            checkBoxCTD_SBE52MP.Checked = urao.HasSeaBird_52MP;
            // The two RBR boxes split one logger flag on IsRBR_XR_620, so at most one of them is
            // preselected here.
            checkBoxCTD_RBR.Checked = ((urao.HasRBRLogger) && (!urao.IsRBR_XR_620));
            checkBoxCTD_RBRXR.Checked = ((urao.HasRBRLogger) && (urao.IsRBR_XR_620));


        }


        //###################################################################################
        //# METHOD: checkBoxCTD_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happend when this changes
        //###################################################################################
        private void checkBoxCTD_CheckedChanged(object sender, EventArgs e)
        {

        }


        //###################################################################################
        //# METHOD: checkBoxCTD_FSIEM_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle CTD FSI EM check or unhceck
        //###################################################################################
        private void checkBoxCTD_FSIEM_CheckedChanged(object sender, EventArgs e)
        {

            //If FSI EM is checked, then unselect all the rest
            if (checkBoxCTD_FSIEM.Checked == true)
            {
                // Checking a box only clears its siblings; unchecking it leaves the others as they
                // are, so the group can end up with nothing checked. Each sibling that is cleared
                // fires its own handler, but those handlers return at once because the box is now
                // false.
                checkBoxCTD_SBE41CP.Checked = false;
                checkBoxCTD_SBE41CPplus.Checked = false;
                checkBoxCTD_SBE41CPIDO.Checked = false;
                checkBoxCTD_SBE52MP.Checked = false;
                checkBoxCTD_RBR.Checked = false;
                checkBoxCTD_RBRXR.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxCTD_SBE41CP_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle CTD SBE 41CP or 41CPplus check or uncheck
        //###################################################################################
        private void checkBoxCTD_SBE41CP_CheckedChanged(object sender, EventArgs e)
        {

            //If SBE 41CP or 41CPplus is checked then unselect all the rest
            if (checkBoxCTD_SBE41CP.Checked == true || checkBoxCTD_SBE41CPplus.Checked == true)
            {
                // This handler is wired only to the 41CP box, but it also tests the plus box so
                // that 41CP with plus (CTD_SEABIRD_41CPplus) keeps both boxes. Plus is never
                // cleared here.
                checkBoxCTD_FSIEM.Checked = false;
                checkBoxCTD_SBE41CPIDO.Checked = false;
                checkBoxCTD_SBE52MP.Checked = false;
                checkBoxCTD_RBR.Checked = false;
                checkBoxCTD_RBRXR.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxCTD_SBE41CPIDO_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle CTD SBE 41CPIDO check or uncheck
        //###################################################################################
        private void checkBoxCTD_SBE41CPIDO_CheckedChanged(object sender, EventArgs e)
        {

            //If SBE 41CPIDO is checked then unselect all the rest
            if (checkBoxCTD_SBE41CPIDO.Checked == true)
            {
                // 41CPIDO clears both 41CP and plus, so CTD_SEABIRD_41CPplus cannot exist alongside it.
                checkBoxCTD_FSIEM.Checked = false;
                checkBoxCTD_SBE41CP.Checked = false;
                checkBoxCTD_SBE41CPplus.Checked = false;
                checkBoxCTD_SBE52MP.Checked = false;
                checkBoxCTD_RBR.Checked = false;
                checkBoxCTD_RBRXR.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxCTD_SBE52MP_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle CTD SBE 52MP check or uncheck
        //###################################################################################
        private void checkBoxCTD_SBE52MP_CheckedChanged(object sender, EventArgs e)
        {

            //If SBE 52MP is checked then unselect all the rest
            if (checkBoxCTD_SBE52MP.Checked == true)
            {
                // Same rule as the other CTD handlers: at most one sensor remains checked after a
                // check.
                checkBoxCTD_FSIEM.Checked = false;
                checkBoxCTD_SBE41CP.Checked = false;
                checkBoxCTD_SBE41CPplus.Checked = false;
                checkBoxCTD_SBE41CPIDO.Checked = false;
                checkBoxCTD_RBR.Checked = false;
                checkBoxCTD_RBRXR.Checked = false;
            }
        }


        //###################################################################################
        //# METHOD: checkBoxCTD_RBR_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle RBR selection
        //###################################################################################
        private void checkBoxCTD_RBR_CheckedChanged(object sender, EventArgs e)
        {

            //If RBR is checked then unselect all the rest
            if (checkBoxCTD_RBR.Checked == true)
            {
                // RBR and RBRXR clear each other, so CTD_RBRLOGGER always comes from exactly one of them.
                checkBoxCTD_FSIEM.Checked = false;
                checkBoxCTD_SBE41CP.Checked = false;
                checkBoxCTD_SBE41CPplus.Checked = false;
                checkBoxCTD_SBE41CPIDO.Checked = false;
                checkBoxCTD_SBE52MP.Checked = false;
                checkBoxCTD_RBRXR.Checked = false;
                // Paired with the RBR XR handler. Both RBR boxes give CTD_RBRLOGGER, so this field
                // is the only thing that separates them.
                CTD_Is_RBR_XR = false;
            }
        }


        //###################################################################################
        //# METHOD: checkBoxCTD_RBRXR_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle RBR XR selection
        //###################################################################################
        private void checkBoxCTD_RBRXR_CheckedChanged(object sender, EventArgs e)
        {

            //If RBR XR is checked then unselect all the rest
            if (checkBoxCTD_RBRXR.Checked == true)
            {
                // Clears the plain RBR box before the flag below is set.
                checkBoxCTD_FSIEM.Checked = false;
                checkBoxCTD_SBE41CP.Checked = false;
                checkBoxCTD_SBE41CPplus.Checked = false;
                checkBoxCTD_SBE41CPIDO.Checked = false;
                checkBoxCTD_SBE52MP.Checked = false;
                checkBoxCTD_RBR.Checked = false;
                // Setting Checked in code fires this handler too, but only when the value actually
                // changes. So SetOptionsList sets this flag only if checkBoxCTD_RBRXR goes from
                // unchecked to checked.
                CTD_Is_RBR_XR = true;
            }


        }


        //###################################################################################
        //# PUBLIC PROPERTY: CTD
        //# PURPOSE: This is called to get value of CTD in options list to put in URAO
        //###################################################################################
        public int CTD
        {

            get
            {

                // The checks run in a fixed order and the first match wins. If several sensor
                // boxes were somehow checked together, FSIEM takes priority, then 41CP, and so on.
                // The CheckedChanged handlers normally leave at most one box checked, so the order
                // only matters when that rule has been bypassed.
                if (checkBoxCTD_FSIEM.Checked == true) return URAO.CTD_FSI_EM;
                // The plus box only changes the result together with 41CP. 41CP alone gives
                // CTD_SEABIRD_41CP, and 41CP with plus gives CTD_SEABIRD_41CPplus. Plus checked
                // without 41CP matches neither line and falls through to the later checks.
                if ((checkBoxCTD_SBE41CP.Checked == true) && (checkBoxCTD_SBE41CPplus.Checked == false)) return URAO.CTD_SEABIRD_41CP;
                if ((checkBoxCTD_SBE41CP.Checked == true) && (checkBoxCTD_SBE41CPplus.Checked == true)) return URAO.CTD_SEABIRD_41CPplus;
                if (checkBoxCTD_SBE41CPIDO.Checked == true) return URAO.CTD_SEABIRD_41CPIDO;
                if (checkBoxCTD_SBE52MP.Checked == true) return URAO.CTD_SEABIRD_52MP;
                if (checkBoxCTD_RBR.Checked == true) return URAO.CTD_RBRLOGGER;
                // Both RBR boxes report CTD_RBRLOGGER. Callers that need to tell them apart read
                // CTD_Is_RBR_XR instead.
                if (checkBoxCTD_RBRXR.Checked == true) return URAO.CTD_RBRLOGGER;

                // No CTD sensor is checked.
                return URAO.CTD_NONE;

            }

        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackCTD
        //# PURPOSE: This is called to get check box value on CTD table to put in URAO
        //###################################################################################
        public bool UnpackCTD
        {

            get
            {

                // This is the group box only. It is independent of which sensor is chosen, so it
                // can be true while CTD returns CTD_NONE.
                return checkBoxCTD.Checked;

            }

        }


        #endregion



        //#######
        //#   #
        //#   #
        //#######
        //#   #
        //#   #
        //#   #
        //#########


        #region ACM_Methods


        //###################################################################################
        //# METHOD: setACMoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the ACM check boxe
        //###################################################################################
        private void setACMoptions(URAO urao)
        {


            //Get current mode
            bool selected;


            // Any nonzero urao.ACM locks every ACM sensor box. Only the preselected defaults below
            // then apply.
            if (urao.ACM == URAO.ACM_NONE) selected = false;
            else selected = true;



            //Enable the ACM list
            checkBoxACM.Enabled = true;



            //Make the ACM check boxes operational
            checkBoxACM_FSI2D.Enabled = !selected;
            // FSI3D is usable only when no ACM is configured and either value reaches 500. For
            // example, Initialized 420 with SelectedFirmware 510 enables it, while 420 with 480
            // leaves it disabled.
            checkBoxACM_FSI3D.Enabled = ((!selected) && ((urao.Initialized >= 500) || (!(urao.SelectedFirmware < 500))));
            checkBoxACM_NobskaMAVS.Enabled = !selected;
            checkBoxACM_RDIDVS.Enabled = !selected;
            checkBoxACM_AquaDopp.Enabled = !selected;
            // AquaDopp2 uses the same firmware gate as FSI3D.
            checkBoxACM_AquaDopp2.Enabled = ((!selected) && ((urao.Initialized >= 500) || (!(urao.SelectedFirmware < 500))));



            //Check the ACM list if an ACM is configured
            checkBoxACM.Checked = selected;


            //Add defaults to check boxes insode of ACM check boxes
            checkBoxACM_FSI2D.Checked = urao.HasFSI_2DACM;
            // As in the CTD group, each true assignment clears the other ACM boxes through their
            // handlers. When several Has flags are true, the last one in this list (AquaDopp2)
            // wins.
            checkBoxACM_FSI3D.Checked = urao.HasFSI_3DACM;
            checkBoxACM_NobskaMAVS.Checked = urao.HasNobskaMAVS3;
            checkBoxACM_RDIDVS.Checked = urao.HasRDI_DVS;
            checkBoxACM_AquaDopp.Checked = urao.HasAquaDopp;
            checkBoxACM_AquaDopp2.Checked = urao.HasAquaDopp2;
        }


        //###################################################################################
        //# METHOD: checkBoxACM_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: do nothing when changed
        //###################################################################################
        private void checkBoxACM_CheckedChanged(object sender, EventArgs e)
        {

            //Nothing happens when this is called

        }


        //###################################################################################
        //# METHOD: checkBoxACM_FSI2D_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: called when check changes for FSI 2D ACM
        //###################################################################################
        private void checkBoxACM_FSI2D_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_FSI2D.Checked == true)
            {
                // A check clears the other ACM boxes; an uncheck leaves nothing checked, which
                // reports ACM_NONE.
                checkBoxACM_FSI3D.Checked = false;
                checkBoxACM_NobskaMAVS.Checked = false;
                checkBoxACM_RDIDVS.Checked = false;
                checkBoxACM_AquaDopp.Checked = false;
                checkBoxACM_AquaDopp2.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxACM_FSI3D_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: called when check changes for FSI 3D ACM
        //###################################################################################
        private void checkBoxACM_FSI3D_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_FSI3D.Checked == true)
            {
                checkBoxACM_FSI2D.Checked = false;
                checkBoxACM_NobskaMAVS.Checked = false;
                checkBoxACM_RDIDVS.Checked = false;
                checkBoxACM_AquaDopp.Checked = false;
                checkBoxACM_AquaDopp2.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxACM_NobskaMAVS_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle Nobska MAVS 3 (RBR Version ACM) check action
        //###################################################################################
        private void checkBoxACM_NobskaMAVS_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_NobskaMAVS.Checked == true)
            {
                checkBoxACM_FSI2D.Checked = false;
                checkBoxACM_FSI3D.Checked = false;
                checkBoxACM_RDIDVS.Checked = false;
                checkBoxACM_AquaDopp.Checked = false;
                checkBoxACM_AquaDopp2.Checked = false;
            }


        }


        //###################################################################################
        //# METHOD: checkBoxACM_RDIDVS_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle RDI DVS check action
        //###################################################################################
        private void checkBoxACM_RDIDVS_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_RDIDVS.Checked == true)
            {
                checkBoxACM_FSI2D.Checked = false;
                checkBoxACM_FSI3D.Checked = false;
                checkBoxACM_NobskaMAVS.Checked = false;
                checkBoxACM_AquaDopp.Checked = false;
                checkBoxACM_AquaDopp2.Checked = false;
            }

        }


        //###################################################################################
        //# METHOD: checkBoxACM_AquaDopp_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle AquaDopp check action
        //###################################################################################
        private void checkBoxACM_AquaDopp_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_AquaDopp.Checked == true)
            {
                checkBoxACM_FSI2D.Checked = false;
                checkBoxACM_FSI3D.Checked = false;
                checkBoxACM_NobskaMAVS.Checked = false;
                checkBoxACM_RDIDVS.Checked = false;
                checkBoxACM_AquaDopp2.Checked = false;
            }
        }

        //###################################################################################
        //# METHOD: checkBoxACM_AquaDopp2_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Handle AquaDopp2 check action
        //###################################################################################
        private void checkBoxACM_AquaDopp2_CheckedChanged(object sender, EventArgs e)
        {

            //If the new check is checked, then uncheck pretty much everything
            if (checkBoxACM_AquaDopp2.Checked == true)
            {
                checkBoxACM_FSI2D.Checked = false;
                checkBoxACM_FSI3D.Checked = false;
                checkBoxACM_NobskaMAVS.Checked = false;
                checkBoxACM_RDIDVS.Checked = false;
                checkBoxACM_AquaDopp.Checked = false;
            }
        }

        //###################################################################################
        //# PUBLIC PROPERTY: ACM
        //# PURPOSE: This is called to get value of ACM in options list to put in URAO
        //###################################################################################
        public int ACM
        {

            get
            {

                // The checks follow the on-screen order, not the order of the code values.
                if (checkBoxACM_FSI2D.Checked == true) return URAO.ACM_FSI2D;
                if (checkBoxACM_FSI3D.Checked == true) return URAO.ACM_FSI3D;
                if (checkBoxACM_NobskaMAVS.Checked == true) return URAO.ACM_NOBSKA_MAVS;
                if (checkBoxACM_RDIDVS.Checked == true) return URAO.ACM_RDI_DVS;
                if (checkBoxACM_AquaDopp.Checked == true) return URAO.ACM_AQUADOPP;
                if (checkBoxACM_AquaDopp2.Checked == true) return URAO.ACM_AQUADOPP2;

                // No ACM sensor is checked.
                return URAO.ACM_NONE;

            }

        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackACM
        //# PURPOSE: This is called to get check box value on ACM table to put in URAO
        //###################################################################################
        public bool UnpackACM
        {

            get
            {

                // As with UnpackCTD, this can be true while ACM returns ACM_NONE.
                return checkBoxACM.Checked;

            }
        }


        #endregion




        //##########################################################################
        //#
        //#    ###  #####  #     ##    ###  #   # #####  ##      #     #
        //#   #   # #      #    #  #   #   # #   # #      # #    #     #
        //#   ##### #    # #     #      ### ##### ####   #  #    #     #
        //#   #   # #   #  #     #         # #   # #      #   #   #     #
        //#   #   #  ###   #   ####   #   # #   # #      # # #    #   #
        //#   #   #       ####  ####   ###  #   # ##### #     #    ###
        //#       #
        //##########################################################################

        #region APL_Controller_Methods

        //###################################################################################
        //# METHOD: setAPLoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the APL check box
        //###################################################################################
        private void setAPLoptions(URAO urao)
        {


            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasAplController == true)) checkBoxOTHER_APL.Enabled = true;
            else checkBoxOTHER_APL.Enabled = false;


            //Turn off APL controller until we know working FW exists
            checkBoxOTHER_APL.Checked = false;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackAPL
        //# PURPOSE: This is called to get the value of APL controller as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackAPL
        {

            // This reports only the box state. The box starts unchecked on every SetOptionsList
            // call, so it is true only after the operator checks it.
            get
            {

                return checkBoxOTHER_APL.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_APL_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_APL_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion





        //############################################################################################
        //#  #####  #   # #   #   #      #      
        //# #      #   # ##  #   #      #      
        //#  ###   #   # # # #   #       #   #
        //#     #  #   # #  ##   #       # #  
        //# #   #  #   # #   #   #        # #  
        //#  ###    ###  #   #   ####     # #  
        //#############################################################################################

        #region SUNA_METHODS

        //###################################################################################
        //# METHOD: setSUNAoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the SUNA check box
        //###################################################################################
        private void setSUNAoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasSatlanticSUNA)) checkBoxOTHER_SUNA.Enabled = true;
            else checkBoxOTHER_SUNA.Enabled = false;


            //Check SUNA if the instrument is present
            checkBoxOTHER_SUNA.Checked = urao.HasSatlanticSUNA;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackSUNA
        //# PURPOSE: This is called to get the value of SUNA as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackSUNA
        {

            // True only when the box is checked. If it is disabled, its state stays whatever
            // SetOptionsList set from HasSatlanticSUNA.
            get
            {

                return checkBoxOTHER_SUNA.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_SUNA_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_SUNA_CheckedChanged(object sender, EventArgs e)
        {



        }

        #endregion




        //#####################################################################################
        //#  #####  #   #  ####  #   # ###  #####        ####    ##    ####  #   # #####
        //# #   #   # #   #       # #   #   #             #  #    #    #      # #     #
        //# #####    #     ###     #    #   ####          ####    #     ###    #      #
        //# #   #    #        #    #    #   #             #      #         #   #      #
        //# #   #    #    ####     #    #   #             #       #    ####     #     #
        //# #####    #                                    #        ##               #
        //#######################################################################################
        #region BioSuite_METHODS

        //###################################################################################
        //# METHOD: setBIOSUITEoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the BIOSUITE check box
        //###################################################################################
        private void setBIOSUITEoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasBioSuite)) checkBoxOTHER_BIOSUITE.Enabled = true;
            else checkBoxOTHER_BIOSUITE.Enabled = false;


            //Check BIOSUITE if the instrument is present
            checkBoxOTHER_BIOSUITE.Checked = urao.HasBioSuite;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackBIOSUITE
        //# PURPOSE: This is called to get the value of BIOSUITE as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackBIOSUITE
        {

            get
            {

                return checkBoxOTHER_BIOSUITE.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_BIOSUITE_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_BIOSUITE_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion



        //#####################################################################################
        //# #   # #####  #####  #   #  ####  #   # ###  #####        ####    ##    ####  #   # #####
        //# ## ##   #    #       # #   #   # #   #   #   #             #  #    #    #      # #     #
        //# # # #   #    #####    #    #   # #   #   #   ####          ####    #     ###    #      #
        //# #   #   #    #        #    #    # #    #   #   #             #      #         #   #      #
        //# #   #   #    #        #    #   ##   ###     #   #             #       #    ####     #     #
        //# #   #   #    #####    #     #### #   #   #   #####                   ##               #
        //#######################################################################################
        #region MOTIONPACK_METHODS

        //###################################################################################
        //# METHOD: setMOTIONPACKoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the MOTIONPACK check box
        //###################################################################################
        private void setMOTIONPACKoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasMotionPack)) checkBoxOTHER_MOTIONPACK.Enabled = true;
            else checkBoxOTHER_MOTIONPACK.Enabled = false;


            //Check MOTIONPACK if the instrument is present
            checkBoxOTHER_MOTIONPACK.Checked = urao.HasMotionPack;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackMOTIONPACK
        //# PURPOSE: This is called to get the value of MOTIONPACK as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackMOTIONPACK
        {

            get
            {

                return checkBoxOTHER_MOTIONPACK.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_MOTIONPACK_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_MOTIONPACK_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion




        //#####################################################################################
        //#  #####  #####     ##     ####  #####  ##### 
        //# #         #      #  #   #         #      #   
        //#  ###      #     #    #   ###      #      #   
        //#     #     #     #    #      #     #      #   
        //# #   #     #      #  #  #   #      #   #  #   
        //#  ###      #       ##    ###       #    ##  
        //#######################################################################################
        #region CSTAR_METHODS

        //###################################################################################
        //# METHOD: setCSTARoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the CSTAR check box
        //###################################################################################
        private void setCSTARoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasWetlabsCstar)) checkBoxOTHER_CSTAR.Enabled = true;
            else checkBoxOTHER_CSTAR.Enabled = false;


            //Check CSTAR if the instrument is present
            checkBoxOTHER_CSTAR.Checked = urao.HasWetlabsCstar;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackWETLABSCSTAR
        //# PURPOSE: This is called to get the value of WETLABS CSTAR as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackWETLABSCSTAR
        {

            get
            {

                // Reports the state set from HasWetlabsCstar or changed by the operator.
                return checkBoxOTHER_CSTAR.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_CSTAR_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_CSTAR_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion



        //###########################################################################################
        //#  #####  #      #   #   #####  ####      ####   ####   ####  ####   #### #####
        //# #       #      #   #   #      #   #     #   # #   # #    # #   # #     #
        //#  ###    #      #   #   ###    ####      ###   ####  #    # ####  #     ###
        //#     #   #   #  #  #  #      #   #        #     #  #  #    # #     #  ## #
        //# #   #    # #   # #   #   #  #   #        #     #  #  #      #     #   # #   #
        //#  ###      #     #    ####  #   #        #     #   #  ####  #      ####  ####
        //###########################################################################################

        #region FLUOROPROBE_METHODS

        //###################################################################################
        //# METHOD: setFLUOROPROBEoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the FLUOROPROBE check box
        //###################################################################################
        private void setFLUOROPROBEoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasFluoroProbe)) checkBoxOTHER_FLUOROPROBE.Enabled = true;
            else checkBoxOTHER_FLUOROPROBE.Enabled = false;


            //Check FLUOROPROBE if the instrument is present
            checkBoxOTHER_FLUOROPROBE.Checked = urao.HasFluoroProbe;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackFLUOROPROBE
        //# PURPOSE: This is called to get the value of FLUOROPROBE as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackFLUOROPROBE
        {

            get
            {

                return checkBoxOTHER_FLUOROPROBE.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_FLUOROPROBE_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_FLUOROPROBE_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion




        //###################################################################################################################
        //# ######  ######   ####     ##   #####  #    #  ######
        //# #     # #     # #    #   #  #  #    # ##   # #
        //# #     # #     # #       #    # #    # # #  # #####
        //# ######  ######  #  ### ###### #####  #  # # #
        //# #       #   #   #    # #    # #   #  #   ## #
        //# #       #    #   ####  #    # #    # #    # ######
        //###################################################################################################################

        #region PROMETHANE_METHODS

        //###################################################################################
        //# METHOD: setPROMETHANEoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the PROMETHANE check box
        //###################################################################################
        private void setPROMETHANEoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasProMethane)) checkBoxOTHER_PROMETHANE.Enabled = true;
            else checkBoxOTHER_PROMETHANE.Enabled = false;


            //Check PROMETHANE if the instrument is present
            checkBoxOTHER_PROMETHANE.Checked = urao.HasProMethane;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackPROMETHANE
        //# PURPOSE: This is called to get the value of PROMETHANE as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackPROMETHANE
        {

            get
            {

                return checkBoxOTHER_PROMETHANE.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_PROMETHANE_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_PROMETHANE_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion





        //################################################################################################################
        //# ######  ######   ####     ##   #####  #####   ####
        //# #     # #     # #    #   #  #  #    # #    # #    #
        //# #     # #     # #       #    # #    # #    # #    #
        //# ######  ######  #  ### ###### #####  #    # #    #
        //# #       #   #   #    # #    # #   #  #    # #    #
        //# #       #    #   ####  #    # #    # #####   ####
        //##################################################################################################################

        #region PROCO2_METHODS

        //###################################################################################
        //# METHOD: setPROCO2options(URAO urao)
        //# PURPOSE: called to initilaize values in the PROCO2 check box
        //###################################################################################
        private void setPROCO2options(URAO urao)
        {

            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasProCO2)) checkBoxOTHER_PROCO2.Enabled = true;
            else checkBoxOTHER_PROCO2.Enabled = false;


            //Check PROCO2 if the instrument is present
            checkBoxOTHER_PROCO2.Checked = urao.HasProCO2;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackPROCO2
        //# PURPOSE: This is called to get the value of PROCO2 as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackPROCO2
        {

            get
            {

                return checkBoxOTHER_PROCO2.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_PROCO2_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_PROCO2_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion






        //##########################################################################################
        //#  ####  ######   ####     ####  #    # #       ###### 
        //# #      #       #    #   #      #    # #       #      
        //#  ####  #####   #         ####  #    # #       #####  
        //#      # #       #  ###       # #    # #       #      
        //# #    # #       #    #  #    # #    # #       #      
        //#  ####  ######   ####    ####   ####  ####### ###### 
        //##########################################################################################


        #region SEAOWL_METHODS

        //###################################################################################
        //# METHOD: setSEAOWLoptions(URAO urao)
        //# PURPOSE: called to initilaize values in the SEAOWL check box
        //###################################################################################
        private void setSEAOWLoptions(URAO urao)
        {
            //If the controller has never been read in, then enable the check box
            if ((urao.DeployDatWasRead == false) || (urao.HasSeaOwl)) checkBoxOTHER_SEAOWL.Enabled = true;
            else checkBoxOTHER_SEAOWL.Enabled = false;


            //Check SEAOWL if the instrument is present
            checkBoxOTHER_SEAOWL.Checked = urao.HasSeaOwl;
        }


        //###################################################################################
        //# PUBLIC PROPERTY: UnpackWETLABSSEAOWL
        //# PURPOSE: This is called to get the value of WETLABS SEAOWL as you want to proceed
        //# with unpacking
        //###################################################################################
        public bool UnpackWETLABSSEAOWL
        {

            get
            {

                // Reports the state set from HasSeaOwl or changed by the operator.
                return checkBoxOTHER_SEAOWL.Checked;

            }
        }


        //###################################################################################
        //# METHOD: checkBoxOTHER_SEAOWL_CheckedChanged(object sender, EventArgs e)
        //# PURPOSE: Nothing happens when this changes
        //###################################################################################
        private void checkBoxOTHER_SEAOWL_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion





        #region Designer_Generated_Code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created non-control components, if any. The check boxes
            // themselves are child controls and are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Must run even when disposing is false, so the base class can release its window
            // handle.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxENG = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_FSIEM = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_SBE41CP = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_SBE41CPIDO = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_SBE52MP = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_RBR = new System.Windows.Forms.CheckBox();
            this.checkBoxACM = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_FSI2D = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_NobskaMAVS = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_RDIDVS = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_APL = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_SUNA = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_BIOSUITE = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_AquaDopp = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_MOTIONPACK = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_RBRXR = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_FSI3D = new System.Windows.Forms.CheckBox();
            this.checkBoxACM_AquaDopp2 = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_FLUOROPROBE = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_PROMETHANE = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_PROCO2 = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_CSTAR = new System.Windows.Forms.CheckBox();
            this.checkBoxOTHER_SEAOWL = new System.Windows.Forms.CheckBox();
            this.checkBoxCTD_SBE41CPplus = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxENG
            // 
            this.checkBoxENG.AutoSize = true;
            this.checkBoxENG.Location = new System.Drawing.Point(7, 3);
            this.checkBoxENG.Name = "checkBoxENG";
            this.checkBoxENG.Size = new System.Drawing.Size(106, 17);
            this.checkBoxENG.TabIndex = 0;
            this.checkBoxENG.Text = "Engineering Files";
            this.checkBoxENG.UseVisualStyleBackColor = true;
            this.checkBoxENG.CheckedChanged += new System.EventHandler(this.checkBoxENG_CheckedChanged);
            // 
            // checkBoxCTD
            // 
            this.checkBoxCTD.AutoSize = true;
            this.checkBoxCTD.Location = new System.Drawing.Point(7, 22);
            this.checkBoxCTD.Name = "checkBoxCTD";
            this.checkBoxCTD.Size = new System.Drawing.Size(132, 17);
            this.checkBoxCTD.TabIndex = 1;
            this.checkBoxCTD.Text = "CTD Files (Select one)";
            this.checkBoxCTD.UseVisualStyleBackColor = true;
            this.checkBoxCTD.CheckedChanged += new System.EventHandler(this.checkBoxCTD_CheckedChanged);
            // 
            // checkBoxCTD_FSIEM
            // 
            this.checkBoxCTD_FSIEM.AutoSize = true;
            this.checkBoxCTD_FSIEM.Location = new System.Drawing.Point(28, 40);
            this.checkBoxCTD_FSIEM.Name = "checkBoxCTD_FSIEM";
            this.checkBoxCTD_FSIEM.Size = new System.Drawing.Size(61, 17);
            this.checkBoxCTD_FSIEM.TabIndex = 2;
            this.checkBoxCTD_FSIEM.Text = "FSI EM";
            this.checkBoxCTD_FSIEM.UseVisualStyleBackColor = true;
            this.checkBoxCTD_FSIEM.CheckedChanged += new System.EventHandler(this.checkBoxCTD_FSIEM_CheckedChanged);
            // 
            // checkBoxCTD_SBE41CP
            // 
            this.checkBoxCTD_SBE41CP.AutoSize = true;
            this.checkBoxCTD_SBE41CP.Location = new System.Drawing.Point(28, 55);
            this.checkBoxCTD_SBE41CP.Name = "checkBoxCTD_SBE41CP";
            this.checkBoxCTD_SBE41CP.Size = new System.Drawing.Size(76, 17);
            this.checkBoxCTD_SBE41CP.TabIndex = 3;
            this.checkBoxCTD_SBE41CP.Text = "SBE 41CP";
            this.checkBoxCTD_SBE41CP.UseVisualStyleBackColor = true;
            this.checkBoxCTD_SBE41CP.CheckedChanged += new System.EventHandler(this.checkBoxCTD_SBE41CP_CheckedChanged);
            // 
            // checkBoxCTD_SBE41CPIDO
            // 
            this.checkBoxCTD_SBE41CPIDO.AutoSize = true;
            this.checkBoxCTD_SBE41CPIDO.Location = new System.Drawing.Point(28, 70);
            this.checkBoxCTD_SBE41CPIDO.Name = "checkBoxCTD_SBE41CPIDO";
            this.checkBoxCTD_SBE41CPIDO.Size = new System.Drawing.Size(95, 17);
            this.checkBoxCTD_SBE41CPIDO.TabIndex = 4;
            this.checkBoxCTD_SBE41CPIDO.Text = "SBE 41CPIDO";
            this.checkBoxCTD_SBE41CPIDO.UseVisualStyleBackColor = true;
            this.checkBoxCTD_SBE41CPIDO.CheckedChanged += new System.EventHandler(this.checkBoxCTD_SBE41CPIDO_CheckedChanged);
            // 
            // checkBoxCTD_SBE52MP
            // 
            this.checkBoxCTD_SBE52MP.AutoSize = true;
            this.checkBoxCTD_SBE52MP.Location = new System.Drawing.Point(28, 85);
            this.checkBoxCTD_SBE52MP.Name = "checkBoxCTD_SBE52MP";
            this.checkBoxCTD_SBE52MP.Size = new System.Drawing.Size(78, 17);
            this.checkBoxCTD_SBE52MP.TabIndex = 5;
            this.checkBoxCTD_SBE52MP.Text = "SBE 52MP";
            this.checkBoxCTD_SBE52MP.UseVisualStyleBackColor = true;
            this.checkBoxCTD_SBE52MP.CheckedChanged += new System.EventHandler(this.checkBoxCTD_SBE52MP_CheckedChanged);
            // 
            // checkBoxCTD_RBR
            // 
            this.checkBoxCTD_RBR.AutoSize = true;
            this.checkBoxCTD_RBR.Location = new System.Drawing.Point(28, 100);
            this.checkBoxCTD_RBR.Name = "checkBoxCTD_RBR";
            this.checkBoxCTD_RBR.Size = new System.Drawing.Size(131, 17);
            this.checkBoxCTD_RBR.TabIndex = 6;
            this.checkBoxCTD_RBR.Text = "RBR XRX-620 Logger";
            this.checkBoxCTD_RBR.UseVisualStyleBackColor = true;
            this.checkBoxCTD_RBR.CheckedChanged += new System.EventHandler(this.checkBoxCTD_RBR_CheckedChanged);
            // 
            // checkBoxACM
            // 
            this.checkBoxACM.AutoSize = true;
            this.checkBoxACM.Location = new System.Drawing.Point(159, 22);
            this.checkBoxACM.Name = "checkBoxACM";
            this.checkBoxACM.Size = new System.Drawing.Size(133, 17);
            this.checkBoxACM.TabIndex = 7;
            this.checkBoxACM.Text = "ACM Files (Select one)";
            this.checkBoxACM.UseVisualStyleBackColor = true;
            this.checkBoxACM.CheckedChanged += new System.EventHandler(this.checkBoxACM_CheckedChanged);
            // 
            // checkBoxACM_FSI2D
            // 
            this.checkBoxACM_FSI2D.AutoSize = true;
            this.checkBoxACM_FSI2D.Location = new System.Drawing.Point(180, 40);
            this.checkBoxACM_FSI2D.Name = "checkBoxACM_FSI2D";
            this.checkBoxACM_FSI2D.Size = new System.Drawing.Size(68, 17);
            this.checkBoxACM_FSI2D.TabIndex = 8;
            this.checkBoxACM_FSI2D.Text = "FSI ACM";
            this.checkBoxACM_FSI2D.UseVisualStyleBackColor = true;
            this.checkBoxACM_FSI2D.CheckedChanged += new System.EventHandler(this.checkBoxACM_FSI2D_CheckedChanged);
            // 
            // checkBoxACM_NobskaMAVS
            // 
            this.checkBoxACM_NobskaMAVS.AutoSize = true;
            this.checkBoxACM_NobskaMAVS.Location = new System.Drawing.Point(180, 70);
            this.checkBoxACM_NobskaMAVS.Name = "checkBoxACM_NobskaMAVS";
            this.checkBoxACM_NobskaMAVS.Size = new System.Drawing.Size(96, 17);
            this.checkBoxACM_NobskaMAVS.TabIndex = 9;
            this.checkBoxACM_NobskaMAVS.Text = "Nobska MAVS";
            this.checkBoxACM_NobskaMAVS.UseVisualStyleBackColor = true;
            this.checkBoxACM_NobskaMAVS.CheckedChanged += new System.EventHandler(this.checkBoxACM_NobskaMAVS_CheckedChanged);
            // 
            // checkBoxACM_RDIDVS
            // 
            this.checkBoxACM_RDIDVS.AutoSize = true;
            this.checkBoxACM_RDIDVS.Location = new System.Drawing.Point(180, 85);
            this.checkBoxACM_RDIDVS.Name = "checkBoxACM_RDIDVS";
            this.checkBoxACM_RDIDVS.Size = new System.Drawing.Size(70, 17);
            this.checkBoxACM_RDIDVS.TabIndex = 10;
            this.checkBoxACM_RDIDVS.Text = "RDI DVS";
            this.checkBoxACM_RDIDVS.UseVisualStyleBackColor = true;
            this.checkBoxACM_RDIDVS.CheckedChanged += new System.EventHandler(this.checkBoxACM_RDIDVS_CheckedChanged);
            // 
            // checkBoxOTHER_APL
            // 
            this.checkBoxOTHER_APL.AutoSize = true;
            this.checkBoxOTHER_APL.Location = new System.Drawing.Point(7, 136);
            this.checkBoxOTHER_APL.Name = "checkBoxOTHER_APL";
            this.checkBoxOTHER_APL.Size = new System.Drawing.Size(134, 17);
            this.checkBoxOTHER_APL.TabIndex = 12;
            this.checkBoxOTHER_APL.Text = "Inductive Charger Files";
            this.checkBoxOTHER_APL.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_APL.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_APL_CheckedChanged);
            // 
            // checkBoxOTHER_SUNA
            // 
            this.checkBoxOTHER_SUNA.AutoSize = true;
            this.checkBoxOTHER_SUNA.Location = new System.Drawing.Point(7, 154);
            this.checkBoxOTHER_SUNA.Name = "checkBoxOTHER_SUNA";
            this.checkBoxOTHER_SUNA.Size = new System.Drawing.Size(124, 17);
            this.checkBoxOTHER_SUNA.TabIndex = 13;
            this.checkBoxOTHER_SUNA.Text = "Satlantic SUNA Files";
            this.checkBoxOTHER_SUNA.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_SUNA.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_SUNA_CheckedChanged);
            // 
            // checkBoxOTHER_BIOSUITE
            // 
            this.checkBoxOTHER_BIOSUITE.AutoSize = true;
            this.checkBoxOTHER_BIOSUITE.Location = new System.Drawing.Point(7, 172);
            this.checkBoxOTHER_BIOSUITE.Name = "checkBoxOTHER_BIOSUITE";
            this.checkBoxOTHER_BIOSUITE.Size = new System.Drawing.Size(65, 17);
            this.checkBoxOTHER_BIOSUITE.TabIndex = 14;
            this.checkBoxOTHER_BIOSUITE.Text = "BioSuite";
            this.checkBoxOTHER_BIOSUITE.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_BIOSUITE.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_BIOSUITE_CheckedChanged);
            // 
            // checkBoxACM_AquaDopp
            // 
            this.checkBoxACM_AquaDopp.AutoSize = true;
            this.checkBoxACM_AquaDopp.Location = new System.Drawing.Point(180, 100);
            this.checkBoxACM_AquaDopp.Name = "checkBoxACM_AquaDopp";
            this.checkBoxACM_AquaDopp.Size = new System.Drawing.Size(77, 17);
            this.checkBoxACM_AquaDopp.TabIndex = 11;
            this.checkBoxACM_AquaDopp.Text = "AquaDopp";
            this.checkBoxACM_AquaDopp.UseVisualStyleBackColor = true;
            this.checkBoxACM_AquaDopp.CheckedChanged += new System.EventHandler(this.checkBoxACM_AquaDopp_CheckedChanged);
            // 
            // checkBoxOTHER_MOTIONPACK
            // 
            this.checkBoxOTHER_MOTIONPACK.AutoSize = true;
            this.checkBoxOTHER_MOTIONPACK.Location = new System.Drawing.Point(7, 190);
            this.checkBoxOTHER_MOTIONPACK.Name = "checkBoxOTHER_MOTIONPACK";
            this.checkBoxOTHER_MOTIONPACK.Size = new System.Drawing.Size(86, 17);
            this.checkBoxOTHER_MOTIONPACK.TabIndex = 15;
            this.checkBoxOTHER_MOTIONPACK.Text = "Motion Pack";
            this.checkBoxOTHER_MOTIONPACK.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_MOTIONPACK.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_MOTIONPACK_CheckedChanged);
            // 
            // checkBoxCTD_RBRXR
            // 
            this.checkBoxCTD_RBRXR.AutoSize = true;
            this.checkBoxCTD_RBRXR.Location = new System.Drawing.Point(28, 115);
            this.checkBoxCTD_RBRXR.Name = "checkBoxCTD_RBRXR";
            this.checkBoxCTD_RBRXR.Size = new System.Drawing.Size(124, 17);
            this.checkBoxCTD_RBRXR.TabIndex = 6;
            this.checkBoxCTD_RBRXR.Text = "RBR XR-620 Logger";
            this.checkBoxCTD_RBRXR.UseVisualStyleBackColor = true;
            this.checkBoxCTD_RBRXR.CheckedChanged += new System.EventHandler(this.checkBoxCTD_RBRXR_CheckedChanged);
            // 
            // checkBoxACM_FSI3D
            // 
            this.checkBoxACM_FSI3D.AutoSize = true;
            this.checkBoxACM_FSI3D.Location = new System.Drawing.Point(180, 55);
            this.checkBoxACM_FSI3D.Name = "checkBoxACM_FSI3D";
            this.checkBoxACM_FSI3D.Size = new System.Drawing.Size(91, 17);
            this.checkBoxACM_FSI3D.TabIndex = 8;
            this.checkBoxACM_FSI3D.Text = "FSI ACM Plus";
            this.checkBoxACM_FSI3D.UseVisualStyleBackColor = true;
            this.checkBoxACM_FSI3D.CheckedChanged += new System.EventHandler(this.checkBoxACM_FSI3D_CheckedChanged);
            // 
            // checkBoxACM_AquaDopp2
            // 
            this.checkBoxACM_AquaDopp2.AutoSize = true;
            this.checkBoxACM_AquaDopp2.Location = new System.Drawing.Point(180, 115);
            this.checkBoxACM_AquaDopp2.Name = "checkBoxACM_AquaDopp2";
            this.checkBoxACM_AquaDopp2.Size = new System.Drawing.Size(83, 17);
            this.checkBoxACM_AquaDopp2.TabIndex = 11;
            this.checkBoxACM_AquaDopp2.Text = "AquaDopp2";
            this.checkBoxACM_AquaDopp2.UseVisualStyleBackColor = true;
            this.checkBoxACM_AquaDopp2.CheckedChanged += new System.EventHandler(this.checkBoxACM_AquaDopp2_CheckedChanged);
            // 
            // checkBoxOTHER_FLUOROPROBE
            // 
            this.checkBoxOTHER_FLUOROPROBE.AutoSize = true;
            this.checkBoxOTHER_FLUOROPROBE.Location = new System.Drawing.Point(159, 136);
            this.checkBoxOTHER_FLUOROPROBE.Name = "checkBoxOTHER_FLUOROPROBE";
            this.checkBoxOTHER_FLUOROPROBE.Size = new System.Drawing.Size(104, 17);
            this.checkBoxOTHER_FLUOROPROBE.TabIndex = 16;
            this.checkBoxOTHER_FLUOROPROBE.Text = "bbe FluoroProbe";
            this.checkBoxOTHER_FLUOROPROBE.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_FLUOROPROBE.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_FLUOROPROBE_CheckedChanged);
            // 
            // checkBoxOTHER_PROMETHANE
            // 
            this.checkBoxOTHER_PROMETHANE.AutoSize = true;
            this.checkBoxOTHER_PROMETHANE.Location = new System.Drawing.Point(159, 154);
            this.checkBoxOTHER_PROMETHANE.Name = "checkBoxOTHER_PROMETHANE";
            this.checkBoxOTHER_PROMETHANE.Size = new System.Drawing.Size(133, 17);
            this.checkBoxOTHER_PROMETHANE.TabIndex = 16;
            this.checkBoxOTHER_PROMETHANE.Text = "Pro-Oceanus Methane";
            this.checkBoxOTHER_PROMETHANE.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_PROMETHANE.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_PROMETHANE_CheckedChanged);
            // 
            // checkBoxOTHER_PROCO2
            // 
            this.checkBoxOTHER_PROCO2.AutoSize = true;
            this.checkBoxOTHER_PROCO2.Location = new System.Drawing.Point(159, 172);
            this.checkBoxOTHER_PROCO2.Name = "checkBoxOTHER_PROCO2";
            this.checkBoxOTHER_PROCO2.Size = new System.Drawing.Size(112, 17);
            this.checkBoxOTHER_PROCO2.TabIndex = 16;
            this.checkBoxOTHER_PROCO2.Text = "Pro-Oceanus CO2";
            this.checkBoxOTHER_PROCO2.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_PROCO2.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_PROCO2_CheckedChanged);
            // 
            // checkBoxOTHER_CSTAR
            // 
            this.checkBoxOTHER_CSTAR.AutoSize = true;
            this.checkBoxOTHER_CSTAR.Location = new System.Drawing.Point(159, 190);
            this.checkBoxOTHER_CSTAR.Name = "checkBoxOTHER_CSTAR";
            this.checkBoxOTHER_CSTAR.Size = new System.Drawing.Size(97, 17);
            this.checkBoxOTHER_CSTAR.TabIndex = 17;
            this.checkBoxOTHER_CSTAR.Text = "Wetlabs C-Star";
            this.checkBoxOTHER_CSTAR.UseVisualStyleBackColor = true;
            // 
            // checkBoxOTHER_SEAOWL
            // 
            this.checkBoxOTHER_SEAOWL.AutoSize = true;
            this.checkBoxOTHER_SEAOWL.Location = new System.Drawing.Point(7, 208);
            this.checkBoxOTHER_SEAOWL.Name = "checkBoxOTHER_SEAOWL";
            this.checkBoxOTHER_SEAOWL.Size = new System.Drawing.Size(105, 17);
            this.checkBoxOTHER_SEAOWL.TabIndex = 18;
            this.checkBoxOTHER_SEAOWL.Text = "Wetlabs SeaOwl";
            this.checkBoxOTHER_SEAOWL.UseVisualStyleBackColor = true;
            this.checkBoxOTHER_SEAOWL.CheckedChanged += new System.EventHandler(this.checkBoxOTHER_SEAOWL_CheckedChanged);
            // 
            // checkBoxCTD_SBE41CPplus
            // 
            this.checkBoxCTD_SBE41CPplus.AutoSize = true;
            this.checkBoxCTD_SBE41CPplus.Location = new System.Drawing.Point(101, 54);
            this.checkBoxCTD_SBE41CPplus.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxCTD_SBE41CPplus.Name = "checkBoxCTD_SBE41CPplus";
            this.checkBoxCTD_SBE41CPplus.Size = new System.Drawing.Size(45, 17);
            this.checkBoxCTD_SBE41CPplus.TabIndex = 19;
            this.checkBoxCTD_SBE41CPplus.Text = "plus";
            this.checkBoxCTD_SBE41CPplus.UseVisualStyleBackColor = true;
            this.checkBoxCTD_SBE41CPplus.Visible = false;
            // 
            // UnpackOptionsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.checkBoxCTD_SBE41CPplus);
            this.Controls.Add(this.checkBoxOTHER_SEAOWL);
            this.Controls.Add(this.checkBoxOTHER_PROCO2);
            this.Controls.Add(this.checkBoxOTHER_PROMETHANE);
            this.Controls.Add(this.checkBoxOTHER_FLUOROPROBE);
            this.Controls.Add(this.checkBoxOTHER_MOTIONPACK);
            this.Controls.Add(this.checkBoxOTHER_CSTAR);
            this.Controls.Add(this.checkBoxOTHER_BIOSUITE);
            this.Controls.Add(this.checkBoxCTD_RBRXR);
            this.Controls.Add(this.checkBoxCTD_RBR);
            this.Controls.Add(this.checkBoxCTD_SBE52MP);
            this.Controls.Add(this.checkBoxCTD_SBE41CPIDO);
            this.Controls.Add(this.checkBoxCTD_SBE41CP);
            this.Controls.Add(this.checkBoxOTHER_SUNA);
            this.Controls.Add(this.checkBoxOTHER_APL);
            this.Controls.Add(this.checkBoxACM_AquaDopp2);
            this.Controls.Add(this.checkBoxACM_AquaDopp);
            this.Controls.Add(this.checkBoxACM_RDIDVS);
            this.Controls.Add(this.checkBoxACM_NobskaMAVS);
            this.Controls.Add(this.checkBoxACM_FSI3D);
            this.Controls.Add(this.checkBoxACM_FSI2D);
            this.Controls.Add(this.checkBoxCTD_FSIEM);
            this.Controls.Add(this.checkBoxACM);
            this.Controls.Add(this.checkBoxCTD);
            this.Controls.Add(this.checkBoxENG);
            this.Name = "UnpackOptionsList";
            this.Size = new System.Drawing.Size(304, 244);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxENG;
        private System.Windows.Forms.CheckBox checkBoxCTD;
        private System.Windows.Forms.CheckBox checkBoxCTD_FSIEM;
        private System.Windows.Forms.CheckBox checkBoxCTD_SBE41CP;
        private System.Windows.Forms.CheckBox checkBoxCTD_SBE41CPIDO;
        private System.Windows.Forms.CheckBox checkBoxCTD_SBE52MP;
        private System.Windows.Forms.CheckBox checkBoxCTD_RBR;
        private System.Windows.Forms.CheckBox checkBoxACM;
        private System.Windows.Forms.CheckBox checkBoxACM_FSI2D;
        private System.Windows.Forms.CheckBox checkBoxACM_NobskaMAVS;
        private System.Windows.Forms.CheckBox checkBoxACM_RDIDVS;
        private System.Windows.Forms.CheckBox checkBoxOTHER_APL;
        private System.Windows.Forms.CheckBox checkBoxOTHER_SUNA;
        private System.Windows.Forms.CheckBox checkBoxOTHER_BIOSUITE;
        private System.Windows.Forms.CheckBox checkBoxACM_AquaDopp;
        private System.Windows.Forms.CheckBox checkBoxOTHER_MOTIONPACK;
        private System.Windows.Forms.CheckBox checkBoxCTD_RBRXR;
        private System.Windows.Forms.CheckBox checkBoxACM_FSI3D;
        private System.Windows.Forms.CheckBox checkBoxACM_AquaDopp2;
        private System.Windows.Forms.CheckBox checkBoxOTHER_FLUOROPROBE;
        private System.Windows.Forms.CheckBox checkBoxOTHER_PROMETHANE;
        private System.Windows.Forms.CheckBox checkBoxOTHER_PROCO2;
        private System.Windows.Forms.CheckBox checkBoxOTHER_CSTAR;
        private System.Windows.Forms.CheckBox checkBoxOTHER_SEAOWL;
        private System.Windows.Forms.CheckBox checkBoxCTD_SBE41CPplus;

        #endregion
    }
}
