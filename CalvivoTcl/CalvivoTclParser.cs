/*
 * Turns a parsed TCL list into a typed object by reflection, matching each list position to a
 * property through the field names the type's interface declares. PopulateInServObject<T> is a
 * typed wrapper over PopulateInServObjectCommon, which reads the interface name from the class
 * attribute and asks CalvivoInterfaces for each field's position. It then converts that position
 * according to the field's declared kind, recursing with a nested TclList whenever an entry is
 * itself a list of objects. ConvertTclListToDictionary and PopulateFirstLevelEmbeddedInServObject
 * form a separate, flatter path that maps interface keys to values and copies those values into
 * string properties by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CalvivoTcl
{
    using TalteNia;

	/// <summary>
    /// CALVIVO TCL Parser
	/// </summary>
    public static class CalvivoTclParser
    {
        /// <summary>
        /// The new() constraint ensures T has a public parameterless constructor, which the common
        /// method then looks up by reflection; its object result is cast back to T.
        /// </summary>
        public static T PopulateInServObject<T>(CalvivoInterfaces interfaces, TclList tclList) where T : new()
        {
            Type t = typeof(T);
            return (T)PopulateInServObjectCommon(interfaces, tclList, t);
        }
        
        /// <summary>
        /// Keys of the form "listName,field" map to entries keyed by field, with values taken from
        /// tL at that key's interface index.
        /// </summary>
        private static Dictionary<string, string> ConvertTclListToDictionary(CalvivoInterfaces interfaces, string interfaceName, string listName, TclList tL)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            // Contains matches listName followed by a comma anywhere in the key, and Replace
            // strips every such occurrence. For example, with listName "vv", key "vv,name" at
            // interface index 3 gives dict["name"] = tL[3].
            foreach (string s in interfaces[interfaceName].Keys)
            {
                if (s.Contains(listName + ","))
                {
                    // An index of -1 or one past the end of tL makes the TclList indexer throw a
                    // plain Exception, and two keys that strip to the same field make Add throw.
                    int index = interfaces.GetInterfaceIndex(interfaceName, s);
                    dict.Add(s.Replace(listName + ",", ""), tL[index]);
                }
            }
            return dict;
        }

        /// <summary>
        /// Builds an instance of t through its parameterless constructor and fills each property
        /// carrying exactly one CalvivoTclFieldAttribute from the list position its field name maps to
        /// in the type's interface.
        /// </summary>
        public static object PopulateInServObjectCommon(CalvivoInterfaces interfaces, TclList tclList, Type t)
        {
                // Nested types named by ReturnObjectType also come through here recursively, so
                // they too need a public parameterless constructor.
                ConstructorInfo zeroArgConstructor = t.GetConstructor(System.Type.EmptyTypes);
                Object retObj = zeroArgConstructor.Invoke(null);

                CalvivoTclInterfaceAttribute interfaceAttr = null;

                // The type must carry exactly one CalvivoTclInterfaceAttribute; otherwise the mapping
                // has no interface name and the call throws.
                Attribute[] objAttr = (Attribute[])t.GetCustomAttributes(typeof(CalvivoTclInterfaceAttribute), false);
                if (objAttr == null || objAttr.Length != 1)
                {
                    RMWALog.Always("Object is " + t.Name + " and its not a tpdtcl interface type");
                    throw new System.Exception("Object is " + t.Name + " and its not a tpdtcl interface type");
                }
                interfaceAttr = objAttr[0] as CalvivoTclInterfaceAttribute;

                string interfaceName = interfaceAttr.CalvivoTclInterfaceName;
                // Keeps only properties with exactly one CalvivoTclFieldAttribute, so the inner
                // from yields a single pair per property. Properties with none or several
                // attributes are never filled.
                foreach (var PInfo in from PropertyInfo p in t.GetProperties()
                                      where p.GetCustomAttributes(typeof(CalvivoTclFieldAttribute), false) as CalvivoTclFieldAttribute[] != null 
                                     where (p.GetCustomAttributes(typeof(CalvivoTclFieldAttribute), false) as CalvivoTclFieldAttribute[]).Length == 1
                                     from CalvivoTclFieldAttribute f in (p.GetCustomAttributes(typeof(CalvivoTclFieldAttribute), false) as CalvivoTclFieldAttribute[])                                    
                                     select new { Prop = p, CalvivoTclFieldAttr = f }
                )
                {

                    // The interface maps the field name to a zero-based position in tclList; -1
                    // means the interface does not know the field.
                    int index = interfaces.GetInterfaceIndex(interfaceName, PInfo.CalvivoTclFieldAttr.CalvivoTclFieldName);
                    // Fields with no index, or beyond the end of this list, are left at their
                    // constructor values.
                    if (index == -1 || tclList.Count <= index)
                        continue;

                    switch (PInfo.CalvivoTclFieldAttr.CalvivoTclFieldType)
                    {
                        case CalvivoTclInterfaceFieldType.Scalar:
                            // The raw string is stored unchanged, so the property must be
                            // string-typed or SetValue throws.
                            PInfo.Prop.SetValue(retObj, tclList[index], null);
                            break;
                           
                        case CalvivoTclInterfaceFieldType.TclList:
                            // The entry is parsed as a nested list and mapped recursively to
                            // ReturnObjectType. An empty entry such as "{}" leaves the property at
                            // its constructor value.
                            TclList tT = new TclList(tclList[index]);
                            if (!tT.IsEmpty)
                            {
                                object eO = PopulateInServObjectCommon(interfaces, tT, PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                                PInfo.Prop.SetValue(retObj, eO, null);
                            }
                            break;

                        case CalvivoTclInterfaceFieldType.ArrayList:
                            TclList tT1 = new TclList(tclList[index]);
                            if (!tT1.IsEmpty)
                            {
                                // Each nested item is added as a raw string, so the List<> built
                                // from ReturnObjectType must accept a string in Add. Otherwise the
                                // reflective call finds no matching method and throws.
                                Type lt = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                                object ge = Activator.CreateInstance(lt);
                                for (int i = 0; i < tT1.Count; i++)
                                {
                                    ge.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, ge, new object[] { tT1[i] });
                                }
                                PInfo.Prop.SetValue(retObj, ge, null);
                            }
                            break;

                        case CalvivoTclInterfaceFieldType.FixedLengthInlineArrayOfTclLists:
                            // A zero count would read no positions at all, so it is treated as a
                            // bad attribute and rejected.
                            if (PInfo.CalvivoTclFieldAttr.MaxNumElements == 0)
                                throw (new Exception("PopulateInServObject: MaxNumElements = 0 for array subtype"));

                            Type gt = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                            object go = Activator.CreateInstance(gt);
                            // Reads up to MaxNumElements consecutive positions starting at index,
                            // as many as the list holds; entries that are empty or have fewer than
                            // two items are skipped.
                            for (int i = index; i < (index + PInfo.CalvivoTclFieldAttr.MaxNumElements) && i < tclList.Count; i++)
                            {
                                TclList tL = new TclList(tclList[i]);
                                if (!tL.IsEmpty && tL.Count >= 2)
                                {
                                    object eO = PopulateInServObjectCommon(interfaces, tL, PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                                    go.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, go, new object[] { eO });
                                }
                            }
                            PInfo.Prop.SetValue(retObj, go, null);
                            break;

                        case CalvivoTclInterfaceFieldType.VariableLengthInlineTclListOfTclLists:
                            Type sgt = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                            object sgo = Activator.CreateInstance(sgt);
                            // Consumes every position from index to the end of the list, so such a
                            // field must map to the last positions.
                            for (int i = index; i < (tclList.Count); i++)
                            {
                                TclList tL = new TclList(tclList[i]);
                                if (!tL.IsEmpty && tL.Count >= 2)
                                {
                                    object eO = PopulateInServObjectCommon(interfaces, tL, PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                                    sgo.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, sgo, new object[] { eO });
                                }
                            }
                            PInfo.Prop.SetValue(retObj, sgo, null);
                            break;

                        case CalvivoTclInterfaceFieldType.SpecialField_GetHostPStart:
                            Type pgt = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                            object pgo = Activator.CreateInstance(pgt);

                            // Elements are built as one of these two fixed types, not
                            // ReturnObjectType. The List<> made from ReturnObjectType must
                            // therefore accept both in Add.
                            Type ft = typeof(InServHostFcPort);
                            Type iT = typeof(InServHostIScsiPort);

                            // Like the variable-length case, this runs from index to the end of
                            // the list.
                            for (int i = index; i < (tclList.Count); i++)
                            {
                                TclList tL = new TclList(tclList[i]);
                                if (!tL.IsEmpty && tL.Count >= 2)
                                {

                                    // The first item picks the concrete type: "fc" or "iscsi";
                                    // items with any other tag are dropped.
                                    if (tL[0].Trim().Equals("fc"))
                                    {
                                        object fO = PopulateInServObjectCommon(interfaces, tL, ft);
                                        pgo.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, pgo, new object[] { fO });
                                    }
                                    else if (tL[0].Trim().Equals("iscsi"))
                                    {
                                        object ifO = PopulateInServObjectCommon(interfaces, tL, iT);
                                        pgo.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, pgo, new object[] { ifO });
                                    }
                                }
                            }
                            PInfo.Prop.SetValue(retObj, pgo, null);
                            break;

                        case CalvivoTclInterfaceFieldType.SpecialField_GetRCopyGroupVvData:
                            // Always starts at position 1 regardless of the mapped index, then
                            // shares the multi-array handling.
                            index = 1;
                            // Jumps into the variable-length branch with index overwritten, so
                            // only the start position differs from that branch.
                            goto case CalvivoTclInterfaceFieldType.VariableLengthInlineTclListOfTclLists;

                        case CalvivoTclInterfaceFieldType.TclListOfTclLists:
                            Type loT = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                            object iO = Activator.CreateInstance(loT);
                            // The single position holds a list whose items are lists. For example,
                            // "{{a b} {c d}}" produces two objects, one built from "{a b}" and one
                            // from "{c d}". Unlike the inline cases, items need only be non-empty,
                            // not two or more long.
                            TclList vT = new TclList(tclList[index]);

                            for (int i = 0; i < vT.Count; i++)
                            {
                                TclList uT = new TclList(vT[i]);
                                if (!uT.IsEmpty)
                                {
                                    object eO = PopulateInServObjectCommon(interfaces, uT, PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                                    iO.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, iO, new object[] { eO });
                                    // The property is set only once a non-empty item is added, so
                                    // an all-empty list leaves it at its constructor value.
                                    PInfo.Prop.SetValue(retObj, iO, null);
                                }
                            }
                            break;

                        case CalvivoTclInterfaceFieldType.SpecialField_GetVVCpgList:
                            Type hgt = typeof(List<>).MakeGenericType(PInfo.CalvivoTclFieldAttr.ReturnObjectType);
                            object hgo = Activator.CreateInstance(hgt);
                            // Again consumes every position from index to the end, skipping
                            // entries that are empty or have fewer than two items.
                            for (int i = index; i < tclList.Count; i++)
                            {
                                TclList tL = new TclList(tclList[i]);
                                if (!tL.IsEmpty && tL.Count >= 2)
                                {
                                    // Items are always built as InServVvCpgInfoItem, whatever
                                    // ReturnObjectType the attribute names.
                                    object eO = PopulateInServObjectCommon(interfaces, tL, typeof(InServVvCpgInfoItem));
                                    hgo.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, hgo, new object[] { eO });
                                }
                            }
                            PInfo.Prop.SetValue(retObj, hgo, null);
                            break;

                        default:
                            // Reached only for a field kind with no case above; the whole call
                            // fails rather than leaving the property silently unset.
                            throw new Exception("CalvivoTclFieldAttribute has no field type");
                }

            }
            return retObj;
        }

        /// <summary>
        /// Copies dictionary values into string properties whose names match the keys; other
        /// property types are ignored. A null dictionary returns default(T).
        /// </summary>
        public static T PopulateFirstLevelEmbeddedInServObject<T>(Dictionary<string, string> dict) where T : new()
        {
            if (dict == null)
                return default(T);
            
            // Built with new T(), not the reflective constructor lookup used for TCL lists.
            // Properties with no matching key keep their constructor values.
            T retObj = new T();
            Type t = typeof(T);

            PropertyInfo[] pi = t.GetProperties();
            
            foreach (PropertyInfo p in pi)
            {
                string val = "";
                // Keys are looked up by the exact property name, using whatever comparer the
                // caller's dictionary has.
                if (dict.TryGetValue(p.Name, out val))
                {
                    // The match is on the short type name, so only System.String properties
                    // qualify; an int property with a matching key is left as is.
                    switch (p.PropertyType.Name)
                    {
                        case "String":
                            p.SetValue(retObj, val, null);
                            break;

                        default:
                            // Inside the switch, continue simply moves on to the next property,
                            // which here has the same effect as break.
                            continue;
                    }
                }
            }
            return retObj;
        }
    }
}
