/*
 * Builds the top-level WLAN radio-standard panel of six fan-out keys, from m_80211abgButton to
 * m_80211afButton. It groups the keys into one one-of-N list bound to the WLANRadioStd parameter
 * and shows or hides each key according to the WLAN license. ConnectEvents subscribes to WLAN
 * license changes and applies the current license, and DisconnectEvents unsubscribes. The change
 * handler and the initial check both reach CheckLicenses, which hides all six keys and then shows
 * each one whose WLANType the license covers.
 */
using System;
using Agilent.SA.InstInterfaces.ScpiCommands.DataAccess;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;

namespace Agilent.SA.WLAN
{
    internal partial class RadioStdPanelInfo : SoftPanelInfo
    {
        /// <summary>
        /// Fan-out keys, one per standard family. InitializePanel, called first in the constructor,
        /// assigns them before BindData groups them and before any license check sets their
        /// visibility.
        /// </summary>
        private IOneOfNFanoutSoftKeyInfo m_80211abgButton;
        private IOneOfNFanoutSoftKeyInfo m_80211nButton;
        private IOneOfNFanoutSoftKeyInfo m_80211acButton;
        private IOneOfNFanoutSoftKeyInfo m_80211axButton;
        private IOneOfNFanoutSoftKeyInfo m_80211ahButton;

        private IOneOfNFanoutSoftKeyInfo m_80211afButton;
        public RadioStdPanelInfo(IDataDictionary dic)
            : base(dic)
        {
            InitializePanel();
            BindData();
        }

        private void BindData()
        {
            OneOfNInfoList buttonGroup = new OneOfNInfoList(
                new IOneOfNSelectionInfo[]
                {
                    m_80211abgButton,
                    m_80211nButton,
                    m_80211acButton,
                    m_80211axButton,
                    m_80211ahButton,
                    m_80211afButton
                });

            // Binds to the same "WLANRadioStd" key as the 802.11n and 802.11ax panels.
            buttonGroup.BindParameter = _dataDictionary.SafeGet<Keysight.SA.Data.IEnumParameter>("WLANRadioStd");
            OneOfNInfoListCollection.Add(buttonGroup);
        }

        protected override void ConnectEvents()
        {
            base.ConnectEvents();
            ILicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
            // A null handler skips both the subscription and the initial check, leaving key
            // visibility unchanged.
            if (licenseHandler != null)
            {
                licenseHandler.Subscribe("WLAN", CurrentLicense_ValueChanged);
                ILogicalLicenseInfo currentWLANLicense = licenseHandler.GetLicenseInfo("WLAN");
                // Only an existing license whose State is true is applied here. Otherwise
                // visibility stays as it is until a change event arrives.
                if (currentWLANLicense != null && currentWLANLicense.State == true)
                {
                    CheckLicenses(currentWLANLicense);
                }
            }
        }

        protected override void DisconnectEvents()
        {
            // Unsubscribes with the same "WLAN" key and handler used in ConnectEvents, and does so
            // before calling the base, mirroring the connect order.
            ILicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
            if (licenseHandler != null)
            {
                licenseHandler.UnSubscribe("WLAN", CurrentLicense_ValueChanged);
            }
            base.DisconnectEvents();
        }

        void CurrentLicense_ValueChanged(object sender, EventArgs e)
        {
            // Events whose args are not LogicalLicenseChangedEventArgs are ignored. A missing or
            // inactive license hides all six keys.
            LogicalLicenseChangedEventArgs logicalLicenseChangedEventArgs = e as LogicalLicenseChangedEventArgs;
            if (logicalLicenseChangedEventArgs != null)
            {
                var logicalLicenseInfo = logicalLicenseChangedEventArgs.Info;
                if (logicalLicenseInfo != null && logicalLicenseInfo.State == true)
                {
                    CheckLicenses(logicalLicenseInfo);
                }
                else
                {
                    m_80211abgButton.Visible = false;
                    m_80211nButton.Visible = false;
                    m_80211acButton.Visible = false;
                    m_80211axButton.Visible = false;
                    m_80211ahButton.Visible = false;
                    m_80211afButton.Visible = false;
                }
            }
        }

        void CheckLicenses(ILogicalLicenseInfo info)
        {
            // All keys are hidden first so a standard dropped from the license disappears. For
            // example, a license covering only E80211abg and E80211ax leaves those two keys
            // visible and the other four hidden.
            m_80211abgButton.Visible = false;
            m_80211nButton.Visible = false;
            m_80211acButton.Visible = false;
            m_80211axButton.Visible = false;
            m_80211ahButton.Visible = false;
            m_80211afButton.Visible = false;
            // Property is cast directly, so a license whose Property is not an
            // ILicenseState<WLANType> throws InvalidCastException here, before any key is shown.
            var state = (ILicenseState<WLANType>)info.Property;
            if (state.IsLicensed(WLANType.E80211abg))
                m_80211abgButton.Visible = true;
            // The 802.11n licence covers both bandwidths of its submenu.
            if (state.IsLicensed(WLANType.E80211n))
                m_80211nButton.Visible = true;
            if (state.IsLicensed(WLANType.E80211ac))
                m_80211acButton.Visible = true;
            if (state.IsLicensed(WLANType.E80211ax))
                m_80211axButton.Visible = true;
            if (state.IsLicensed(WLANType.E80211ah))
                m_80211ahButton.Visible = true;
            if (state.IsLicensed(WLANType.D80211af))
                m_80211afButton.Visible = true;
        }
    }
}
