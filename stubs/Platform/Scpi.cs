// Stand-in for the host platform's SCPI engine: a tree of nodes with long and short mnemonics
// and optional parts, commands and queries with typed parameters, and a small parser that runs
// typed lines against the tree. Errors go to the message service's error queue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Agilent.SA.Application;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI.UIAdapters;

namespace Keysight.Ccl.Api
{
    public enum ScpiStatusNumber
    {
        NoError = 0,
        SettingsConflict = -221,
        DataOutOfRange = -222,
        IllegalParameterValue = -224,
        UndefinedHeader = -113,
        UnexpectedNumberOfParameters = -115,
        MissingParameter = -109,
        DataTypeError = -104,
        InvalidSuffix = -131,
        FileNameNotFound = -256,
        ExecutionError = -200,
    }

    public static class ScpiStatusText
    {
        public static string Of(ScpiStatusNumber number)
        {
            switch (number)
            {
                case ScpiStatusNumber.NoError: return "No error";
                case ScpiStatusNumber.SettingsConflict: return "Settings conflict";
                case ScpiStatusNumber.DataOutOfRange: return "Data out of range";
                case ScpiStatusNumber.IllegalParameterValue: return "Illegal parameter value";
                case ScpiStatusNumber.UndefinedHeader: return "Undefined header";
                case ScpiStatusNumber.UnexpectedNumberOfParameters: return "Unexpected number of parameters";
                case ScpiStatusNumber.MissingParameter: return "Missing parameter";
                case ScpiStatusNumber.DataTypeError: return "Data type error";
                case ScpiStatusNumber.InvalidSuffix: return "Invalid suffix";
                case ScpiStatusNumber.FileNameNotFound: return "File name not found";
                default: return "Execution error";
            }
        }
    }

    public class ScpiException : Exception
    {
        public ScpiException(ScpiStatusNumber number, string detail = null) : base(detail ?? ScpiStatusText.Of(number))
        {
            Number = number;
            Detail = detail;
        }

        public ScpiStatusNumber Number { get; private set; }

        /// <summary>The text that follows the error's own, or null.</summary>
        public string Detail { get; private set; }
    }
}

namespace Keysight.Ccl.Api.UI.UIAdapters
{
    using Keysight.Ccl.Api;

    public interface IStepProvider
    {
        double Step(double value);
    }

    public class LinearSequenceProvider : IStepProvider
    {
        private readonly double _step;

        public LinearSequenceProvider(double step) { _step = step; }

        public double Step(double value) { return _step; }
    }

    public class Accuracy
    {
        public Accuracy(int digits) { Digits = digits; }
        public int Digits { get; private set; }
    }

    public static class AccuracyFactory
    {
        public static Accuracy Relative(int digits) { return new Accuracy(digits); }
    }

    /// <summary>The value that a SCPI parameter fills and a UI action reads.</summary>
    public abstract class DataElement
    {
        public object Value { get; set; }
    }

    public class NumericDataElement : DataElement
    {
        public NumericDataElement(double def, double min, double max, string unit)
        {
            Value = Default = def;
            Min = min;
            Max = max;
            Unit = unit;
        }

        public double Default { get; private set; }
        public double Min { get; private set; }
        public double Max { get; private set; }
        public string Unit { get; private set; }
        public IStepProvider StepProvider { get; set; }
    }

    public class TimeDataElement : NumericDataElement
    {
        public TimeDataElement(double def, Accuracy accuracy, double min, double max) : base(def, min, max, "s") { }
    }

    public class EnumDataElement : DataElement
    {
        public EnumDataElement(Enum def) { Value = def; EnumType = def.GetType(); }
        public Type EnumType { get; private set; }
    }

    public class BooleanDataElement : DataElement
    {
        public BooleanDataElement(bool def) { Value = def; }
    }

    public class StringDataElement : DataElement
    {
        public StringDataElement(string def) { Value = def; }
    }
}

namespace Keysight.Ccl.Api.UI
{
    /// <summary>Runs a delegate with the values of its data elements.</summary>
    public class CommandUIAction
    {
        private readonly Delegate _action;
        private readonly DataElement[] _elements;

        public CommandUIAction(Delegate action, object context, params DataElement[] elements)
        {
            _action = action;
            _elements = elements;
        }

        public void Execute()
        {
            _action.DynamicInvoke(_elements.Select(e => e.Value).ToArray());
        }
    }

