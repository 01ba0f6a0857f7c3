// Stand-in for the host platform's soft-key framework: key infos and their factory, menus
// (SoftPanelInfo, and SoftPanel as a Windows Forms control), one-of-N bindings, branches and the
// soft-key area (PanelBase) that opens, shows and returns from menus.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.UX.Application.Interfaces;
using Agilent.UX.Support.Interfaces;
using Keysight.SA.Data;

namespace Agilent.SA.AppCommon
{
    public enum SoftKeyStates { Normal, Enabled, On, Disabled }
    public enum ImmediateActionStyle { Normal }
    public enum BranchStyle { Normal, Normal6, Dialog, Screen, BranchButton, TwoLabel, Supplemental }
    public enum OneOfNBranchStyle { Normal, Normal1, LabelAboveReadback }
    public enum ActiveFunctionStyle { Normal, LabelAboveReadback }
    public enum ActiveOneOfNSelectionStyle { Normal }
    public enum RotaryStyle { Normal, Normal3 }
}

namespace Agilent.UX.Support.Interfaces
{
    public interface ISoftKeyInfo
    {
        string Name { get; set; }
        string LabelText1 { get; set; }
        string LabelText2 { get; set; }
        string SupplementalText { get; set; }
        string SupplementalText2 { get; set; }
        string Readback1 { get; set; }
        int HelpContext { get; set; }
        int Position { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        bool UserEnabled { get; set; }
        SoftKeyStates KeyState { get; set; }
        event EventHandler Click;
        /// <summary>Whether the key holds the value of the parameter its group is bound to.</summary>
        bool Selected { get; }
        /// <summary>The text that the key reads back now.</summary>
        string Readback { get; }
    }
}

namespace Agilent.UX.Application.Interfaces
{
    using Agilent.SA.Application;

    /// <summary>What the soft-key area shows: a titled list of keys.</summary>
    public interface ISoftMenu
    {
        string Title { get; }
        string MenuName { get; }
        IDataDictionary MenuData { get; }
        IList<ISoftKeyInfo> SoftKeys { get; }
        IList<int> PageBreaks { get; }
        IList<OneOfNInfoList> OneOfNInfoListCollection { get; }
        void Activate();
        void Deactivate();
    }
}

namespace Agilent.SA.Application
{
    using Agilent.SA.Controls.SoftKeyControl;

    public interface IBranchInfo
    {
        SoftPanelActivationInfo BranchContext { get; set; }
    }

    public interface IOneOfNSelectionInfo : ISoftKeyInfo
    {
        object ButtonData { get; set; }
    }

    public interface IOneOfNSelectionSoftKeyInfo : IOneOfNSelectionInfo, IBranchInfo
    {
        ImmediateActionStyle ButtonStyle { get; set; }
    }

    public interface IOneOfNSelectionBranchSoftKeyInfo : IOneOfNSelectionInfo, IBranchInfo
    {
        BranchStyle ButtonStyle { get; set; }
    }

    /// <summary>A key that opens a one-of-N menu and reads as selected when the value is one of that menu's.</summary>
    public interface IOneOfNFanoutSoftKeyInfo : IOneOfNSelectionInfo, IBranchInfo
    {
        BranchStyle ButtonStyle { get; set; }
    }

    public interface IOneOfNBranchSoftKeyInfo : ISoftKeyInfo, IBranchInfo
    {
        OneOfNBranchStyle ButtonStyle { get; set; }
        IEnumParameter SelectedEnumParameter { get; set; }
    }

    public interface IActiveFunctionSoftKeyInfo : ISoftKeyInfo
    {
        ActiveFunctionStyle ButtonStyle { get; set; }
        IParameter SelectedDataParameter { get; set; }
    }

    public interface IActiveOneOfNSelectionSoftKeyInfo : IOneOfNSelectionInfo
    {
        ActiveOneOfNSelectionStyle ButtonStyle { get; set; }
        IParameter SelectedDataParameter { get; set; }
    }

    public interface IBranchSoftKeyInfo : ISoftKeyInfo, IBranchInfo
    {
        BranchStyle ButtonStyle { get; set; }
    }

    public interface IRotarySoftKeyInfo : ISoftKeyInfo
    {
        RotaryStyle ButtonStyle { get; set; }
        IBooleanParameter SelectedBooleanParameter { get; set; }
        void AddElement(string label, object value);
    }

    public interface IImmediateActionSoftKeyInfo : ISoftKeyInfo
    {
        ImmediateActionStyle ButtonStyle { get; set; }
        ImmediateAction Action { get; set; }
    }

