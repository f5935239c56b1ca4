// Stand-in storage array (not the real device): the state it starts from, read from a JSON
// scenario file whose members are TalteNia's own data classes.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using TalteNia;

namespace ArrayStub
{
    [DataContract]
    public class User
    {
        [DataMember] public string name;
        [DataMember] public string password;
    }

    [DataContract]
    public class Scenario
    {
        [DataMember] public List<User> users = new List<User>();
        [DataMember] public InServSystem system = new InServSystem();
        [DataMember] public List<InServVersion> versions = new List<InServVersion>();
        [DataMember] public InServLicense license = new InServLicense();
        [DataMember] public List<InServCpg> cpgs = new List<InServCpg>();
        [DataMember] public List<InServVV> volumes = new List<InServVV>();
        [DataMember] public List<InServHost> hosts = new List<InServHost>();
        [DataMember] public List<InServSet> volumeSets = new List<InServSet>();
        [DataMember] public List<InServSet> hostSets = new List<InServSet>();
        [DataMember] public List<InServVlun> exports = new List<InServVlun>();
        [DataMember] public InServRemoteCopy remoteCopy = new InServRemoteCopy();
        [DataMember] public List<InServFCPort> ports = new List<InServFCPort>();
        [DataMember] public List<InServISCSIPort> iscsiPorts = new List<InServISCSIPort>();
        [DataMember] public List<InServRCPort> rcPorts = new List<InServRCPort>();
        [DataMember] public List<InServTemplate> templates = new List<InServTemplate>();
        [DataMember] public List<InServTask> tasks = new List<InServTask>();
        [DataMember] public List<EventLog> events = new List<EventLog>();

        public static Scenario Load(string path)
        {
            using (Stream s = File.OpenRead(path))
            {
                var scenario = (Scenario)new DataContractJsonSerializer(typeof(Scenario)).ReadObject(s);
                var empty = new Scenario();
                // members the file leaves out start empty
                foreach (var f in typeof(Scenario).GetFields())
                    if (f.GetValue(scenario) == null)
                        f.SetValue(scenario, f.GetValue(empty));
                return scenario;
            }
        }
    }
}
