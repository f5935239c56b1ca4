using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CalvivoTcl {

    /// <summary>
    /// Maps interface name to a map of field name to field position; nested fields use
    /// "parent,child" names, such as "feature,name".
    /// </summary>
    public class CalvivoInterfaces : Dictionary<String, Dictionary<String, int>> {

        /// <summary>
        /// holds the same information as specified in the 
        /// getlicInd data specificaton string. Used if the 
        /// RANOS version is different, it has the same structure as 
        /// the Tcl dict as below:
        /// file [pwd]/../lib/license_data_spec.tcl is main version,
        /// it sources [pwd]/../lib/ISSU/ISSU_License_UpgradereconfiguredMinVersion.tcl has 
        /// another version, saved here as fixed string
        /// 
        /// hierarchy of nested dict is: dict->list->dict
        /// 
        /// # abbreviation string (work duplicate of loadLicenseData function 
        /// # in LicensePopulation. Only difference is the addition of the wanted 
        /// # attributes in the getlicInd list in the interface spec. 
        ///  # mainly used in  SAU support for mixed RANOS_Version in a cluster. 
        ///dict set D(DI) getlicInd [
        ///    list version 0 \
        ///        issued 1 \
        ///        serial 2 \
        ///        nodes 3 \
        ///        feature 4 {
        ///            name 0 \
        ///            expiration_date 1
        ///    }\
        ///    vcopy_enabled 5 \
        ///    rcopy_enabled 6 \
        ///    tp_enabled 7 \
        ///    dom_enabled 8 \
        ///    do_enabled 9 \
        ///]
        /// </summary>
        public const string getlicInterface = 
        @"{getlicInd {{version 0} {issued 1} {serial 2} {nodes 3} {feature 4} {feature,name 0} {feature,expiration_date 1} {vcopy_enabled 5} {rcopy_enabled 6} {tp_enabled 7} {dom_enabled 8} {do_enabled 9}}}";

        /// <summary>
        /// Parses the supplied description first; the built-in getlicInd layout is added only when
        /// the input lacks that interface, so a supplied getlicInd always takes precedence.
        /// </summary>
        public CalvivoInterfaces(String input)
        {
            ParseInterfaces(input);
            if (!this.ContainsKey("getlicInd")) ParseInterfaces(getlicInterface);
        }

        /// <summary>
        /// extracts an interface field index from the CalvivoInterfaces, which holds the
        /// Tcl dict, as specified in TL9000 ISSU development
        /// returns a value &lt; 0 if unsuccessful
        /// </summary>
        /// <param name="interfaceName"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInterfaceIndex(
          String interfaceName, 
          String fieldName)
        {
            // Returns -1 both when the interface is unknown and when the field is absent from it,
            // so callers cannot tell the two cases apart.
            int result;
            Dictionary<String, int> fields;
            if (!this.TryGetValue(interfaceName, out fields)) return -1;
            if (fields.TryGetValue(fieldName, out result)) return result;
            return -1;
        }

        private void ParseInterfaces(String inp)
        {
                /// double parentheses needed in order to add optional named groups to what
                /// is supposed to be one capture, which contains the capture list
                /// all resulting brackets are declared as non-capturing groups in front of regex object
                String interfacePattern =
                @"
                (
                #outer { and whitespace
                \{\s*
                #interface name followed by whitespace followed by { followed by whitespace
                (?<Interface>[\w_,]+)\s*\{\s*
                
                #list of name-index pairs
                #(?<NameIndexList>(\{\s*(?<Name>[\w_,]+)\s+(?<Index>\d+)\s*\}\s*)+)
                (?<NameIndexList>(\{\s*(?<Name>[\w_,]+)?\s+(?<Index>\d+)?\s*\}\s*)+)
                #interface end } and whitespace
                \}\s*
                )+                
                ";
                /// take all non-capturing flags (bracketing, comments, whitespaces)
                Regex interfaceReg = new Regex(
                  interfacePattern, 
                  RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

                MatchCollection interfaceMatches = 
                interfaceReg.Matches(inp);

                // Each match is one outer brace group; a duplicate interface name anywhere in the
                // input makes Add throw ArgumentException.
                for (int i = 0; i < interfaceMatches.Count; i++)
                {
                    Match currentMatch = interfaceMatches[i];
                    /// capture list
                    Group nameIndexGroup = 
                      currentMatch.Groups["NameIndexList"];
                    /// interface name
                    String interfaceTitle = 
                      currentMatch.Groups["Interface"].Value;

                    /// field name
                    Group nameGroup = currentMatch.Groups["Name"];
                    /// field index
                    Group indexGroup = currentMatch.Groups["Index"];

                    //unfold nameIndexList
                    //Here, all eventual empty {} pairs are ignored
                    Dictionary<String, int> nameIndex
                      = new Dictionary<string, int>();
                    // Name and Index are both optional, so an empty pair like "{ }" yields
                    // captures for neither and the lists stay aligned only while every pair is
                    // complete or fully empty; a pair with just one of them shifts the pairing or
                    // throws on a missing index.
                    for (int j = 0; 
                         j < nameGroup.Captures.Count; 
                         j++)
                    {
                        // The first position given for a field name wins; later duplicates are
                        // skipped silently, for example "{a 1} {a 2}" maps a to 1.
                        if (!nameIndex.ContainsKey(nameGroup.Captures[j].Value))
                            nameIndex.Add(
                              nameGroup.Captures[j].Value,
                              Convert.ToInt32(
                                indexGroup.Captures[j].Value));
                    }
                    // Interface names are compared case-sensitively, as the dictionary uses the
                    // default string comparer.
                    this.Add(interfaceTitle, nameIndex);
                }
        }

    }
}
