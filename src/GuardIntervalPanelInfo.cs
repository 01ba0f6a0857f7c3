/*
 * Builds the guard-interval soft-key panel, which writes the chosen interval into a shared enum
 * parameter and lights the key that matches its current value. The constructor unpacks its
 * arguments, creates and configures every key, and groups them in one one-of-N list bound to that
 * parameter. It then syncs the highlight once and registers the same sync handler as the active
 * context. The Auto, 1/16 and From SIG Syms keys appear only when their flags are set.
 * ConnectEvents and DisconnectEvents add and remove the ValueChanged subscription, so changes made
 * elsewhere also move the highlight.
 */
using System;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;

using Agilent.SA.Application;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Agilent.SA.AppCommon;

namespace Agilent.SA.WLAN
{
	internal class GuardIntervalPanelInfo: SoftPanelInfo
	{
		#region Member Variables
		/// <summary>
		/// The preset keys and the Other key are always created, even when a key is never added to
		/// the panel, because BindData and KeySelected_ValueChanged touch all six of them.
		/// </summary>
		IOneOfNSelectionSoftKeyInfo m_GuardInterval1_4Button;
		IOneOfNSelectionSoftKeyInfo m_GuardInterval1_8Button;
		IOneOfNSelectionSoftKeyInfo m_GuardIntervalHTSButton;
		IActiveOneOfNSelectionSoftKeyInfo m_OtherGuardIntervalButton;
        IOneOfNSelectionSoftKeyInfo m_GuardInterval1_16Button;
        IOneOfNSelectionSoftKeyInfo m_GuardInterval_AutoButton;

		/// <summary>
		/// Every click handler writes to this enum parameter, and the highlight logic reads it
		/// back.
		/// </summary>
		IEnumParameter m_KeySelected;
		/// <summary>
		/// Index 0 is the help context for the panel and the preset keys; index 1 is used only by
		/// the Other key.
		/// </summary>
		int[] m_helpId;
		bool m_HTSButtonEnable;
        bool m_R1B16ButtonEnable;
        bool m_AutoButtonEnable;

        /// <summary>
        /// This value is shown and edited through the Other key.
        /// </summary>
        IDoubleParameter m_otherInterval;
		#endregion

		#region Constructors


		public GuardIntervalPanelInfo(IDataDictionary dic, object [] args): base(dic, args)
		{
			// ExtractArgs must run first because InitializePanel reads m_helpId and the three
			// enable flags. InitializePanel must also precede BindData, which lists the created
			// keys.
			ExtractArgs();
			InitializePanel();
			BindData();
			// The sender and event arguments are ignored, so passing nulls here simply lights the
			// key for the parameter's current value before any event is connected.
			KeySelected_ValueChanged(null, null);
			base.ActiveContext = new EventHandler(KeySelected_ValueChanged);
		}

		#endregion

		#region Private Helper Methods
		private void ExtractArgs()
		{
			// The expected layout is [0] int[] help ids, [1] HTS flag, [2] enum parameter, [3]
			// double parameter, [4] 1/16 flag, and an optional [5] Auto flag. With fewer than five
			// arguments, every field keeps its default (null or false).
			if(ConstructorArgs != null && ConstructorArgs.Length >= 5)
			{
				m_helpId = (int []) ConstructorArgs [0];
				m_HTSButtonEnable = (bool) ConstructorArgs[1];
				// The `as` casts yield null on a type mismatch, whereas the (bool) casts throw
				// InvalidCastException.
				m_KeySelected = ConstructorArgs [2] as IEnumParameter;
				m_otherInterval = ConstructorArgs [3] as IDoubleParameter;
                m_R1B16ButtonEnable = (bool)ConstructorArgs[4];
                // The length test short-circuits, so a five-element array leaves Auto off without
                // indexing past the end.
                m_AutoButtonEnable = ConstructorArgs.Length > 5 && (bool)ConstructorArgs[5];
            }
		}