    public static class SoftKeyInfoFactory
    {
        /// <summary>A new key of the kind that the argument's declared type names.</summary>
        public static T CreateInstance<T>(T unassigned) where T : class, ISoftKeyInfo
        {
            return (T)(object)new SoftKeyInfo(typeof(T));
        }
    }

    /// <summary>Keys of which one holds the bound parameter's value; pressing one sets it.</summary>
    public class OneOfNInfoList
    {
        private readonly List<IOneOfNSelectionInfo> _keys;
        private IEnumParameter _parameter;

        public OneOfNInfoList(params IOneOfNSelectionInfo[] keys)
        {
            _keys = keys.Where(k => k != null).ToList();
            foreach (SoftKeyInfo key in _keys.OfType<SoftKeyInfo>())
            {
                key.Group = this;
            }
        }

        public IEnumParameter BindParameter
        {
            get { return _parameter; }
            set { _parameter = value; }
        }

        public IList<IOneOfNSelectionInfo> Keys { get { return _keys; } }

        public bool IsSelected(SoftKeyInfo key)
        {
            if (_parameter == null)
            {
                return false;
            }
            if (key.Kind == typeof(IOneOfNFanoutSoftKeyInfo))
            {
                return key.FanoutValues().Contains(_parameter.Value);
            }
            return key.ButtonData != null && Equals(key.ButtonData, _parameter.Value);
        }

        /// <summary>Sets the bound parameter to the key's value; a disabled parameter refuses with its message.</summary>
        public void Select(SoftKeyInfo key)
        {
            if (_parameter == null || key.ButtonData == null || key.Kind == typeof(IOneOfNFanoutSoftKeyInfo))
            {
                return;
            }
            if (!_parameter.Enabled)
            {
                ScpiFactoryObject item = _parameter as ScpiFactoryObject;
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber.SettingsConflict,
                    item == null ? null : item.DisabledErrorMessage);
                return;
            }
            _parameter.Value = key.ButtonData;
        }
    }

    /// <summary>Where a branch goes: a menu type with its arguments, a menu instance, or back.</summary>
    public class SoftPanelActivationInfo
    {
        internal SoftPanelActivationInfo() { }

        public SoftPanelActivationInfo(Type panelType) : this(panelType, null) { }

        public SoftPanelActivationInfo(Type panelType, object[] args)
        {
            PanelType = panelType;
            Args = args;
        }

        public SoftPanelActivationInfo(ISoftMenu panel)
        {
            Instance = panel;
        }

        public Type PanelType { get; private set; }
        public object[] Args { get; private set; }
        public ISoftMenu Instance { get; private set; }
    }

    /// <summary>The keys, page breaks and bindings of one menu.</summary>
    public class SoftKeyList
    {
        public readonly List<ISoftKeyInfo> Keys = new List<ISoftKeyInfo>();
        public readonly List<int> PageBreaks = new List<int>();
        public readonly List<OneOfNInfoList> Lists = new List<OneOfNInfoList>();

        public void Add(ISoftKeyInfo key, ISoftMenu owner)
        {
            if (key != null)
            {
                Keys.Add(key);
                SoftKeyInfo info = key as SoftKeyInfo;
                if (info != null)
                {
                    info.Owner = owner;
                }
            }
        }

        public ISoftKeyInfo Find(string name)
        {
            return Keys.FirstOrDefault(k => k.Name == name);
        }
    }

    public class SoftPanelInfo : ISoftMenu
    {
        public static readonly SoftPanelActivationInfo ReturnToPrevious = new SoftPanelActivationInfo();

        protected IDataDictionary _dataDictionary;
        private readonly SoftKeyList _keys = new SoftKeyList();

        public SoftPanelInfo(IDataDictionary dic) : this(dic, null) { }

        public SoftPanelInfo(IDataDictionary dic, object[] args)
        {
            _dataDictionary = dic;
            ConstructorArgs = args;
        }

        public object[] ConstructorArgs { get; private set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public int HelpContext { get; set; }
        /// <summary>Runs each time the menu is shown.</summary>
        public EventHandler ActiveContext { get; set; }

        public string MenuName { get { return Name; } }
        public IDataDictionary MenuData { get { return _dataDictionary; } }
        public IList<ISoftKeyInfo> SoftKeys { get { return _keys.Keys; } }
        public IList<int> PageBreaks { get { return _keys.PageBreaks; } }
        public IList<OneOfNInfoList> OneOfNInfoListCollection { get { return _keys.Lists; } }

        protected void Add(ISoftKeyInfo key)
        {
            _keys.Add(key, this);
        }

        protected void AddPageBreak()
        {
            _keys.PageBreaks.Add(_keys.Keys.Count);
        }

