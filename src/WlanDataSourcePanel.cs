/*
 * Builds the Data Source menu of the WLAN mode. The Inputs and Capture Buffer keys form one
 * one-of-N list bound to the dictionary's "DataSource" enum parameter, and each key carries the
 * DataSourceSoapp value it stands for. The third key runs the dictionary's "Current Meas To
 * Capture Buffer" immediate action. InitializePanel has to run before BindData, because the list
 * is built from the key fields that InitializePanel fills.
 */
using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace Agilent.SA.WLAN
{
    /// <summary>
    /// Data source menu: IQ measurements take their data from the inputs or from the capture
    /// buffer, and the current measurement's raw data can be stored in the capture buffer.
    /// </summary>
    public class WlanDataSourcePanel : SoftPanel
    {
        private IOneOfNSelectionSoftKeyInfo m_inputsButton;
        private IOneOfNSelectionSoftKeyInfo m_captureBufferButton;
        private IImmediateActionSoftKeyInfo m_currentMeasToCaptureBufferButton;

        public WlanDataSourcePanel(IApplication theApp, IDataDictionary dic)
            : base(dic)
        {
            InitializePanel();
            BindData();
        }

        private void InitializePanel()
        {
            m_inputsButton = SoftKeyInfoFactory.CreateInstance(m_inputsButton);
            m_inputsButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_inputsButton.LabelText1 = "Inputs";
            m_inputsButton.Name = "Inputs";
            m_inputsButton.ButtonData = DataSourceSoapp.Inputs;

            m_captureBufferButton = SoftKeyInfoFactory.CreateInstance(m_captureBufferButton);
            m_captureBufferButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_captureBufferButton.LabelText1 = "Capture Buffer";
            m_captureBufferButton.Name = "Capture Buffer";
            m_captureBufferButton.ButtonData = DataSourceSoapp.CaptureBuffer;

            // Runs the same store action as [:SENSe]:FEED:DATA:STORe.
            m_currentMeasToCaptureBufferButton = SoftKeyInfoFactory.CreateInstance(m_currentMeasToCaptureBufferButton);
            m_currentMeasToCaptureBufferButton.ButtonStyle = ImmediateActionStyle.Normal;
            m_currentMeasToCaptureBufferButton.LabelText1 = "Current Meas";
            m_currentMeasToCaptureBufferButton.LabelText2 = "To Capture Buffer";
            m_currentMeasToCaptureBufferButton.Name = "Current Meas To Capture Buffer";
            m_currentMeasToCaptureBufferButton.Action = _dataDictionary.SafeGet<ImmediateAction>("Current Meas To Capture Buffer");

            Add(m_inputsButton);
            Add(m_captureBufferButton);
            Add(m_currentMeasToCaptureBufferButton);

            Name = "WlanDataSourcePanel";
            Title = "Data Source";
        }

        private void BindData()
        {
            // Only the two selection keys go into the list; the store key is an immediate action
            // outside it.
            OneOfNInfoList dataSourceList = new OneOfNInfoList(m_inputsButton, m_captureBufferButton);
            dataSourceList.BindParameter = _dataDictionary.SafeGet<IEnumParameter>("DataSource");
            OneOfNInfoListCollection.Add(dataSourceList);
        }

        public IOneOfNSelectionSoftKeyInfo InputsButton
        {
            get { return m_inputsButton; }
        }

        public IOneOfNSelectionSoftKeyInfo CaptureBufferButton
        {
            get { return m_captureBufferButton; }
        }

        public IImmediateActionSoftKeyInfo CurrentMeasToCaptureBufferButton
        {
            get { return m_currentMeasToCaptureBufferButton; }
        }
    }
}