		private void InitializePanel()
		{

			m_GuardInterval1_4Button = SoftKeyInfoFactory.CreateInstance(m_GuardInterval1_4Button);
			m_GuardInterval1_8Button = SoftKeyInfoFactory.CreateInstance(m_GuardInterval1_8Button);
			m_GuardIntervalHTSButton = SoftKeyInfoFactory.CreateInstance(m_GuardIntervalHTSButton);
			m_OtherGuardIntervalButton = SoftKeyInfoFactory.CreateInstance(m_OtherGuardIntervalButton);
            m_GuardInterval1_16Button = SoftKeyInfoFactory.CreateInstance(m_GuardInterval1_16Button);
            m_GuardInterval_AutoButton = SoftKeyInfoFactory.CreateInstance(m_GuardInterval_AutoButton);

            // Setup Guard 1/4 Button
            m_GuardInterval1_4Button.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_GuardInterval1_4Button.ButtonData = WLANGuardInterval.R1B4;
            m_GuardInterval1_4Button.ButtonStyle = ImmediateActionStyle.Normal;
            m_GuardInterval1_4Button.HelpContext = m_helpId[0];
            m_GuardInterval1_4Button.KeyState = SoftKeyStates.Normal;
            m_GuardInterval1_4Button.LabelText1 = "1/4";
            m_GuardInterval1_4Button.Name = "One Quarter";
            m_GuardInterval1_4Button.Click += new EventHandler (OnR1B4Click);

            // Setup Guard 1/8 Button
            m_GuardInterval1_8Button.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_GuardInterval1_8Button.ButtonData = WLANGuardInterval.R1B8;
            m_GuardInterval1_8Button.ButtonStyle = ImmediateActionStyle.Normal;
            m_GuardInterval1_8Button.HelpContext = m_helpId[0];
            m_GuardInterval1_8Button.KeyState = SoftKeyStates.Normal;
            m_GuardInterval1_8Button.LabelText1 = "1/8";
            m_GuardInterval1_8Button.Name = "One Eighth";
            m_GuardInterval1_8Button.Click += new EventHandler (OnR1B8Click);

            // Setup Guard HTS Button
            m_GuardIntervalHTSButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_GuardIntervalHTSButton.ButtonData = WLANGuardInterval.FromSignal;
            m_GuardIntervalHTSButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_GuardIntervalHTSButton.HelpContext = m_helpId[0];
            m_GuardIntervalHTSButton.KeyState = SoftKeyStates.Normal;
            m_GuardIntervalHTSButton.LabelText1 = "From SIG Syms";
            m_GuardIntervalHTSButton.Name = "HTS";
            m_GuardIntervalHTSButton.Click += new EventHandler (OnHTSClick);

            // Setup Guard 1/16 Button
            m_GuardInterval1_16Button.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_GuardInterval1_16Button.ButtonData = WLANGuardInterval.R1B16;
            m_GuardInterval1_16Button.ButtonStyle = ImmediateActionStyle.Normal;
            m_GuardInterval1_16Button.HelpContext = m_helpId[0];
            m_GuardInterval1_16Button.KeyState = SoftKeyStates.Normal;
            m_GuardInterval1_16Button.LabelText1 = "1/16";
            m_GuardInterval1_16Button.Name = "One Sixteenth";
            m_GuardInterval1_16Button.Click += new EventHandler(OnR1B16Click);

            // Setup Guard Auto Button
            m_GuardInterval_AutoButton.BranchContext = SoftPanelInfo.ReturnToPrevious;
            m_GuardInterval_AutoButton.ButtonData = WLANGuardInterval.Auto;
            m_GuardInterval_AutoButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_GuardInterval_AutoButton.HelpContext = m_helpId[0];
            m_GuardInterval_AutoButton.KeyState = SoftKeyStates.Normal;
            m_GuardInterval_AutoButton.LabelText1 = "Auto";
            m_GuardInterval_AutoButton.Name = "Auto";
            m_GuardInterval_AutoButton.Click += new EventHandler(OnAutoClick);

            //SETUP THE OTHER GUARD INTERVAL BUTTON
            m_OtherGuardIntervalButton = SoftKeyInfoFactory.CreateInstance(m_OtherGuardIntervalButton);
			// Unlike the preset keys, Other has no ButtonData or ReturnToPrevious branch. It
			// carries the double parameter and uses the second help id.
			m_OtherGuardIntervalButton.ButtonStyle = ActiveOneOfNSelectionStyle.Normal;
            m_OtherGuardIntervalButton.HelpContext = m_helpId[1];
            m_OtherGuardIntervalButton.LabelText1 = "Other";
            m_OtherGuardIntervalButton.Name = "Other";
            m_OtherGuardIntervalButton.SelectedDataParameter = m_otherInterval;
            m_OtherGuardIntervalButton.Click += new EventHandler(OnOtherClick);

            // Add To Panel
            if(m_AutoButtonEnable == true)
            {
                this.Add(m_GuardInterval_AutoButton);
            }
            this.Add(m_GuardInterval1_4Button);
            this.Add(m_GuardInterval1_8Button);
            if(m_R1B16ButtonEnable == true)
            {
                this.Add(m_GuardInterval1_16Button);
            }
            if(m_HTSButtonEnable == true)
            {
                this.Add(m_GuardIntervalHTSButton);
            }
            this.Add(m_OtherGuardIntervalButton);


            //Setup the Panel
            this.Name = "GuardIntervalPanelInfo";
			this.Title = "Guard Interval";
			this.HelpContext = m_helpId[0];
		}

