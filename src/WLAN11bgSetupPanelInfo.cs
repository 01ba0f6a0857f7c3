/*
 * Builds the 802.11b/g setup soft panel, which holds one branch key that opens
 * WLAN11bgModFormatPanelInfo. The key reads the "ModFormatBG" enum parameter, which the opened
 * panel's one-of-N group also binds, so both refer to one value. InitializePanel must run before
 * BindData, which dereferences the key field.
 */
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.FrameworkCore;
using Agilent.SA.Types;
using Agilent.SA.Controls.SoftKeyControl;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MeasCore;
using Agilent.SA.MeasPresentation;
using Agilent.SA.PanelFramework;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    internal class WLAN11bgSetupPanelInfo : SoftPanelInfo
    {
        private IOneOfNBranchSoftKeyInfo m_ModFormatButton;      
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dic">Measurements data dictionary</param>
        public WLAN11bgSetupPanelInfo(IDataDictionary dic) :
            base(dic)
        {
            //Helper function to create and initialize the softkeyinfo class   
            InitializePanel();

            //Bind the parameters to the button
            BindData();
        }

        private void InitializePanel()
        {
            m_ModFormatButton = SoftKeyInfoFactory.CreateInstance(m_ModFormatButton);
            m_ModFormatButton.ButtonStyle = OneOfNBranchStyle.Normal;
            m_ModFormatButton.HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgModFormatSetupButton;
            m_ModFormatButton.LabelText1 = "Mod Format";
            m_ModFormatButton.Name = "Mod Format";
            // The readback starts as a single space and is not set anywhere else in this class.
            m_ModFormatButton.Readback1 = " ";
            // Pressing the key activates a WLAN11bgModFormatPanelInfo, given only by its type and
            // with no constructor arguments.
            m_ModFormatButton.BranchContext = new SoftPanelActivationInfo(typeof(WLAN11bgModFormatPanelInfo));

            Add(m_ModFormatButton);

            Name = "WLAN11bgSetupPanelInfo";
            Title = "802.11b/g Setup";
            HelpContext = (int)HelpStrings.Definitions_802_11BG.WLAN11bgSetupPanelInfo;
        }

        private void BindData()
        {
            // This must be the same parameter name that WLAN11bgModFormatPanelInfo binds.
            m_ModFormatButton.SelectedEnumParameter = _dataDictionary.SafeGet<IEnumParameter>("ModFormatBG");         
        }
       
    }

}
