// Stand-in for the host platform's parameter and data dictionary library: parameters with
// values, defaults, enable states and change events; enum parameters with per-member enable
// states; arrays and list parameters; the dictionary that a mode and its measurements share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.Ccl.Api;

namespace Keysight.SA.Data
{
    public enum SaveRecallTypes { SaveRecallAlways, NoSaveRecall }

    public interface IParameter
    {
        string Key { get; set; }
        bool Enabled { get; set; }
        SaveRecallTypes SaveRecallType { get; set; }
        object ObjectValue { get; set; }
        event EventHandler ValueChanged;
        /// <summary>Restores the default value.</summary>
        void Preset();
    }

    public interface IParameter<T> : IParameter
    {
        T Value { get; set; }
        T DefaultValue { get; set; }
    }

    public interface IBooleanParameter : IParameter<bool> { }
    public interface IOnOffParameter : IBooleanParameter { }
    public interface IDoubleParameter : IParameter<double>
    {
        double Min { get; }
        double Max { get; }
        string Unit { get; }
    }
    public interface IFrequencyParameter : IDoubleParameter { }
    public interface ITimeParameter : IDoubleParameter { }
    public interface IRelativeAmplitudeParameter : IDoubleParameter { }
    public interface IListParameter : IParameter<ListValue> { }

    public interface IEnumParameter : IParameter<object>
    {
        Type EnumType { get; }
        bool WrapAround { get; set; }
        EnumMemberInfo GetEnumMemberInfo(object member);
    }

    public interface IParameterArray<T> where T : IParameter
    {
        int Size { get; }
        T this[int index] { get; }
    }
    public interface IEnumParameterArray : IParameterArray<IEnumParameter> { }
    public interface ITimeParameterArray : IParameterArray<ITimeParameter> { }
    public interface IBooleanParameterArray : IParameterArray<IBooleanParameter> { }

    /// <summary>Enable state and refusal message of one member of an enum parameter.</summary>
    public class EnumMemberInfo
    {
        public EnumMemberInfo() { Enabled = true; }
        public bool Enabled { get; set; }
        public string DisabledErrorMessage { get; set; }
    }

    /// <summary>Base of everything that the SCPI factories publish under a key.</summary>
    public abstract class ScpiFactoryObject
    {
        public string Key { get; set; }
        public string DisabledErrorMessage { get; set; }
    }

    public class Parameter<T> : ScpiFactoryObject, IParameter<T>
    {
        private T _value;
        private T _default;
        private bool _enabled = true;

        public Parameter() { }

        public Parameter(string key, T defaultValue)
        {
            Key = key;
            _default = _value = defaultValue;
        }

        public event EventHandler ValueChanged;

