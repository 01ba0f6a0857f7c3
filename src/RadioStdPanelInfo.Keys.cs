using System;
using Agilent.SA.Application;
using Agilent.SA.AppCommon;

namespace Agilent.SA.WLAN
{
    internal partial class RadioStdPanelInfo
    {
        /// <summary>
        /// One fanout key per radio standard family; each opens its family's menu and reads as
        /// selected while the standard is one of that menu's. Each key has its menu's help id.
        /// </summary>
        private void InitializePanel()
        {
            m_80211abgButton = CreateFamilyKey("802.11a/b/g/j/p", "m_80211abgButton", 45527, typeof(RadioStd11abgPanelInfo));
            m_80211nButton = CreateFamilyKey("802.11n", "m_80211nButton", (int)HelpId802_11n.Help_802_11n, typeof(RadioStd11nPanelInfo));
            m_80211acButton = CreateFamilyKey("802.11ac", "m_80211acButton", 0xb1d9, typeof(RadioStd11acPanelInfo));
            m_80211axButton = CreateFamilyKey("802.11ax", "m_80211axButton", (int)HelpId802_11ax.Help_802_11ax, typeof(RadioStd11axPanelInfo));
            m_80211ahButton = CreateFamilyKey("802.11ah", "m_80211ahButton", 0xb213, typeof(RadioStd11ahPanelInfo));
            m_80211afButton = CreateFamilyKey("802.11af", "m_80211afButton", 0xb22d, typeof(RadioStd11afPanelInfo));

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

        private static IOneOfNFanoutSoftKeyInfo CreateFamilyKey(string label, string name, int helpContext, Type familyMenu)
        {
            IOneOfNFanoutSoftKeyInfo key = null;
            key = SoftKeyInfoFactory.CreateInstance(key);
            key.HelpContext = helpContext;
            key.LabelText1 = label;
            key.Name = name;
            key.ButtonStyle = BranchStyle.Normal;
            key.BranchContext = new SoftPanelActivationInfo(familyMenu);
            return key;
        }
    }
}
