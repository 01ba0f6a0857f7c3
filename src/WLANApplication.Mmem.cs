/*
 * Adds MASK under the ApplicationTree's MMEMory:LOAD node, which must already exist; its one
 * required string parameter carries the file name to DoLoadPresetMask.
 */
namespace Agilent.SA.WLAN
{
    using System;
    using Keysight.Ccl.Api.UI;
    using Keysight.Ccl.Api.UI.Scpi;
    using Keysight.Ccl.Api.UI.UIAdapters;

    public partial class WLANApplication
    {
        /// <summary>
        /// MMEMory:LOAD:MASK &lt;file name&gt; recalls a preset mask file from the masks folder.
        /// </summary>
        private void AddMmemLoadMASKNode()
        {
            // The parameter and the action share this data element, which is how the parsed name
            // reaches the action.
            StringDataElement stringDE = new StringDataElement(string.Empty);
            StringParameter stringPara = new StringParameter(stringDE);
            stringPara.IsOptional = false;
            CommandUIAction commandAction = new CommandUIAction(
                new Action<string>(this.DoLoadPresetMask),
                null,
                stringDE);
            ScpiCommand maskCommand = new ScpiCommand(new ScpiParameter[] { stringPara }, commandAction);
            ScpiNode mmemLoad = this.ApplicationTree.FindNode("MMEMory:LOAD");
            mmemLoad.AddChild(new ScpiNode("MASK", maskCommand));
        }
    }
}
