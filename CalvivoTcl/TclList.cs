using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CalvivoTcl
{
    public class TclList
    {
        string[] MyArray;
        public bool IsEmpty { get; private set; }
        public string OriginalString { get; private set; }

        // If this regular expression is used to match the list, then a additional ":" in the string doesn't cause a parse error.
        // It returns the entire string as one element list.
        Regex TclListExtractorEx = new Regex(
                    @"
                   (?<Items>
                        (?:\s*)\{
                            (?>
                                [^{}]+ 
                                |    \{ (?<number>)
                                |    \} (?<-number>)
                            )* 
                            (?(number)(?!))
                        \}(?:\s*)
                        |
                        (?:\s*)(?>[^{}\s]+)(?:\s*)
                   )+  
            ", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// A parse failure does not throw; the list becomes two items, "1" and the exception
        /// message.
        /// </summary>
        public TclList(string s)
        {
            OriginalString = s;
            IsEmpty = false;

            try
            {
                MyArray = ExtractTclListItems(s);
            }
            catch (Exception e)
            {
                MyArray = new string[2];
                MyArray[0] = "1";
                MyArray[1] = e.Message;
            }
        }

        public string this[int i]
        {
            get
            {
                // Throws a plain Exception, not IndexOutOfRangeException, for any index outside
                // 0..Count-1.
                if (i >= MyArray.Length || i < 0)
                    throw new Exception("Index out of bound");
                
                return MyArray[i];
                
            }
        }

        public int Count { get { return MyArray.Length; } }
        // This will exract the list into  multiple strings, which should be accessed by index value.
        private string[] ExtractTclListItems(string inp)
        {
            // Remove leading and traling {}
            string[] l;

            string z = inp.Trim();
            if (!z.StartsWith("{") || !z.EndsWith("}"))
                throw new Exception("Input is not a valid InServ data List. InServ data List must start with { and end with }\r\n                    " + inp);

            // Strips only the outermost braces: "{a {b c}}" becomes "a {b c}", giving items "a"
            // and "{b c}".
            z = z.Substring(1);
            z = z.Remove(z.LastIndexOf("}"));
            z = z.Trim();

            // "{}" or "{   }" yields zero items with IsEmpty set, not an error.
            if (string.IsNullOrEmpty(z))
            {
                IsEmpty = true;
                l = new string[] { };
            }
            else
            {
                MatchCollection mc = TclListExtractorEx.Matches(z);
                // The whole inner text must form one match; more than one, or one that leaves a
                // stray brace out, means text that the item pattern could not consume.
                if (mc.Count != 1 || mc[0].Value != z)
                    throw new Exception("Malformed InServ Data List: " + inp);

                l = new string[mc[0].Groups["Items"].Captures.Count];
                for (int i = 0; i < mc[0].Groups["Items"].Captures.Count; i++)
                {
                    l[i] = mc[0].Groups["Items"].Captures[i].Value.Trim();
                }
            }
            return l;
        }
    }
}
