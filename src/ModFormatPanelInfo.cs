/*
 * Builds the "Mod Format" soft-key panel: one selectable key per modulation format, all bound as a
 * single one-of-N choice to an enum parameter passed in by the caller. The constructor reads
 * positional arguments first, then creates and configures the keys, then binds them, and each step
 * relies on fields set by the one before. Arguments decide which optional keys (256QAM, 1024QAM,
 * the From SIG Syms key) are placed on the panel. All eight keys are still created, included in
 * the binding and exposed through read-only properties.
 */
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
	internal class ModFormatPanelInfo : SoftPanelInfo
	{
		/// <summary>
		/// The key fields are filled in by InitializeButton whatever the enable flags say; the
		/// flags only decide which keys are added to the panel.
		/// </summary>
		private IOneOfNSelectionSoftKeyInfo m_AUTOButton = null;
		private IOneOfNSelectionSoftKeyInfo m_BPSKButton = null;
		private IOneOfNSelectionSoftKeyInfo m_QPSKButton = null;
		private IOneOfNSelectionSoftKeyInfo m_16QAMButton = null;
		private IOneOfNSelectionSoftKeyInfo m_64QAMButton = null;
		private IOneOfNSelectionSoftKeyInfo m_256QAMButton = null;
		private IOneOfNSelectionSoftKeyInfo m_1024QAMButton = null;
		private IOneOfNSelectionSoftKeyInfo m_HTSButton = null;
		
		/// <summary>
		/// Help context shared by the panel and every key; it stays 0 when the constructor
		/// arguments are missing or too short.
		/// </summary>
		private int m_helpId;
		/// <summary>
		/// Parameter the key list is bound to in BindData; it stays null when fewer than five
		/// arguments arrive or element 3 is not an IEnumParameter.
		/// </summary>
		private IEnumParameter m_modFormat;
		private bool m_HTSButtonEnable = false;
		private bool m_256QAMButtonEnable = false;
		private bool m_1024QAMButtonEnable = false;
		
		/// <summary>
		/// ExtractArgs must run first because InitializeButton reads the help id and the flags.
		/// BindData must come last because it collects the key instances that InitializeButton
		/// creates.
		/// </summary>
		public ModFormatPanelInfo (Agilent.SA.InstInterfaces.IDataDictionary dic, object[] args) : base (dic, args)
		{
			ExtractArgs ();
			InitializeButton ();
			BindData ();
		}
		
		private void ExtractArgs ()
		{
			// Arguments are read by position: 0 help id, 1 HTS flag, 2 256QAM flag, 3 parameter, 4
			// 1024QAM flag. With a null or shorter array nothing is read and every flag stays
			// false, so only the first five keys appear. The int and bool casts throw if their
			// element is null or of another type.
			if (ConstructorArgs != null && ConstructorArgs.Length >= 5) {
				m_helpId = (int)ConstructorArgs[0];
				m_HTSButtonEnable = (bool)ConstructorArgs[1];
				m_256QAMButtonEnable = (bool)ConstructorArgs[2];
				m_modFormat = ConstructorArgs[3] as IEnumParameter;
				m_1024QAMButtonEnable = (bool)ConstructorArgs[4];
			}
		}
		
		private void InitializeButton ()
		{
			m_AUTOButton = SoftKeyInfoFactory.CreateInstance (m_AUTOButton);
			m_BPSKButton = SoftKeyInfoFactory.CreateInstance (m_BPSKButton);
			m_QPSKButton = SoftKeyInfoFactory.CreateInstance (m_QPSKButton);
			m_16QAMButton = SoftKeyInfoFactory.CreateInstance (m_16QAMButton);
			m_64QAMButton = SoftKeyInfoFactory.CreateInstance (m_64QAMButton);
			m_256QAMButton = SoftKeyInfoFactory.CreateInstance (m_256QAMButton);
			m_1024QAMButton = SoftKeyInfoFactory.CreateInstance (m_1024QAMButton);
			m_HTSButton = SoftKeyInfoFactory.CreateInstance (m_HTSButton);
			
			// Every key uses the same pattern: it returns to the previous panel and carries in
			// ButtonData the WLAN11agnModFormat value it stands for in the bound list.
			m_AUTOButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_AUTOButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.Auto;
			m_AUTOButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_AUTOButton.HelpContext = m_helpId;
			m_AUTOButton.KeyState = SoftKeyStates.Enabled;
			m_AUTOButton.LabelText1 = "Auto Detect";
			m_AUTOButton.Name = "Auto Detect";
			
			m_BPSKButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_BPSKButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.BPSK;
			m_BPSKButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_BPSKButton.HelpContext = m_helpId;
			m_BPSKButton.KeyState = SoftKeyStates.Enabled;
			m_BPSKButton.LabelText1 = "BPSK";
			m_BPSKButton.Name = "BPSK";
			
			m_QPSKButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_QPSKButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.QPSK;
			m_QPSKButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_QPSKButton.HelpContext = m_helpId;
			m_QPSKButton.KeyState = SoftKeyStates.Enabled;
			m_QPSKButton.LabelText1 = "QPSK";
			m_QPSKButton.Name = "QPSK";
			
			m_16QAMButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_16QAMButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.QAM16;
			m_16QAMButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_16QAMButton.HelpContext = m_helpId;
			m_16QAMButton.KeyState = SoftKeyStates.Enabled;
			m_16QAMButton.LabelText1 = "16QAM";
			m_16QAMButton.Name = "QAM16";
			
			m_64QAMButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_64QAMButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.QAM64;
			m_64QAMButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_64QAMButton.HelpContext = m_helpId;
			m_64QAMButton.KeyState = SoftKeyStates.Enabled;
			m_64QAMButton.LabelText1 = "64QAM";
			m_64QAMButton.Name = "QAM64";
			
			m_256QAMButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_256QAMButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.QAM256;
			m_256QAMButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_256QAMButton.HelpContext = m_helpId;
			m_256QAMButton.KeyState = SoftKeyStates.Enabled;
			m_256QAMButton.LabelText1 = "256QAM";
			m_256QAMButton.Name = "QAM256";

			m_1024QAMButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_1024QAMButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.QAM1024;
			m_1024QAMButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_1024QAMButton.HelpContext = m_helpId;
			m_1024QAMButton.KeyState = SoftKeyStates.Enabled;
			m_1024QAMButton.LabelText1 = "1024QAM";
			m_1024QAMButton.Name = "QAM1024";
			
			m_HTSButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
			m_HTSButton.ButtonData = Agilent.SA.Types.WLAN11agnModFormat.FromSignal;
			m_HTSButton.ButtonStyle = ImmediateActionStyle.Normal;
			m_HTSButton.HelpContext = m_helpId;
			m_HTSButton.KeyState = SoftKeyStates.Enabled;
			m_HTSButton.LabelText1 = "From SIG Syms";
			m_HTSButton.Name = "HTS";
			
			// Call order sets the order of keys on the panel.
			Add (m_AUTOButton);
			Add (m_BPSKButton);
			Add (m_QPSKButton);
			Add (m_16QAMButton);
			Add (m_64QAMButton);
			// The 1024QAM key is nested under the 256QAM flag, so it appears only when both flags
			// are true. For example, 256 true and 1024 false gives Auto through 256QAM, then a
			// page break, then the HTS key if its flag is set. The page break is only added
			// together with 256QAM.
			if (m_256QAMButtonEnable) {
				Add (m_256QAMButton);
				AddPageBreak ();
				if (m_1024QAMButtonEnable) {
					Add (m_1024QAMButton);
				}
			}
			if (m_HTSButtonEnable) {
				Add (m_HTSButton);
			}
			
			HelpContext = m_helpId;
			Name = "ModFormatPanelInfo";
			Title = "Mod Format";
		}
		
		private void BindData ()
		{
			// The list holds all eight keys, including any that were left off the panel by the
			// flags.
			OneOfNInfoList parameterData = new OneOfNInfoList (new IOneOfNSelectionInfo[] { m_AUTOButton, m_BPSKButton, m_QPSKButton,
			                                                                              m_16QAMButton, m_64QAMButton, m_256QAMButton,
			                                                                              m_1024QAMButton, m_HTSButton });
			parameterData.BindParameter = m_modFormat;
			OneOfNInfoListCollection.Add (parameterData);
		}
		
		#region Public Property		
		/// <summary>
		/// These getters return keys even when the flags kept them off the panel.
		/// </summary>
		public IOneOfNSelectionSoftKeyInfo AUTOButton {
			get {
				return m_AUTOButton;
			}
		}
		
		public IOneOfNSelectionSoftKeyInfo BPSKButton {
			get {
				return m_BPSKButton;
			}
		}
		
		public IOneOfNSelectionSoftKeyInfo QPSKButton {
			get {
				return m_QPSKButton;
			}
		}
		
		public IOneOfNSelectionSoftKeyInfo QAM16Button {
			get {
				return m_16QAMButton;
			}
		}
		
		public IOneOfNSelectionSoftKeyInfo QAM64Button {
			get {
				return m_64QAMButton;
			}
		}
		
		public IOneOfNSelectionSoftKeyInfo QAM256Button {
			get {
				return m_256QAMButton;
			}
		}

		public IOneOfNSelectionSoftKeyInfo QAM1024Button {
			get {
				return m_1024QAMButton;
			}
		}		
		
		public IOneOfNSelectionSoftKeyInfo HTSButton {
			get {
				return m_HTSButton;
			}
		}
		#endregion
	}
}
