/*
 * Adjusts which soft panels the WLAN occupied-bandwidth view shows for the input/output and
 * trigger keys, instead of using the base container's default panels. The input/output panel gets
 * a key-state layout that depends on whether the measurement's configuration supports Ampcor. The
 * trigger key reads the platform database from the data dictionary and falls back to the base
 * behaviour only when the LO can sweep.
 */
using System.Collections;
using System.Windows.Forms;

using Keysight.SA.Data;

using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.Types;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.OccupiedBW;

namespace Agilent.SA.Measurements.OccupiedBW
{
    public class WlanObwViewContainer : ObwViewContainer
    {
        public WlanObwViewContainer(IMeasurement theMeas, IApplicationView parentView): base(theMeas, parentView)
        {
        }

        #region  ProcessInputOutputKey
        protected override void ProcessInputOutputKey()
        {
            // IOPanelInfo reads the key states by position. With Ampcor support, the first and
            // fifth entries are Normal; without it, they become Disabled, and the third and fourth
            // entries change too.
            if (((MeasurementBase) m_theMeasurement).MeasConfig.SupportAmpcor == true)
            {
                base.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(IOPanelInfo), new object[] {this, KeyState.Normal, null, KeyState.Disabled, KeyState.Normal, KeyState.Disabled, KeyState.Enabled}));
            }
            else
            {
                base.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(IOPanelInfo), new object[] {this, KeyState.Disabled, null, null, KeyState.Disabled, KeyState.Disabled, KeyState.Enabled}));
            }
        }
        #endregion ProcessInputOutputKey

        #region  ProcessTriggerKey
        protected override void ProcessTriggerKey()
        {
            Hashtable dic = base.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");
            // The "LOCanSweep" entry must be present and hold a bool. Hashtable returns null for a
            // missing key, and unboxing that null throws.
            bool LOCanSweep = (bool)dic["LOCanSweep"];
            if (LOCanSweep == false)
            {
                base.PanelBase.SetContext(new SoftPanelActivationInfo(typeof(TriggerPanelInfoEx) , new object[] {this.DataDictionary, true, false, true}));
            }
            else
            {
               base.ProcessTriggerKey();
            }
        }

        #endregion  
    }
}