        public ISoftKeyInfo GetSoftKeyInfo(string name)
        {
            return _keys.Find(name);
        }

        protected virtual void ConnectEvents() { }

        protected virtual void DisconnectEvents() { }

        public void Activate()
        {
            ConnectEvents();
            if (ActiveContext != null)
            {
                ActiveContext(this, EventArgs.Empty);
            }
        }

        public void Deactivate()
        {
            DisconnectEvents();
        }
    }

    /// <summary>A menu that is also a Windows Forms control, for panels with their own state.</summary>
    public class SoftPanel : UserControl, ISoftMenu
    {
        protected IDataDictionary _dataDictionary;
        private readonly SoftKeyList _keys = new SoftKeyList();

        public SoftPanel(IDataDictionary dic)
        {
            _dataDictionary = dic;
        }

        public string Title { get; set; }
        public int HelpContext { get; set; }
        public string MenuName { get { return Name; } }
        public IDataDictionary MenuData { get { return _dataDictionary; } }
        public IList<ISoftKeyInfo> SoftKeys { get { return _keys.Keys; } }
        public IList<int> PageBreaks { get { return _keys.PageBreaks; } }
        public IList<OneOfNInfoList> OneOfNInfoListCollection { get { return _keys.Lists; } }

        protected void Add(ISoftKeyInfo key)
        {
            _keys.Add(key, this);
        }

        public ISoftKeyInfo GetSoftKeyInfo(string name)
        {
            return _keys.Find(name);
        }

        protected virtual void ConnectEvents() { }

        protected virtual void DisconnectEvents() { }

        public void Activate()
        {
            ConnectEvents();
        }

        public void Deactivate()
        {
            DisconnectEvents();
        }
    }

    public class PanelInfoCreatedEventArgs : EventArgs
    {
        public PanelInfoCreatedEventArgs(SoftPanelInfo info) { SoftPanelInfo = info; }
        public SoftPanelInfo SoftPanelInfo { get; private set; }
    }

    /// <summary>The soft-key area: the menu on show and the menus it was reached through.</summary>
    public class PanelBase
    {
        private static readonly List<ISoftMenu> s_stack = new List<ISoftMenu>();
        private static Agilent.SA.PanelFramework.AppPanelProvider s_provider = new Agilent.SA.PanelFramework.AppPanelProvider();
        private readonly IDataDictionary _data;

        public PanelBase(IDataDictionary data)
        {
            _data = data;
        }

        public static event EventHandler<PanelInfoCreatedEventArgs> PanelInfoCreated;

        public static Agilent.SA.PanelFramework.AppPanelProvider AppPanelProvider { get { return s_provider; } }

        public static ISoftMenu CurrentMenu { get { return s_stack.Count > 0 ? s_stack[s_stack.Count - 1] : null; } }

        /// <summary>Forgets the menus, the host panels and the subscribers, as a new host would.</summary>
        public static void Reset()
        {
            s_stack.Clear();
            s_provider = new Agilent.SA.PanelFramework.AppPanelProvider();
            PanelInfoCreated = null;
        }

        public void SetContext(SoftPanelActivationInfo info)
        {
            Open(info, _data);
        }

        public static void Open(SoftPanelActivationInfo info, IDataDictionary data)
        {
            if (info == SoftPanelInfo.ReturnToPrevious)
            {
                Return();
                return;
            }
            ISoftMenu menu = info.Instance ?? Create(info.PanelType, info.Args, data);
            EventHandler<PanelInfoCreatedEventArgs> handler = PanelInfoCreated;
            if (handler != null && info.Instance == null)
            {
                handler(null, new PanelInfoCreatedEventArgs(menu as SoftPanelInfo));
            }
            if (CurrentMenu != null)
            {
                CurrentMenu.Deactivate();
            }
            s_stack.Add(menu);
            menu.Activate();
        }

        public static ISoftMenu Create(Type type, object[] args, IDataDictionary data)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            bool withArgs = args != null || type.GetConstructor(flags, null, new[] { typeof(IDataDictionary) }, null) == null;
            object[] ctorArgs = withArgs ? new object[] { data, args } : new object[] { data };
            return (ISoftMenu)Activator.CreateInstance(type, flags, null, ctorArgs, CultureInfo.InvariantCulture);
        }

        public static void Return()
        {
            if (s_stack.Count > 1)
            {
                CurrentMenu.Deactivate();
                s_stack.RemoveAt(s_stack.Count - 1);
                CurrentMenu.Activate();
            }
        }