    /// <summary>Runs a delegate whose out parameters fill its data elements.</summary>
    public class QueryUIAction
    {
        private readonly Delegate _action;
        private readonly DataElement[] _elements;

        public QueryUIAction(Delegate action, object context, params DataElement[] elements)
        {
            _action = action;
            _elements = elements;
        }

        public void Execute()
        {
            object[] args = new object[_elements.Length];
            _action.DynamicInvoke(args);
            for (int i = 0; i < args.Length; i++)
            {
                _elements[i].Value = args[i];
            }
        }
    }
}

namespace Keysight.Ccl.Api.UI.Scpi
{
    using Keysight.Ccl.Api;

    public enum QueryParameterValue { None, Min, Max, Default }

    /// <summary>Token parsing and answer formatting shared by all parameters.</summary>
    public static class ScpiFormat
    {
        public static bool MatchesMnemonic(string mnemonic, string token)
        {
            string shortForm = new string(mnemonic.Where(c => char.IsUpper(c) || char.IsDigit(c) || c == '*' || c == '?').ToArray());
            return string.Equals(token, mnemonic, StringComparison.OrdinalIgnoreCase)
                || string.Equals(token, shortForm, StringComparison.OrdinalIgnoreCase);
        }

        public static string ShortForm(string mnemonic)
        {
            string shortForm = new string(mnemonic.Where(c => char.IsUpper(c) || char.IsDigit(c)).ToArray());
            return shortForm.Length > 0 ? shortForm : mnemonic.ToUpperInvariant();
        }

        public static QueryParameterValue Keyword(string token)
        {
            if (MatchesMnemonic("MINimum", token)) return QueryParameterValue.Min;
            if (MatchesMnemonic("MAXimum", token)) return QueryParameterValue.Max;
            if (MatchesMnemonic("DEFault", token)) return QueryParameterValue.Default;
            return QueryParameterValue.None;
        }

