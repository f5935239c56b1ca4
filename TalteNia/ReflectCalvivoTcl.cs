using System;
using System.Linq;

namespace TalteNia
{
#if NetCore
    [AttributeUsage(AttributeTargets.All)]
#else
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
#endif
    public class CalvivoTclInterfaceAttribute : Attribute
    {
        public string CalvivoTclInterfaceName { get; private set; }

        // This is a positional argument
        public CalvivoTclInterfaceAttribute(string interfaceName)
        {
            CalvivoTclInterfaceName = interfaceName;
        }
    }

#if NetCore
    [AttributeUsage(AttributeTargets.Property)]
#else
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
#endif
    public class CalvivoTclFieldAttribute : Attribute
    {
        public string CalvivoTclFieldName { get; private set; }
        public CalvivoTclInterfaceFieldType CalvivoTclFieldType { get; private set; }
        public Type ReturnObjectType { get; private set; }

        // Only required for SpecialField_GetHostPStart
        public string CalvivoTclListName { get; set; }

        // Max number of elements in a list to converted. Optional.
        public int MaxNumElements { get; set; }

        // This is a positional argument
        public CalvivoTclFieldAttribute(string tclField)
        {
            CalvivoTclFieldName = tclField;
            CalvivoTclFieldType = CalvivoTclInterfaceFieldType.Scalar;
            ReturnObjectType = typeof(String);
            MaxNumElements = 0;
        }

        public CalvivoTclFieldAttribute(string tclField, CalvivoTclInterfaceFieldType fieldtype, Type returnType)
        {
            CalvivoTclFieldName = tclField;
            CalvivoTclFieldType = fieldtype;
            ReturnObjectType = returnType;
            MaxNumElements = 0;
        }
    }
}
