namespace TalteNia
{
    /// <summary>
    /// Numeric values are explicit, so a code sent or stored as an integer keeps its meaning if
    /// members are reordered; -1 marks an invalid template and 0 selects all kinds.
    /// </summary>
    public enum template_type
    {
        /// <summary>
        /// Negative so it can never collide with a real template kind, which all start at zero.
        /// </summary>
        TEMPLATE_INVALID = -1,
        TEMPLATE_ALL = 0,
        TEMPLATE_VV = 1,
        TEMPLATE_CPG = 2,
        TEMPLATE_LD = 3
    }

    /// <summary>
    /// Values match the RAID level number itself, so RAID_5 casts to 5 and RAID_6 to 6; there are
    /// no members for 2, 3 or 4, so casting those numbers gives an unnamed value.
    /// </summary>
    public enum raid_type
    {
        RAID_0 = 0, /* no redundancy */
        RAID_1 = 1, /* mirroring */
        RAID_5 = 5, /* single parity */
        RAID_6 = 6, /* dual (diagonal) parity */
    }

    /// <summary>
    /// inserv startrcopygroup, stoprcopygroup, and sync/resync rcopygroup specification.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum RCOPYOPTION
    {
        /// <summary>
        /// Only act on specified rcopy group(s).
        /// </summary>
        Groups = 0,

        /// <summary>
        /// Only act on specified link(s).
        /// </summary>
        Links = 1,

        /// <summary>
        /// Only act on specified targets(s).
        /// </summary>
        Targets = 2,

    }

    /// <summary>
    /// inserv startalertlistener, stopalertlistener, subalertlistener, unsetalertlistener option
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum ALERTOPTION
    {
        /// <summary>
        /// Clear the existing queue of new alerts for a client before starting listening.
        /// </summary>
        New,
    }

    /// <summary>
    /// inserv port type option
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum PORTOPTION
    {
        /// <summary>
        /// FC port
        /// </summary>
        Fc,

        /// <summary>
        /// iSCSI port
        /// </summary>
        Iscsi,

        /// <summary>
        /// Remote Copy port
        /// </summary>
        Rc,

    }

    /// <summary>
    /// inserv updatehost option - reservation
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum RSVOPTION
    {
        /// <summary>
        /// scsi2 reservation type on host
        /// </summary>
        Scsi2,

        /// <summary>
        /// scsi3 reservation type on host
        /// </summary>
        Scsi3,

    }

    /// <summary>
    /// Carries no DataContract attribute, unlike the option enums around it, and its values are
    /// implicit, so New is 0, Delete is 1 and Update is 2; inserting a member shifts the later
    /// values.
    /// </summary>
    public enum VVACTION
    {
        /// <summary>
        /// Create new virtual volume.
        /// </summary>
        New,

        /// <summary>
        /// Delete volume.
        /// </summary>
        Delete,

        /// <summary>
        /// Update volume.
        /// </summary>
        Update,
    }

    /// <summary>
    /// Values are implicit, New is 0 and Delete is 1, so any integer form depends on member order.
    /// </summary>
    public enum VLUNACTION
    {
        /// <summary>
        /// Create new VLUN.
        /// </summary>
        New,

        /// <summary>
        /// Delete VLUN.
        /// </summary>
        Delete,
    }

    /// <summary>
    /// inserv createvlun option.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VLUNOPTION
    {


        /// <summary>
        /// Create a VLUN template.
        /// </summary>
        Template,

    }

    /// <summary>
    /// inserv task list option.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum TASKOPTION
    {

        /// <summary>
        /// List a specific number of inactive tasks.
        /// </summary>
        Done,

        /// <summary>
        /// Implicitly 1, one above Done; member order fixes each task option's numeric value.
        /// </summary>
        Failed,

        /// <summary>
        /// Implicitly 2, so a new member placed before it would change this value.
        /// </summary>
        Active,

    }

    /// <summary>
    /// inserv statrcopy time type option
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum TimeType
    {

        /// <summary>
        /// Time type is hours
        /// </summary>
        Hour,

        /// <summary>
        /// Time type is days
        /// </summary>
        Day,

    }

    /// <summary>
    /// inserv createvvcopy virtual copy type
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum VCTYPE
    {

        /// <summary>
        /// Readonly virtual copy
        /// </summary>
        RO,

        /// <summary>
        /// Read-write virtual copy
        /// </summary>
        RW,

    }

    /// <summary>
    /// Tells the field mapper how to read a returned value: a plain scalar, a list, nested lists,
    /// or one of the special cases. For example, the licence feature list uses TclListOfTclLists
    /// with InServLicenseFeature as the element type.
    /// </summary>
    public enum CalvivoTclInterfaceFieldType
    {
        /// <summary>
        /// Field is scalar
        /// </summary>
        Scalar,

        /// <summary>
        /// Field is a TCL list
        /// </summary>
        TclList,

        /// <summary>
        /// Field is a list of TCL lists
        /// </summary>
        TclListOfTclLists,

        /// <summary>
        /// Field is a fixed length inline array of TCL lists
        /// </summary>
        FixedLengthInlineArrayOfTclLists,

        /// <summary>
        /// Field is a variable length inline TCL list of TCL lists
        /// </summary>
        VariableLengthInlineTclListOfTclLists,

        /// <summary>
        /// Field is special type of host P ports
        /// </summary>
        SpecialField_GetHostPStart,

        /// <summary>
        /// Field is special type of RCopy volume group data
        /// </summary>
        SpecialField_GetRCopyGroupVvData,

        /// <summary>
        /// Field is special type of VV CPG list
        /// </summary>
        SpecialField_GetVVCpgList,

        /// <summary>
        /// Field is a .NET ArrayList type
        /// </summary>
        ArrayList,
    };

    /// <summary>
    /// Authorisation password type as generated by the client side AuthObject
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public enum PasswordType
    {
        /// <summary>
        /// Created for Windows clients in order to maintain backwards compatability
        /// </summary>
        AESEncrypt,

        /// <summary>
        /// Created for Windows clients using simple InServ based encryption technique
        /// </summary>
        InServEncrypt,

        /// <summary>
        /// Created for Linux clients as well as client debug purposes
        /// </summary>
        Clear,
    }
}
