// Stand-in storage array (not the real device): writes its TalteNia state objects as the Tcl
// lists the array sends, at the positions of the field layout it announces in gettpdinterface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TalteNia;

namespace ArrayStub
{
    public static class TclWriter
    {
        class Field
        {
            public PropertyInfo Prop;
            public CalvivoTclFieldAttribute Attr;
        }

        // interface name -> field name -> position
        static readonly Dictionary<string, Dictionary<string, int>> Layout = new Dictionary<string, Dictionary<string, int>>();

        static TclWriter()
        {
            var next = new Dictionary<string, int>(); // "interface|group" -> next free position
            foreach (Type t in typeof(ResponseHeader).Assembly.GetTypes().OrderBy(t => t.FullName))
            {
                string iface = InterfaceOf(t);
                if (iface == null || t.IsAbstract || iface == "getdateInd")
                    continue; // the client adds getdateInd itself
                Dictionary<string, int> d;
                if (!Layout.TryGetValue(iface, out d))
                    Layout[iface] = d = new Dictionary<string, int>();
                bool port = typeof(InServHostPort).IsAssignableFrom(t);
                foreach (Field f in FieldsOf(t).OrderBy(f => Consumes(f) ? 1 : 0))
                {
                    string name = f.Attr.CalvivoTclFieldName;
                    if (d.ContainsKey(name))
                        continue;
                    if (port && name == "type")
                    {
                        d[name] = 0; // a host port list starts with its tag, fc or iscsi
                        continue;
                    }
                    int i = name.IndexOf(',');
                    string key = iface + "|" + (i < 0 ? "" : name.Substring(0, i));
                    int pos;
                    if (!next.TryGetValue(key, out pos))
                        pos = port ? 1 : 0;
                    d[name] = pos;
                    next[key] = pos + (f.Attr.CalvivoTclFieldType == CalvivoTclInterfaceFieldType.FixedLengthInlineArrayOfTclLists ? f.Attr.MaxNumElements : 1);
                }
            }
        }

        static bool Consumes(Field f)
        {
            switch (f.Attr.CalvivoTclFieldType)
            {
                case CalvivoTclInterfaceFieldType.VariableLengthInlineTclListOfTclLists:
                case CalvivoTclInterfaceFieldType.SpecialField_GetHostPStart:
                case CalvivoTclInterfaceFieldType.SpecialField_GetVVCpgList:
                case CalvivoTclInterfaceFieldType.SpecialField_GetRCopyGroupVvData:
                    return true;
            }
            return false;
        }

        static string InterfaceOf(Type t)
        {
            var a = (CalvivoTclInterfaceAttribute)Attribute.GetCustomAttribute(t, typeof(CalvivoTclInterfaceAttribute), false);
            return a == null ? null : a.CalvivoTclInterfaceName;
        }

        static IEnumerable<Field> FieldsOf(Type t)
        {
            foreach (PropertyInfo p in t.GetProperties())
            {
                var attrs = (CalvivoTclFieldAttribute[])p.GetCustomAttributes(typeof(CalvivoTclFieldAttribute), false);
                if (attrs.Length != 1)
                    continue;
                if (attrs[0].CalvivoTclFieldType == CalvivoTclInterfaceFieldType.Scalar && p.PropertyType != typeof(string))
                    continue; // not read from the list
                yield return new Field { Prop = p, Attr = attrs[0] };
            }
        }

        /// <summary>The gettpdinterface reply: {name {{field pos} ...}} for every interface.</summary>
        public static string Interfaces()
        {
            var sb = new StringBuilder();
            foreach (var i in Layout.OrderBy(kv => kv.Key))
                sb.Append("{" + i.Key + " {" + string.Join(" ", i.Value.Select(kv => "{" + kv.Key + " " + kv.Value + "}")) + "}} ");
            return sb.ToString().TrimEnd();
        }

        public static string Word(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "{}";
            return s.Any(c => char.IsWhiteSpace(c) || c == '{' || c == '}') && !(s.StartsWith("{") && s.EndsWith("}")) ? "{" + s + "}" : s;
        }

        public static string List(IEnumerable items)
        {
            if (items == null)
                return "{}";
            return "{" + string.Join(" ", items.Cast<object>().Select(Write)) + "}";
        }

        /// <summary>One object as a Tcl list, its fields at their announced positions.</summary>
        public static string Write(object o)
        {
            if (o == null)
                return "{}";
            if (o is string)
                return Word((string)o);
            Type t = o.GetType();
            Dictionary<string, int> d = Layout[InterfaceOf(t)];
            var slots = new SortedDictionary<int, string>();
            foreach (Field f in FieldsOf(t))
            {
                int i = d[f.Attr.CalvivoTclFieldName];
                object v = f.Prop.GetValue(o, null);
                switch (f.Attr.CalvivoTclFieldType)
                {
                    case CalvivoTclInterfaceFieldType.Scalar:
                        slots[i] = (o is InServHostPort && f.Attr.CalvivoTclFieldName == "type") ? (o is InServHostFcPort ? "fc" : "iscsi") : Word((string)v);
                        break;
                    case CalvivoTclInterfaceFieldType.TclList:
                        slots[i] = Write(v);
                        break;
                    case CalvivoTclInterfaceFieldType.TclListOfTclLists:
                    case CalvivoTclInterfaceFieldType.ArrayList:
                        slots[i] = List((IEnumerable)v);
                        break;
                    case CalvivoTclInterfaceFieldType.FixedLengthInlineArrayOfTclLists:
                        var items = ((IEnumerable)v ?? new object[0]).Cast<object>().ToList();
                        for (int k = 0; k < f.Attr.MaxNumElements; k++)
                            slots[i + k] = k < items.Count ? Write(items[k]) : "{}";
                        break;
                    case CalvivoTclInterfaceFieldType.SpecialField_GetRCopyGroupVvData:
                        i = 1;
                        goto default;
                    default:
                        foreach (object item in (IEnumerable)v ?? new object[0])
                            slots[i++] = Write(item);
                        break;
                }
            }
            int count = slots.Count == 0 ? 0 : slots.Keys.Max() + 1;
            return "{" + string.Join(" ", Enumerable.Range(0, count).Select(k => slots.ContainsKey(k) ? slots[k] : "{}")) + "}";
        }
    }
}