        /// <summary>Presses a key of the menu on show, found by its label, its two labels or its name.</summary>
        public static bool Press(string label)
        {
            ISoftMenu menu = CurrentMenu;
            ISoftKeyInfo key = menu == null ? null : FindKey(menu, label);
            if (key == null)
            {
                return false;
            }
            Press(key);
            return true;
        }

        public static ISoftKeyInfo FindKey(ISoftMenu menu, string label)
        {
            List<ISoftKeyInfo> keys = menu.SoftKeys.Where(k => k.Visible).ToList();
            Func<ISoftKeyInfo, string>[] names =
            {
                k => (k.LabelText1 + " " + k.LabelText2).Trim(),
                k => (k.LabelText1 + " " + k.SupplementalText).Trim(),
                k => k.LabelText1,
                k => k.Name,
            };
            foreach (Func<ISoftKeyInfo, string> name in names)
            {
                List<ISoftKeyInfo> found = keys.Where(k => string.Equals(name(k), label, StringComparison.OrdinalIgnoreCase)).ToList();
                if (found.Count == 1)
                {
                    return found[0];
                }
            }
            return null;
        }

        public static void Press(ISoftKeyInfo key)
        {
            if (!key.Visible || !key.Enabled || key.KeyState == SoftKeyStates.Disabled)
            {
                return;
            }
            ISoftMenu menu = CurrentMenu;
            SoftKeyInfo info = (SoftKeyInfo)key;
            info.OnClick();
            if (info.Group != null)
            {
                info.Group.Select(info);
            }
            info.Rotate();
            if (info.Action != null)
            {
                info.Action.Execute();
            }
            if (info.BranchContext != null)
            {
                Open(info.BranchContext, menu == null ? null : menu.MenuData);
            }
        }
    }
}

namespace Agilent.SA.PanelFramework
{
    using Agilent.UX.Application.Interfaces;

    /// <summary>The host's own panels, one of each type, made when first asked for.</summary>
    public class AppPanelProvider
    {
        private readonly Dictionary<Type, ISoftMenu> _panels = new Dictionary<Type, ISoftMenu>();

        public ISoftMenu this[Type type]
        {
            get
            {
                ISoftMenu panel;
                if (!_panels.TryGetValue(type, out panel))
                {
                    panel = (ISoftMenu)Activator.CreateInstance(type);
                    _panels[type] = panel;
                }
                return panel;
            }
        }
    }
}

namespace Agilent.SA.Controls.SoftKeyControl
{
    using Agilent.SA.Application;