        public SaveRecallTypes SaveRecallType { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public virtual T DefaultValue
        {
            get { return _default; }
            set { _default = value; }
        }

        public virtual T Value
        {
            get { return _value; }
            set
            {
                if (Accepts(value))
                {
                    SetValue(value);
                }
            }
        }

        object IParameter.ObjectValue
        {
            get { return Value; }
            set { Value = (T)Convert(value); }
        }

        /// <summary>Whether a new value may be taken; a refusal posts its own message.</summary>
        protected virtual bool Accepts(T value)
        {
            return true;
        }

        protected virtual object Convert(object value)
        {
            return value;
        }

        protected void SetValue(T value)
        {
            if (!EqualityComparer<T>.Default.Equals(_value, value))
            {
                _value = value;
                EventHandler handler = ValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public virtual void Preset()
        {
            SetValue(_default);
        }

        public override string ToString()
        {
            return System.Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class BooleanParameter : Parameter<bool>, IOnOffParameter
    {
        public BooleanParameter() { }
        public BooleanParameter(string key, bool defaultValue) : base(key, defaultValue) { }
    }

    public class DoubleParameter : Parameter<double>, IFrequencyParameter, ITimeParameter, IRelativeAmplitudeParameter
    {
        public DoubleParameter(string key, double defaultValue, double min, double max, string unit)
            : base(key, defaultValue)
        {
            Min = min;
            Max = max;
            Unit = unit;
        }

        public double Min { get; private set; }
        public double Max { get; private set; }
        public string Unit { get; private set; }

        protected override object Convert(object value)
        {
            return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override double Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Min, Math.Min(Max, value)); }
        }
    }

    public class EnumParameter<T> : Agilent.SA.FrameworkCore.EnumParameter where T : struct
    {
        public EnumParameter(bool enabled, string key) : base(typeof(T))
        {
            Enabled = enabled;
            Key = key;
        }

        public IFormatProvider FormatProvider { get; set; }
    }

    public class ListParameter : Parameter<ListValue>, IListParameter
    {
        public ListParameter(string key, ListValue defaultValue) : base(key, defaultValue) { }
    }

    public class ParameterArray<T> : ScpiFactoryObject, IEnumParameterArray, ITimeParameterArray, IBooleanParameterArray where T : IParameter
    {
        private readonly T[] _items;

        public ParameterArray(string key, params T[] items)
        {
            Key = key;
            _items = items;
        }

        public int Size { get { return _items.Length; } }

        public T this[int index] { get { return _items[index]; } }

        IEnumParameter IParameterArray<IEnumParameter>.this[int index] { get { return (IEnumParameter)_items[index]; } }
        ITimeParameter IParameterArray<ITimeParameter>.this[int index] { get { return (ITimeParameter)_items[index]; } }
        IBooleanParameter IParameterArray<IBooleanParameter>.this[int index] { get { return (IBooleanParameter)_items[index]; } }

        public IEnumerable<IParameter> Items { get { return _items.Cast<IParameter>(); } }
    }

    /// <summary>A list value: a typed array of elements.</summary>
    public class ListValue
    {
        private readonly Array _values;

        public ListValue(Array values)
        {
            _values = values ?? new object[0];
        }

        public int Length { get { return _values.Length; } }

        public object this[int index] { get { return _values.GetValue(index); } }

        public override bool Equals(object obj)
        {
            ListValue other = obj as ListValue;
            return other != null && _values.Cast<object>().SequenceEqual(other._values.Cast<object>());
        }

        public override int GetHashCode()
        {
            return _values.Length;
        }
    }

    /// <summary>An action that a key or a SCPI command runs.</summary>
    public class ImmediateAction : ScpiFactoryObject
    {
        private readonly Delegate _action;

        public ImmediateAction() { }

        public ImmediateAction(Delegate action)
        {
            _action = action;
        }

        public event EventHandler Executed;

        public void Execute()
        {
            if (_action != null)
            {
                _action.DynamicInvoke();
            }
            EventHandler handler = Executed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace Agilent.SA.FrameworkCore
{
    using Agilent.SA.Application;
    using Keysight.SA.Data;

    /// <summary>An enum parameter: a member that is disabled is refused with its message.</summary>
    public class EnumParameter : Parameter<object>, IEnumParameter
    {
        private readonly Dictionary<object, EnumMemberInfo> _members = new Dictionary<object, EnumMemberInfo>();

        public EnumParameter(Type enumType)
        {
            EnumType = enumType;
            foreach (object member in Enum.GetValues(enumType))
            {
                _members[member] = new EnumMemberInfo();
            }
            DefaultValue = Enum.GetValues(enumType).GetValue(0);
            SetValue(DefaultValue);
        }

        public Type EnumType { get; private set; }

        public bool WrapAround { get; set; }

        public EnumMemberInfo GetEnumMemberInfo(object member)
        {
            EnumMemberInfo info;
            return _members.TryGetValue(Enum.ToObject(EnumType, member), out info) ? info : null;
        }

        protected override object Convert(object value)
        {
            return value == null ? null : Enum.ToObject(EnumType, value);
        }

        protected override bool Accepts(object value)
        {
            EnumMemberInfo info = value == null ? null : GetEnumMemberInfo(value);
            if (info == null)
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.IllegalParameterValue, Key);
                return false;
            }
            if (!info.Enabled)
            {
                InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(ScpiStatusNumber.SettingsConflict, info.DisabledErrorMessage);
                return false;
            }
            return true;
        }

        public override object Value
        {
            get { return base.Value; }
            set { base.Value = Convert(value); }
        }

        public override object DefaultValue
        {
            get { return base.DefaultValue; }
            set { base.DefaultValue = Convert(value); }
        }

        public override string ToString()
        {
            return EnumNames.Gui(Value);
        }
    }
}

namespace Agilent.SA.InstInterfaces
{
    using Keysight.SA.Data;

    public interface IDataDictionary
    {
        object this[string key] { get; set; }
        bool Contains(string key);
        void Add(string key, object value);
        /// <summary>The entry under the key, or null when it is missing or of another type.</summary>
        T SafeGet<T>(string key);
        object SafeGet(string key);
        IEnumerable<string> Keys { get; }
    }

    public interface IDataContainer
    {
        IDataDictionary DataDictionary { get; }
    }

    /// <summary>A dictionary of named entries; a missing key is looked up in the parent, if any.</summary>
    public class DataDictionary : IDataDictionary
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();
        private readonly IDataDictionary _parent;

        public DataDictionary() { }

        public DataDictionary(IDataDictionary parent)
        {
            _parent = parent;
        }

        public object this[string key]
        {
            get
            {
                object value;
                if (_entries.TryGetValue(key, out value))
                {
                    return value;
                }
                return _parent != null ? _parent[key] : null;
            }
            set { _entries[key] = value; }
        }

        public bool Contains(string key)
        {
            return _entries.ContainsKey(key) || (_parent != null && _parent.Contains(key));
        }

        public void Add(string key, object value)
        {
            _entries.Add(key, value);
        }

        public T SafeGet<T>(string key)
        {
            object value = key == null ? null : this[key];
            return value is T ? (T)value : default(T);
        }

        public object SafeGet(string key)
        {
            return this[key];
        }

        /// <summary>This dictionary's own keys, without its parent's.</summary>
        public IEnumerable<string> Keys { get { return _entries.Keys; } }
    }
}

namespace Agilent.SA.Utils
{
    public static class HashtableExtensions
    {
        /// <summary>The entry under the key, or the type's default when it is missing or of another type.</summary>
        public static T SafeGet<T>(this Hashtable table, string key)
        {
            object value = table == null ? null : table[key];
            return value is T ? (T)value : default(T);
        }
    }
}
