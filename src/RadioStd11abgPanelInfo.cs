/*
 * Builds the "802.11a/b/g/j/p" radio-standard panel: five branch keys, each tied to a
 * WLANRadioStandard value, that together form a one-of-N choice bound to the "WLANRadioStd"
 * parameter in the data dictionary. Four keys open WLANOFDMSetupPannelInfo as a dialog, each with
 * its own block of help ids and its own standard. The 802.11b/g key opens WLAN11bgSetupPanelInfo
 * as a screen instead. The constructor configures and adds the keys before BindData collects them,
 * so the keys exist when they are bound.
 */
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;

namespace Agilent.SA.WLAN
{
	internal class RadioStd11abgPanelInfo : SoftPanelInfo
	{
		private Agilent.SA.Application.IOneOfNSelectionBranchSoftKeyInfo m_80211agButton = null;
		private Agilent.SA.Application.IOneOfNSelectionBranchSoftKeyInfo m_80211bgButton = null;
		private Agilent.SA.Application.IOneOfNSelectionBranchSoftKeyInfo m_DSSSOFDMButton = null;
		private Agilent.SA.Application.IOneOfNSelectionBranchSoftKeyInfo m_80211jp10Button = null;	
		private Agilent.SA.Application.IOneOfNSelectionBranchSoftKeyInfo m_80211p5Button = null;
		
		/// <summary>
		/// No constructor arguments are passed to the base; every setting is fixed in code.
		/// </summary>
		public RadioStd11abgPanelInfo (IDataDictionary dic) : base(dic, null)
		{
			InitializePanel ();
			BindData ();
		}
		
		private void InitializePanel ()
		{
			m_80211agButton = SoftKeyInfoFactory.CreateInstance (m_80211agButton);
			m_80211agButton.HelpContext = 45503;
			m_80211agButton.KeyState = SoftKeyStates.Enabled;
			m_80211agButton.LabelText1 = "802.11a/g/j/p";
			m_80211agButton.SupplementalText = "(OFDM 20MHz)";
			m_80211agButton.Name = "m_80211agButton";
			m_80211agButton.ButtonData = WLANRadioStandard.MODE_80211ag;
			m_80211agButton.ButtonStyle = BranchStyle.Dialog;
			// Argument array: five consecutive help ids, where the first equals this key's
			// HelpContext, then the radio standard, then false. The other three OFDM keys repeat
			// this shape with their own ids and standard.
			m_80211agButton.BranchContext = new SoftPanelActivationInfo (typeof(WLANOFDMSetupPannelInfo), 
			                                                             new object[] { new int[] {45503, 45504, 45505, 45506, 45507},
			                                                             	WLANRadioStandard.MODE_80211ag, false });
			
			m_80211bgButton = SoftKeyInfoFactory.CreateInstance (m_80211bgButton);
			m_80211bgButton.HelpContext = 45513;
			m_80211bgButton.KeyState = SoftKeyStates.Enabled;
			m_80211bgButton.LabelText1 = "802.11b/g";
			m_80211bgButton.SupplementalText = "(DSSS/CCK/" ;
			// The supplemental label is split across two text lines.
			m_80211bgButton.SupplementalText2 = "PBCC)" ;
			m_80211bgButton.Name = "m_80211bgButton";
			m_80211bgButton.ButtonData = WLANRadioStandard.MODE_80211bg;
			m_80211bgButton.ButtonStyle = BranchStyle.Screen;
			// Unlike the OFDM keys, this key opens WLAN11bgSetupPanelInfo as a full screen and
			// passes it no arguments.
			m_80211bgButton.BranchContext = new SoftPanelActivationInfo (typeof(WLAN11bgSetupPanelInfo));
			
			m_DSSSOFDMButton  = SoftKeyInfoFactory.CreateInstance (m_DSSSOFDMButton);
			m_DSSSOFDMButton.HelpContext = 45508;
			m_DSSSOFDMButton.KeyState = SoftKeyStates.Enabled;
			m_DSSSOFDMButton.LabelText1 = "802.11g";
			m_DSSSOFDMButton.SupplementalText = "(DSSS-OFDM)";
			m_DSSSOFDMButton.Name = "m_DSSSOFDMButton";
			m_DSSSOFDMButton.ButtonData = WLANRadioStandard.MODE_DSSS_OFDM;
			m_DSSSOFDMButton.ButtonStyle = BranchStyle.Dialog;
			m_DSSSOFDMButton.BranchContext = new SoftPanelActivationInfo (typeof(WLANOFDMSetupPannelInfo), 
			                                                              new object[] { new int[] {45508, 45509, 45510, 45511, 45512},
			                                                              	WLANRadioStandard.MODE_DSSS_OFDM, false });

			m_80211jp10Button = SoftKeyInfoFactory.CreateInstance (m_80211jp10Button);
			m_80211jp10Button.HelpContext = 45577;
			m_80211jp10Button.KeyState = SoftKeyStates.Enabled;
			m_80211jp10Button.LabelText1 = "802.11j/p";
			m_80211jp10Button.SupplementalText = "(OFDM 10MHz)";
			m_80211jp10Button.Name = "m_80211jp10Button";
			m_80211jp10Button.ButtonData = WLANRadioStandard.MODE_80211jp10;
			m_80211jp10Button.ButtonStyle = BranchStyle.Dialog;
			m_80211jp10Button.BranchContext = new SoftPanelActivationInfo (typeof(WLANOFDMSetupPannelInfo), 
			                                                             new object[] { new int[] {45577, 45578, 45579, 45580, 45581},
			                                                             	WLANRadioStandard.MODE_80211jp10, false });

			m_80211p5Button = SoftKeyInfoFactory.CreateInstance (m_80211p5Button);
			m_80211p5Button.HelpContext = 45582;
			m_80211p5Button.KeyState = SoftKeyStates.Enabled;
			m_80211p5Button.LabelText1 = "802.11p";
			m_80211p5Button.SupplementalText = "(OFDM 5MHz)";
			m_80211p5Button.Name = "m_80211p5Button";
			m_80211p5Button.ButtonData = WLANRadioStandard.MODE_80211p5;
			m_80211p5Button.ButtonStyle = BranchStyle.Dialog;
			m_80211p5Button.BranchContext = new SoftPanelActivationInfo (typeof(WLANOFDMSetupPannelInfo), 
			                                                             new object[] { new int[] {45582, 45583, 45584, 45585, 45586},
			                                                             	WLANRadioStandard.MODE_80211p5, false });

			// Add order sets the key order on the panel and matches the order of the bound list in
			// BindData.
			Add (m_80211agButton);
			Add (m_80211bgButton);
			Add (m_DSSSOFDMButton);
			Add (m_80211jp10Button);
			Add (m_80211p5Button);
			
			HelpContext = 45527;
			Title = "802.11a/b/g/j/p";			
			// Name copies Title, so this assignment has to stay after Title is set.
			Name = this.Title;
		}
		
		private void BindData ()
		{
			OneOfNInfoList parameterData = new OneOfNInfoList (new IOneOfNSelectionInfo[] { m_80211agButton, m_80211bgButton, m_DSSSOFDMButton, m_80211jp10Button, m_80211p5Button});
			// The parameter is looked up by the key "WLANRadioStd" through SafeGet. The keys'
			// ButtonData values are the WLANRadioStandard modes assigned in InitializePanel.
			parameterData.BindParameter = _dataDictionary.SafeGet<Keysight.SA.Data.IEnumParameter> ("WLANRadioStd");
			OneOfNInfoListCollection.Add (parameterData);
		}
	}
}