    /// <summary>One key class for every kind of key; the kind is the interface it was made for.</summary>
    public class SoftKeyInfo : IOneOfNSelectionSoftKeyInfo, IOneOfNSelectionBranchSoftKeyInfo, IOneOfNFanoutSoftKeyInfo,
        IOneOfNBranchSoftKeyInfo, IActiveFunctionSoftKeyInfo, IActiveOneOfNSelectionSoftKeyInfo, IBranchSoftKeyInfo,
        IRotarySoftKeyInfo, IImmediateActionSoftKeyInfo
    {
        private readonly List<KeyValuePair<string, object>> _elements = new List<KeyValuePair<string, object>>();
        private object _style;
        private List<object> _fanoutValues;

        public SoftKeyInfo(Type kind)
        {
            Kind = kind;
            Visible = true;
            Enabled = true;
        }

        public Type Kind { get; private set; }
        public string Name { get; set; }
        public string LabelText1 { get; set; }
        public string LabelText2 { get; set; }
        public string SupplementalText { get; set; }
        public string SupplementalText2 { get; set; }
        public string Readback1 { get; set; }
        public int HelpContext { get; set; }
        public int Position { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool UserEnabled { get; set; }
        public SoftKeyStates KeyState { get; set; }
        public object ButtonData { get; set; }
        public SoftPanelActivationInfo BranchContext { get; set; }
        public IEnumParameter SelectedEnumParameter { get; set; }
        public IParameter SelectedDataParameter { get; set; }
        public IBooleanParameter SelectedBooleanParameter { get; set; }
        public ImmediateAction Action { get; set; }
        public event EventHandler Click;

        internal OneOfNInfoList Group { get; set; }
        internal ISoftMenu Owner { get; set; }

        ImmediateActionStyle IOneOfNSelectionSoftKeyInfo.ButtonStyle { get { return (ImmediateActionStyle)(_style ?? 0); } set { _style = value; } }
        ImmediateActionStyle IImmediateActionSoftKeyInfo.ButtonStyle { get { return (ImmediateActionStyle)(_style ?? 0); } set { _style = value; } }
        BranchStyle IOneOfNSelectionBranchSoftKeyInfo.ButtonStyle { get { return (BranchStyle)(_style ?? 0); } set { _style = value; } }
        BranchStyle IOneOfNFanoutSoftKeyInfo.ButtonStyle { get { return (BranchStyle)(_style ?? 0); } set { _style = value; } }
        BranchStyle IBranchSoftKeyInfo.ButtonStyle { get { return (BranchStyle)(_style ?? 0); } set { _style = value; } }
        OneOfNBranchStyle IOneOfNBranchSoftKeyInfo.ButtonStyle { get { return (OneOfNBranchStyle)(_style ?? 0); } set { _style = value; } }
        ActiveFunctionStyle IActiveFunctionSoftKeyInfo.ButtonStyle { get { return (ActiveFunctionStyle)(_style ?? 0); } set { _style = value; } }
        ActiveOneOfNSelectionStyle IActiveOneOfNSelectionSoftKeyInfo.ButtonStyle { get { return (ActiveOneOfNSelectionStyle)(_style ?? 0); } set { _style = value; } }
        RotaryStyle IRotarySoftKeyInfo.ButtonStyle { get { return (RotaryStyle)(_style ?? 0); } set { _style = value; } }

        public bool Selected { get { return Group != null && Group.IsSelected(this); } }

        public string Readback
        {
            get
            {
                if (SelectedEnumParameter != null)
                {
                    return EnumNames.Gui(SelectedEnumParameter.Value);
                }
                if (SelectedDataParameter != null)
                {
                    IDoubleParameter number = SelectedDataParameter as IDoubleParameter;
                    return number != null ? (number.Value.ToString("G6", CultureInfo.InvariantCulture) + " " + number.Unit).Trim() : Convert.ToString(SelectedDataParameter.ObjectValue, CultureInfo.InvariantCulture);
                }
                if (SelectedBooleanParameter != null)
                {
                    return string.Join("|", _elements.Select(e => Equals(e.Value, SelectedBooleanParameter.Value) ? "[" + e.Key + "]" : e.Key).ToArray());
                }
                return Readback1 == null ? null : Readback1.Trim();
            }
        }

        public void AddElement(string label, object value)
        {
            _elements.Add(new KeyValuePair<string, object>(label, value));
        }

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        /// <summary>A rotary key moves its parameter on to the next element.</summary>
        internal void Rotate()
        {
            if (SelectedBooleanParameter != null && _elements.Count > 0)
            {
                int index = _elements.FindIndex(e => Equals(e.Value, SelectedBooleanParameter.Value));
                SelectedBooleanParameter.Value = (bool)_elements[(index + 1) % _elements.Count].Value;
            }
        }

        /// <summary>The values that the menu a fanout key opens offers.</summary>
        internal List<object> FanoutValues()
        {
            if (_fanoutValues == null)
            {
                _fanoutValues = new List<object>();
                if (BranchContext != null && BranchContext.PanelType != null)
                {
                    ISoftMenu menu = PanelBase.Create(BranchContext.PanelType, BranchContext.Args, Owner == null ? null : Owner.MenuData);
                    _fanoutValues.AddRange(menu.OneOfNInfoListCollection.SelectMany(l => l.Keys).Select(k => k.ButtonData).Where(v => v != null));
                }
            }
            return _fanoutValues;
        }
    }
}

namespace Agilent.UX.SoftKeyControl
{
    using System.Text;

    /// <summary>Writes a menu as text: title, then a line a key with its readback and state.</summary>
    public static class SoftKeyMenuText
    {
        public static string Describe(ISoftMenu menu)
        {
            if (menu == null)
            {
                return "(no menu)";
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine("== " + menu.Title + " ==");
            for (int i = 0; i < menu.SoftKeys.Count; i++)
            {
                if (menu.PageBreaks.Contains(i))
                {
                    text.AppendLine("  --- more ---");
                }
                ISoftKeyInfo key = menu.SoftKeys[i];
                string label = string.Join(" ", new[] { key.LabelText1, key.LabelText2, key.SupplementalText, key.SupplementalText2 }.Where(s => !string.IsNullOrEmpty(s)).ToArray());
                List<string> marks = new List<string>();
                if (key.Selected || key.KeyState == SoftKeyStates.On) marks.Add("selected");
                if (!key.Enabled || key.KeyState == SoftKeyStates.Disabled) marks.Add("disabled");
                if (!key.Visible) marks.Add("hidden");
                string readback = key.Readback;
                text.AppendLine(string.Format("  [{0}]{1}{2}", label,
                    string.IsNullOrEmpty(readback) ? "" : " = " + readback,
                    marks.Count == 0 ? "" : " (" + string.Join(", ", marks.ToArray()) + ")"));
            }
            return text.ToString();
        }
    }
}