		private void BindData()
		{
            OneOfNInfoList gIList;
            // The list names all six keys whether or not they were added to the panel, and it
            // binds them to the same enum parameter the click handlers write.
            gIList = new OneOfNInfoList(new IOneOfNSelectionInfo[]{m_GuardInterval_AutoButton, m_GuardInterval1_4Button, m_GuardInterval1_8Button, m_GuardInterval1_16Button, m_GuardIntervalHTSButton, m_OtherGuardIntervalButton}  );
			gIList.BindParameter = m_KeySelected;
			OneOfNInfoListCollection.Add(gIList);

		}

		/// <summary>
		/// Each click handler only assigns its enum value and leaves highlighting to
		/// KeySelected_ValueChanged.
		/// </summary>
		private void OnR1B4Click(object sender, EventArgs e)
		{
			this.m_KeySelected.Value = WLANGuardInterval.R1B4;
		}

		private void OnR1B8Click(object sender, EventArgs e)
		{
			this.m_KeySelected.Value = WLANGuardInterval.R1B8;
		}

        private void OnR1B16Click(object sender, EventArgs e)
        {
            this.m_KeySelected.Value = WLANGuardInterval.R1B16;
        }

        private void OnAutoClick(object sender, EventArgs e)
        {
            this.m_KeySelected.Value = WLANGuardInterval.Auto;
        }

        private void OnOtherClick(object sender, EventArgs e)
		{
			this.m_KeySelected.Value = WLANGuardInterval.Other;
		}

		private void OnHTSClick(object sender, EventArgs e)
		{
			this.m_KeySelected.Value = WLANGuardInterval.FromSignal;
		}

		protected override void ConnectEvents()
		{
			base.ConnectEvents ();
			this.m_KeySelected.ValueChanged += new EventHandler(KeySelected_ValueChanged);
		}

		protected override void DisconnectEvents()
		{
			base.DisconnectEvents ();
			// Removing a freshly created delegate works because delegates compare equal when their
			// target and method match.
			this.m_KeySelected.ValueChanged -= new EventHandler(KeySelected_ValueChanged);
		}

		/// <summary>
		/// Every key is reset first so that exactly one ends up On. For example, when the value is
		/// Other, all six keys go Normal and then Other is set On.
		/// </summary>
		private void KeySelected_ValueChanged(object sender, EventArgs e)
		{
			// always reset all the keys to normal
            this.m_GuardInterval1_4Button.KeyState = SoftKeyStates.Normal;
			this.m_GuardInterval1_8Button.KeyState = SoftKeyStates.Normal;
            this.m_GuardInterval1_16Button.KeyState = SoftKeyStates.Normal;
			this.m_GuardIntervalHTSButton.KeyState = SoftKeyStates.Normal;
			this.m_OtherGuardIntervalButton.KeyState = SoftKeyStates.Normal;
            this.m_GuardInterval_AutoButton.KeyState = SoftKeyStates.Normal;

			// Any value that no case matches, such as one not listed here, lights the 1/4 key.
			switch((WLANGuardInterval) this.m_KeySelected.Value)
			{
				case WLANGuardInterval.R1B4:
					this.m_GuardInterval1_4Button.KeyState = SoftKeyStates.On;
					break;
				case WLANGuardInterval.R1B8:
					this.m_GuardInterval1_8Button.KeyState = SoftKeyStates.On;
					break;
                case WLANGuardInterval.R1B16:
                    this.m_GuardInterval1_16Button.KeyState = SoftKeyStates.On;
                    break;
				case WLANGuardInterval.FromSignal:
					this.m_GuardIntervalHTSButton.KeyState = SoftKeyStates.On;
					break;
				case WLANGuardInterval.Other:
					this.m_OtherGuardIntervalButton.KeyState = SoftKeyStates.On;
					break;
                case WLANGuardInterval.Auto:
                    this.m_GuardInterval_AutoButton.KeyState = SoftKeyStates.On;
                    break;
                default:
					this.m_GuardInterval1_4Button.KeyState = SoftKeyStates.On;
					break;
			}
		}

		#endregion
	}
}
