/*
 * Builds the HE-LTF size soft-key panel, which holds five immediate-action keys (Auto, 1x, 2x, 4x,
 * From SIG Syms) at positions 0 to 4. Each key branches back to the previous panel when pressed.
 * The constructor creates the keys and then groups them in a one-of-N list bound to the
 * "HeLtfSize" enum parameter taken from the data dictionary. No click handlers are attached, so
 * that binding is the keys' only link to the parameter.
 */
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;

using Agilent.SA.Application;
using Agilent.SA.AppCommon;
using Agilent.SA.Measurements;
using Agilent.SA.Types;

namespace Agilent.SA.WLAN
{
    internal class HeLtfSizePanelInfo: SoftPanelInfo
	{
		#region Member Variables
        protected IOneOfNSelectionSoftKeyInfo _Size1x, _Size2x, _Size4x, _SizeFromSig, _auto;
		#endregion

		/// <summary>
		/// This forwards an empty argument array, so CreateKeys receives a zero-length array rather
		/// than null.
		/// </summary>
		public HeLtfSizePanelInfo(IDataDictionary data): this(data, new object [] {})
		{
		}

		public HeLtfSizePanelInfo(IDataDictionary data, object [] args): base(data, args)
		{
            Name = "HELTFSizeType";



			Title = "HE-LTF Size";

			HelpContext = 46363;

            // CreateKeys is virtual and called from the constructor, so an override runs before
            // the derived class's constructor body. BindData then reads all five key fields, which
            // means an override must still assign them.
            CreateKeys(args);
     
            BindData();
			
		}



        protected virtual void CreateKeys(object[] args)
        {
			_auto = SoftKeyInfoFactory.CreateInstance(_auto);
			_auto.LabelText1 = "Auto";
			_auto.Position = 0;
			_auto.HelpContext = 46363;
			_auto.ButtonStyle = ImmediateActionStyle.Normal;
			_auto.ButtonData = WlanHeLtfSize.Auto;
			_auto.BranchContext = SoftPanelInfo.ReturnToPrevious;
			_auto.KeyState = SoftKeyStates.Normal;
            Add(_auto);


            _Size1x = SoftKeyInfoFactory.CreateInstance(_Size1x);
			_Size1x.LabelText1 = "1x";
            _Size1x.Position = 1;
			_Size1x.HelpContext = 46363;
			_Size1x.ButtonStyle = ImmediateActionStyle.Normal;
			_Size1x.ButtonData = WlanHeLtfSize.Size1x;
			_Size1x.BranchContext = SoftPanelInfo.ReturnToPrevious;
			_Size1x.KeyState = SoftKeyStates.Normal;

            Add(_Size1x);
    

			_Size2x = SoftKeyInfoFactory.CreateInstance(_Size2x);
			_Size2x.LabelText1 = "2x";
            _Size2x.Position = 2;
			_Size2x.HelpContext = 46363;
			_Size2x.ButtonStyle = ImmediateActionStyle.Normal;
			_Size2x.ButtonData = WlanHeLtfSize.Size2x;
			_Size2x.BranchContext = SoftPanelInfo.ReturnToPrevious;
			_Size2x.KeyState = SoftKeyStates.Normal;

            Add(_Size2x);
      

			_Size4x = SoftKeyInfoFactory.CreateInstance(_Size4x);
			_Size4x.LabelText1 = "4x";
            _Size4x.Position = 3;
			_Size4x.HelpContext = 46363;
			_Size4x.ButtonStyle = ImmediateActionStyle.Normal;
			_Size4x.ButtonData = WlanHeLtfSize.Size4x;
			_Size4x.BranchContext = SoftPanelInfo.ReturnToPrevious;
			_Size4x.KeyState = SoftKeyStates.Normal;

            Add(_Size4x);
   

			_SizeFromSig = SoftKeyInfoFactory.CreateInstance(_SizeFromSig);
			_SizeFromSig.LabelText1 = "From SIG Syms";
            _SizeFromSig.Position = 4;
			_SizeFromSig.HelpContext = 46363;
			_SizeFromSig.ButtonStyle = ImmediateActionStyle.Normal;
			_SizeFromSig.ButtonData = WlanHeLtfSize.SizeFromSig;
			_SizeFromSig.BranchContext = SoftPanelInfo.ReturnToPrevious;
			_SizeFromSig.KeyState = SoftKeyStates.Normal;

            Add(_SizeFromSig);

        }


        private void BindData()
        {
            OneOfNInfoList heLtfList;
            heLtfList = new OneOfNInfoList(new IOneOfNSelectionInfo[] { _auto, _Size1x, _Size2x, _Size4x, _SizeFromSig });
            // The parameter is looked up by the name "HeLtfSize" each time the panel is built.
            heLtfList.BindParameter = _dataDictionary.SafeGet<IEnumParameter>("HeLtfSize");
            OneOfNInfoListCollection.Add(heLtfList);
        }

	}
}