        public static double ParseNumber(string token)
        {
            string t = token.Trim();
            int end = t.Length;
            while (end > 0 && char.IsLetter(t[end - 1]))
            {
                end--;
            }
            double value;
            if (!double.TryParse(t.Substring(0, end).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ScpiException(ScpiStatusNumber.DataTypeError);
            }
            switch (t.Substring(end).ToUpperInvariant())
            {
                case "": case "HZ": case "S": case "DB": case "DBM": case "V": return value;
                case "KHZ": return value * 1e3;
                case "MHZ": return value * 1e6;
                case "GHZ": return value * 1e9;
                case "MS": return value * 1e-3;
                case "US": return value * 1e-6;
                case "NS": return value * 1e-9;
                default: throw new ScpiException(ScpiStatusNumber.InvalidSuffix);
            }
        }

        public static double ParseNumber(string token, double min, double max, double def, bool defaultEnabled)
        {
            switch (Keyword(token))
            {
                case QueryParameterValue.Min: return min;
                case QueryParameterValue.Max: return max;
                case QueryParameterValue.Default:
                    if (defaultEnabled)
                    {
                        return def;
                    }
                    break;
            }
            double value = ParseNumber(token);
            if (value < min || value > max)
            {
                throw new ScpiException(ScpiStatusNumber.DataOutOfRange);
            }
            return value;
        }

        public static bool ParseBool(string token)
        {
            switch (token.Trim().ToUpperInvariant())
            {
                case "ON": case "1": return true;
                case "OFF": case "0": return false;
                default: throw new ScpiException(ScpiStatusNumber.IllegalParameterValue);
            }
        }

        public static object ParseEnum(Type enumType, string token)
        {
            foreach (object member in Enum.GetValues(enumType))
            {
                if (MatchesMnemonic(EnumNames.Scpi(member), token.Trim()))
                {
                    return member;
                }
            }
            throw new ScpiException(ScpiStatusNumber.IllegalParameterValue);
        }

        public static string ParseString(string token)
        {
            string t = token.Trim();
            if (t.Length >= 2 && (t[0] == '"' || t[0] == '\'') && t[t.Length - 1] == t[0])
            {
                return t.Substring(1, t.Length - 2);
            }
            throw new ScpiException(ScpiStatusNumber.DataTypeError);
        }

        public static string Format(object value)
        {
            if (value == null) return "";
            if (value is bool) return (bool)value ? "1" : "0";
            if (value is Enum) return ShortForm(EnumNames.Scpi(value));
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is string) return "\"" + value + "\"";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public abstract class ScpiParameter
    {
        protected ScpiParameter(DataElement element) { Element = element; }

        public DataElement Element { get; private set; }

        public bool IsOptional { get; set; }

        public abstract void Parse(string token);

        public virtual string Format() { return ScpiFormat.Format(Element.Value); }
    }

    public class EnumParameter : ScpiParameter
    {
        public EnumParameter(EnumDataElement element) : base(element) { }

        public override void Parse(string token)
        {
            Element.Value = ScpiFormat.ParseEnum(((EnumDataElement)Element).EnumType, token);
        }
    }

    public class BoolParameter : ScpiParameter
    {
        public BoolParameter(BooleanDataElement element) : base(element) { }

        public override void Parse(string token) { Element.Value = ScpiFormat.ParseBool(token); }
    }

    public class StringParameter : ScpiParameter
    {
        public StringParameter(StringDataElement element) : base(element) { }

        public override void Parse(string token) { Element.Value = ScpiFormat.ParseString(token); }
    }

    public class ScpiNumericParameter : ScpiParameter
    {
        public ScpiNumericParameter(NumericDataElement element) : base(element) { }

        public bool DefaultEnabled { get; set; }

        public override void Parse(string token)
        {
            NumericDataElement e = (NumericDataElement)Element;
            Element.Value = ScpiFormat.ParseNumber(token, e.Min, e.Max, e.Default, DefaultEnabled);
        }
    }

    public class ScpiCommand
    {
        private readonly ScpiParameter[] _parameters;
        private readonly CommandUIAction _action;
        private readonly Action<IList<string>> _handler;

        public ScpiCommand(ScpiParameter[] parameters, CommandUIAction action)
        {
            _parameters = parameters ?? new ScpiParameter[0];
            _action = action;
        }

        /// <summary>A command that takes its raw tokens.</summary>
        public ScpiCommand(Action<IList<string>> handler)
        {
            _handler = handler;
        }

        public void Execute(IList<string> tokens)
        {
            if (_handler != null)
            {
                _handler(tokens);
                return;
            }
            int required = _parameters.Count(p => !p.IsOptional);
            if (tokens.Count < required)
            {
                throw new ScpiException(ScpiStatusNumber.MissingParameter);
            }
            if (tokens.Count > _parameters.Length)
            {
                throw new ScpiException(ScpiStatusNumber.UnexpectedNumberOfParameters);
            }
            for (int i = 0; i < tokens.Count; i++)
            {
                _parameters[i].Parse(tokens[i]);
            }
            _action.Execute();
        }
    }

    public class ScpiQuery
    {
        private readonly QueryUIAction _action;
        private readonly ScpiParameter[] _results;
        private readonly Func<IList<string>, string> _handler;

        public ScpiQuery(ScpiParameter[] queryParameters, QueryUIAction action, ScpiParameter[] results)
        {
            _action = action;
            _results = results ?? new ScpiParameter[0];
        }

        /// <summary>A query that takes its raw tokens and gives its answer, or null for none.</summary>
        public ScpiQuery(Func<IList<string>, string> handler)
        {
            _handler = handler;
        }

        public string Execute(IList<string> tokens)
        {
            if (_handler != null)
            {
                return _handler(tokens);
            }
            if (tokens.Count > 0)
            {
                throw new ScpiException(ScpiStatusNumber.UnexpectedNumberOfParameters);
            }
            _action.Execute();
            return string.Join(",", _results.Select(r => r.Format()).ToArray());
        }
    }

    public class ScpiNode
    {
        private readonly List<ScpiNode> _children = new List<ScpiNode>();

        public ScpiNode(string name) : this(name, null, null) { }

        public ScpiNode(string name, ScpiCommand command) : this(name, command, null) { }

        public ScpiNode(string name, ScpiCommand command, ScpiQuery query)
        {
            Name = name;
            Command = command;
            Query = query;
        }

        public string Name { get; private set; }
        public bool IsOptional { get; set; }
        public ScpiCommand Command { get; set; }
        public ScpiQuery Query { get; set; }
        public IList<ScpiNode> Children { get { return _children; } }

        public void AddChild(ScpiNode child)
        {
            _children.Add(child);
        }

        public ScpiNode FindChild(string name)
        {
            return _children.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Matches(string token)
        {
            return ScpiFormat.MatchesMnemonic(Name, token);
        }

        /// <summary>Splits "[:SENSe]:FEED:DATA" into (mnemonic, optional) parts.</summary>
        public static IList<KeyValuePair<string, bool>> ParsePath(string path)
        {
            List<KeyValuePair<string, bool>> parts = new List<KeyValuePair<string, bool>>();
            int i = 0;
            while (i < path.Length)
            {
                bool optional = path[i] == '[';
                int end = optional ? path.IndexOf(']', i) : path.IndexOfAny(new[] { ':', '[' }, i + 1);
                string part = optional ? path.Substring(i + 1, end - i - 1) : path.Substring(i, (end < 0 ? path.Length : end) - i);
                part = part.TrimStart(':');
                if (part.Length > 0)
                {
                    parts.Add(new KeyValuePair<string, bool>(part, optional));
                }
                i = end < 0 ? path.Length : (optional ? end + 1 : end);
            }
            return parts;
        }
    }

    public class ScpiTree
    {
        public ScpiTree()
        {
            Root = new ScpiNode("");
        }

        public ScpiNode Root { get; private set; }

        /// <summary>The node at the path of long mnemonics, or null.</summary>
        public ScpiNode FindNode(string path)
        {
            ScpiNode node = Root;
            foreach (KeyValuePair<string, bool> part in ScpiNode.ParsePath(path))
            {
                node = node.FindChild(part.Key);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>The node at the path, created with its parents where missing.</summary>
        public ScpiNode GetOrCreateNode(string path)
        {
            return GetOrCreateNode(Root, path);
        }

        public static ScpiNode GetOrCreateNode(ScpiNode start, string path)
        {
            ScpiNode node = start;
            foreach (KeyValuePair<string, bool> part in ScpiNode.ParsePath(path))
            {
                ScpiNode child = node.FindChild(part.Key);
                if (child == null)
                {
                    child = new ScpiNode(part.Key) { IsOptional = part.Value };
                    node.AddChild(child);
                }
                node = child;
            }
            return node;
        }

        /// <summary>The node that a typed header reaches, or null.</summary>
        public ScpiNode Resolve(string header, bool query)
        {
            string[] tokens = header.TrimStart(':').Split(':');
            return Resolve(Root, tokens, 0, query);
        }

        private static ScpiNode Resolve(ScpiNode node, string[] tokens, int index, bool query)
        {
            if (index == tokens.Length)
            {
                if ((query ? node.Query != null : node.Command != null))
                {
                    return node;
                }
                foreach (ScpiNode child in node.Children.Where(c => c.IsOptional))
                {
                    ScpiNode found = Resolve(child, tokens, index, query);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
            foreach (ScpiNode child in node.Children)
            {
                ScpiNode found = child.Matches(tokens[index]) ? Resolve(child, tokens, index + 1, query) : null;
                if (found == null && child.IsOptional)
                {
                    found = Resolve(child, tokens, index, query);
                }
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Runs a typed line of ';'-separated commands; answers go to the callback.</summary>
        public void Execute(string line, Action<string> answer)
        {
            foreach (string unit in Split(line, ';'))
            {
                string text = unit.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                int space = text.IndexOfAny(new[] { ' ', '\t' });
                string header = space < 0 ? text : text.Substring(0, space);
                string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
                bool query = header.EndsWith("?");
                if (query)
                {
                    header = header.Substring(0, header.Length - 1);
                }
                List<string> tokens = rest.Length == 0 ? new List<string>() : Split(rest, ',').Select(t => t.Trim()).ToList();
                try
                {
                    ScpiNode node = Resolve(header, query);
                    if (node == null)
                    {
                        throw new ScpiException(ScpiStatusNumber.UndefinedHeader);
                    }
                    if (query)
                    {
                        string result = node.Query.Execute(tokens);
                        if (result != null)
                        {
                            answer(result);
                        }
                    }
                    else
                    {
                        node.Command.Execute(tokens);
                    }
                }
                catch (ScpiException e)
                {
                    InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(e.Number, e.Detail);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    ScpiException inner = e.InnerException as ScpiException;
                    InstrumentServiceProvider.GetService<IMessageService>().PostErrorMsg(
                        inner != null ? inner.Number : ScpiStatusNumber.ExecutionError,
                        inner != null ? inner.Detail : e.InnerException.Message);
                }
            }
        }

        private static List<string> Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }
    }
}
