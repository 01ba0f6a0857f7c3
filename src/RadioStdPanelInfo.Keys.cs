using Agilent.SA.Application;
using Agilent.SA.AppCommon;

namespace Agilent.SA.WLAN
{
    internal partial class RadioStdPanelInfo
    {
        /// <summary>
        /// One fanout key per radio standard family; each opens its family's menu and reads as
        /// selected while the standard is one of that menu's.
        /// </summary>
        private void InitializePanel()
        {
            m_80211abgButton = SoftKeyInfoFactory.CreateInstance(m_80211abgButton);
            m_80211abgButton.HelpContext = 45527;
            m_80211abgButton.LabelText1 = "802.11a/b/g/j/p";
            m_80211abgButton.Name = "m_80211abgButton";
            m_80211abgButton.ButtonStyle = BranchStyle.Normal;
            m_80211abgButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11abgPanelInfo));

            m_80211nButton = SoftKeyInfoFactory.CreateInstance(m_80211nButton);
            m_80211nButton.HelpContext = (int)HelpId802_11n.Help_802_11n;
            m_80211nButton.LabelText1 = "802.11n";
            m_80211nButton.Name = "m_80211nButton";
            m_80211nButton.ButtonStyle = BranchStyle.Normal;
            m_80211nButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11nPanelInfo));

            m_80211acButton = SoftKeyInfoFactory.CreateInstance(m_80211acButton);
            m_80211acButton.HelpContext = 0xb1d9;
            m_80211acButton.LabelText1 = "802.11ac";
            m_80211acButton.Name = "m_80211acButton";
            m_80211acButton.ButtonStyle = BranchStyle.Normal;
            m_80211acButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11acPanelInfo));

            m_80211axButton = SoftKeyInfoFactory.CreateInstance(m_80211axButton);
            m_80211axButton.HelpContext = (int)HelpId802_11ax.Help_802_11ax;
            m_80211axButton.LabelText1 = "802.11ax";
            m_80211axButton.Name = "m_80211axButton";
            m_80211axButton.ButtonStyle = BranchStyle.Normal;
            m_80211axButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11axPanelInfo));

            m_80211ahButton = SoftKeyInfoFactory.CreateInstance(m_80211ahButton);
            m_80211ahButton.HelpContext = 0xb213;
            m_80211ahButton.LabelText1 = "802.11ah";
            m_80211ahButton.Name = "m_80211ahButton";
            m_80211ahButton.ButtonStyle = BranchStyle.Normal;
            m_80211ahButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11ahPanelInfo));

            m_80211afButton = SoftKeyInfoFactory.CreateInstance(m_80211afButton);
            m_80211afButton.HelpContext = 0xb22d;
            m_80211afButton.LabelText1 = "802.11af";
            m_80211afButton.Name = "m_80211afButton";
            m_80211afButton.ButtonStyle = BranchStyle.Normal;
            m_80211afButton.BranchContext = new SoftPanelActivationInfo(typeof(RadioStd11afPanelInfo));

            Add(m_80211abgButton);
            Add(m_80211nButton);
            Add(m_80211acButton);
            Add(m_80211axButton);
            Add(m_80211ahButton);
            Add(m_80211afButton);

            // The Mode Setup menu's Radio Std key, which opens this menu, has the same help id.
            HelpContext = 45502;
            Title = "Radio Std";
            Name = Title;
        }
    }
}
