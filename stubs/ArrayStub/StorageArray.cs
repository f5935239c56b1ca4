// Stand-in storage array (not the real device): keeps its state in memory and answers the
// commands that CalvivoTclClient and DorneVan send, one reply line "0 {data}" or "1 {message}".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalteNia;

namespace ArrayStub
{
    public class StorageArray
    {
        readonly Scenario s;
        int nextTask = 1000;

        public StorageArray(Scenario scenario)
        {
            s = scenario;
            if (s.tasks.Count > 0)
                nextTask = s.tasks.Max(t => int.Parse(t.taskid)) + 1;
        }

        readonly List<InServUserConn> connections = new List<InServUserConn>();

        /// <summary>Checks the user and, when it is known, records the connection that getuserconn lists.</summary>
        public InServUserConn Login(string user, string password, string address)
        {
            if (!s.users.Any(u => u.name == user && u.password == password))
                return null;
            var c = new InServUserConn { pid = (connections.Count + 1).ToString(), name = user, addr = address, client = "tcl", level = "super", ctime = Now() };
            lock (s) connections.Add(c);
            return c;
        }

        public void Logout(InServUserConn c)
        {
            lock (s) connections.Remove(c);
        }

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " UTC";

        /// <summary>The clock as getdate reads it: "Mon Oct  5 12:15:06 UTC 2009 (1254762906579)".</summary>
        static string Clock()
        {
            DateTime now = DateTime.Now;
            return now.ToString("ddd MMM ", System.Globalization.CultureInfo.InvariantCulture) + now.Day.ToString().PadLeft(2) +
                now.ToString(" HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " UTC " + now.Year + " (" + new DateTimeOffset(now).ToUnixTimeMilliseconds() + ")";
        }

        static string Ok(string data) => "0 " + data;
        static string Fail(string message) => "1 {" + message + "}";

        /// <summary>Splits a command line into words; braces and double quotes group words.</summary>
        public static List<string> Words(string line)
        {
            var words = new List<string>();
            var cur = new StringBuilder();
            int depth = 0;
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (depth == 0 && !quoted && char.IsWhiteSpace(c))
                {
                    if (any) words.Add(cur.ToString());
                    cur.Clear();
                    any = false;
                    continue;
                }
                any = true;
                if (c == '"' && depth == 0) { quoted = !quoted; continue; }
                if (c == '{' && !quoted && depth++ == 0) continue;
                if (c == '}' && !quoted && --depth == 0) continue;
                cur.Append(c);
            }
            if (any) words.Add(cur.ToString());
            return words;
        }

        static string Option(List<string> w, string flag)
        {
            int i = w.IndexOf(flag);
            if (i < 0 || i + 1 >= w.Count) return null;
            string v = w[i + 1];
            w.RemoveRange(i, 2);
            return v;
        }

        static bool Flag(List<string> w, string flag) => w.Remove(flag);

        public string Execute(string line)
        {
            List<string> w = Words(line.Trim());
            if (w.Count == 0)
                return Fail("Empty command");
            string cmd = w[0];
            w.RemoveAt(0);
            lock (s)
            {
                switch (cmd)
                {
                    case "gettpdinterface": return Ok("{" + TclWriter.Interfaces() + "}");
                    case "getversion": return Ok(TclWriter.List(s.versions));
                    case "getsys": return Ok(TclWriter.Write(s.system));
                    case "getlic": return Ok(TclWriter.Write(s.license));
                    case "getdate": return Ok("{{0 {" + Clock() + "}}}");
                    case "getcpg": return Named(s.cpgs, w, c => c.name, "Invalid CPG name");
                    case "gethost": return Named(s.hosts, w, h => h.name, "Host {0} not found");
                    case "getld": return Ok("{}");
                    case "getvv": return GetVv(w);
                    case "getvvset": return Named(s.volumeSets, w, v => v.name, "Set {0} not found", Option(w, "-name"));
                    case "gethostset": return Named(s.hostSets, w, v => v.name, "Set {0} not found", Option(w, "-name"));
                    case "getvlun": return GetVlun(w);
                    case "getrcopy": return GetRcopy(w);
                    case "getport": return Ok(TclWriter.List(s.ports));
                    case "getiscsiport": return Ok(TclWriter.List(s.iscsiPorts));
                    case "getrcport": return Ok(TclWriter.List(s.rcPorts));
                    case "gettask": return GetTask(w);
                    case "gettemplate": return Ok(TclWriter.List(s.templates));
                    case "geteventlog":
                        return Ok(TclWriter.Write(new EventLogTop { nomoreevents = "1", fnum = "0", token = "0", evlist = s.events }));
                    case "getalert": return Ok(TclWriter.Write(new AlertTop { token = "0", alerts = new List<Alert>() }));
                    case "getrsv": return Ok("{}"); // the stand-in holds no SCSI reservations
                    case "gettypesxlat": return Ok(TclWriter.Write(Types()));
                    case "getuser":
                        return Ok(TclWriter.List(s.users.Select(u => new InServUser
                        {
                            username = u.name,
                            domains = new List<InServUserDomain> { new InServUserDomain { name = "all", priv = "super", isdefault = "1", id = "0" } },
                        })));
                    case "getuserconn": return Ok(TclWriter.List(connections));
                    case "getvvmap":
                        InServVV mapped = Vv(w.FirstOrDefault());
                        if (mapped == null) return Fail("VV " + w.FirstOrDefault() + " not found");
                        return Ok(TclWriter.Write(new InServVvMap { usr = new List<InServVvMapItem> { new InServVvMapItem { vvoff = "0", length = mapped.virtualsz, ldid = mapped.id, ldoff = "0" } } }));
                    case "getvvcpg":
                        return Ok(TclWriter.List(s.volumes.Where(v => w.Count == 0 || v.name == w[0]).Select(v => new InServVVCpg
                        {
                            vvname = v.name,
                            vvcpglist = new List<InServVvCpgInfoItem> { new InServVvCpgInfoItem { cpgname = v.usr_cpg_name, usr = v.virtualsz, snp = "0", adm = "0" } },
                        })));
                    case "creategroupsv": return CreateGroupSv(w);
                    case "createvlun": return CreateVlun(w);
                    case "removevlun": return RemoveVlun(w);
                    case "removevv": return RemoveVv(w);
                    case "setvv": return SetVv(w);
                    case "createvv":
                    case "createtpvv": return CreateVv(w, cmd == "createtpvv");
                    case "promotesv": return PromoteSv(w);
                    case "createtemplate": return CreateTemplate(w);
                    case "removetemplate":
                        return s.templates.RemoveAll(t => t.tname == w[0]) > 0 ? Ok("{}") : Fail("Template " + w[0] + " not found");
                    case "startrcopygroup":
                    case "stoprcopygroup":
                    case "syncrcopy":
                    case "setrcopygroup": return RemoteCopyCommand(cmd, w);
                    case "peergroup": return PeerGroup(w);
                    case "userevent":
                        AddEvent(string.Join(" ", w));
                        return Ok("{}");
                    default:
                        return Fail("Unknown command " + cmd);
                }
            }
        }

        /// <summary>The translation of the remote copy group states the stand-in reports.</summary>
        InServTypes Types()
        {
            var t = new InServTypes();
            var states = new List<InServTypesMap>
            {
                new InServTypesMap { id = "1", shortDescr = "Started", longDescr = "Group is started" },
                new InServTypesMap { id = "2", shortDescr = "Stopped", longDescr = "Group is stopped" },
            };
            typeof(InServTypes).GetProperty("rm_grp_state").GetSetMethod(true).Invoke(t, new object[] { states });
            return t;
        }

        string Named<T>(List<T> items, List<string> w, Func<T, string> name, string notFound, string wanted = null)
        {
            wanted = wanted ?? w.FirstOrDefault();
            if (wanted == null)
                return Ok(TclWriter.List(items));
            var found = items.Where(i => name(i) == wanted).ToList();
            return found.Count == 0 ? Fail(string.Format(notFound, wanted)) : Ok(TclWriter.List(found));
        }

        InServVV Vv(string name) => s.volumes.FirstOrDefault(v => v.name == name);

        string GetVv(List<string> w)
        {
            string wwn = Option(w, "-w");
            if (wwn != null)
            {
                // the array refuses a WWN it lacks
                var byWwn = s.volumes.Where(v => string.Equals(v.wwn, wwn, StringComparison.OrdinalIgnoreCase)).ToList();
                return byWwn.Count == 0 ? Fail("VV with WWN " + wwn + " not found") : Ok(TclWriter.List(byWwn));
            }
            // a name that matches nothing gives an empty list, which the client reports as not found
            return Ok(TclWriter.List(s.volumes.Where(v => w.Count == 0 || v.name == w[0])));
        }

        string GetVlun(List<string> w)
        {
            string vv = Option(w, "-v"), host = Option(w, "-host");
            bool templates = Flag(w, "-t");
            var found = s.exports.Where(e => (vv == null || e.vname == vv) && (host == null || e.hname == host));
            if (!templates)
                found = found.Where(e => !string.IsNullOrEmpty(e.hwwn)); // active exports, one a host port
            return Ok(TclWriter.List(found));
        }

        string GetRcopy(List<string> w)
        {
            InServRemoteCopy rc = s.remoteCopy;
            string part = w.FirstOrDefault();
            if (part == "groups" && (rc.groupdata == null || rc.groupdata.Count == 0))
                return Fail("No Remote Copy groups in the system");
            if (part == "links" && (rc.linkinfo == null || rc.linkinfo.Count == 0))
                return Fail("No Remote Copy links in the system");
            if (part == "targets" && (rc.targinfo == null || rc.targinfo.Count == 0))
                return Fail("No Remote Copy targets in the system");
            return Ok(TclWriter.Write(new InServRemoteCopy
            {
                sysinfo = rc.sysinfo,
                targinfo = part == null || part == "targets" ? rc.targinfo : null,
                linkinfo = part == null || part == "links" ? rc.linkinfo : null,
                groupdata = part == null || part == "groups" ? rc.groupdata : null,
            }));
        }

        string GetTask(List<string> w)
        {
            string id = Option(w, "-d");
            if (id == null)
            {
                string state = w.Select(x => x.TrimStart('-')).FirstOrDefault();
                return Ok(TclWriter.List(s.tasks.Where(t => state == null || t.detail == state || (state == "active" && t.done == "0"))));
            }
            InServTask task = s.tasks.FirstOrDefault(t => t.taskid == id);
            return task == null ? Fail("Task " + id + " not found") : Ok(TclWriter.Write(task));
        }

        /// <summary>Starts a task; the stand-in does its work at once, so it is reported done.</summary>
        string Task(string type, string name)
        {
            string now = Now();
            var t = new InServTask
            {
                taskid = (nextTask++).ToString(), type = type, name = name, detail = "done", done = "1", cancelled = "0",
                err = "", start_time = now, finish_time = now, curr_phase = "1", max_phase = "1", curr_step = "1", max_step = "1",
            };
            s.tasks.Add(t);
            AddEvent("Task " + t.taskid + " " + type + " " + name + " done");
            return t.taskid;
        }

        void AddEvent(string message)
        {
            s.events.Add(new EventLog { time = Now(), severity = "Informational", type = "Stand-in event", data = message });
        }

        string NewId() => (s.volumes.Select(v => int.Parse(v.id)).DefaultIfEmpty(0).Max() + 1).ToString();

        string NewWwn(string id) => (s.system.wwn ?? "50002AC000000000").Substring(0, 12) + int.Parse(id).ToString("X4");

        // Some InServVV properties have non-public setters, as the service only reads them.
        static void Set(object o, string property, string value) =>
            o.GetType().GetProperty(property).GetSetMethod(true).Invoke(o, new object[] { value });

        public const string NoParent = "4294967294"; // the parent id of a base volume

        InServVV NewVv(string id, string name, string ro, string usrCpg, string snpCpg, string size, string tptype)
        {
            var vv = new InServVV { name = name, wwn = NewWwn(id), usr_cpg_name = usrCpg, snp_cpg_name = snpCpg, blocksize = "512", virtualsz = size };
            Set(vv, "id", id);
            Set(vv, "ro", ro);
            Set(vv, "tptype", tptype);
            Set(vv, "prnt", NoParent);
            Set(vv, "promote", "0"); // the stand-in promotes at once
            Set(vv, "creatime", Now());
            s.volumes.Add(vv);
            return vv;
        }

        string CreateGroupSv(List<string> w)
        {
            Option(w, "-comment");
            Option(w, "-exp");
            Option(w, "-retain");
            bool ro = Flag(w, "-ro");
            Flag(w, "-noblock");
            foreach (string pair in w)
            {
                string[] p = pair.Split(':');
                if (Vv(p[0]) == null)
                    return Fail("VV " + p[0] + " not found");
                if (p.Length > 1 && Vv(p[1]) != null)
                    return Fail("Volume name " + p[1] + " is already in use");
            }
            var created = new List<string>();
            foreach (string pair in w)
            {
                string[] p = pair.Split(':');
                InServVV parent = Vv(p[0]);
                string id = NewId();
                var snap = NewVv(id, p.Length > 1 ? p[1] : p[0] + ".snap" + id, ro ? "1" : "0", parent.usr_cpg_name, parent.snp_cpg_name, parent.virtualsz, parent.tptype);
                Set(snap, "copyofname", parent.name);
                Set(snap, "copyofid", parent.id);
                Set(snap, "prnt", parent.id);
                created.Add(snap.name);
            }
            return Ok("{" + string.Join(" ", created) + "}");
        }

        string CreateVlun(List<string> w)
        {
            if (w.Count < 3)
                return Fail("Usage: createvlun <vv> <lun> <host>");
            InServVV vv = Vv(w[0]);
            if (vv == null)
                return Fail("VV " + w[0] + " not found");
            InServHost host = s.hosts.FirstOrDefault(h => h.name == w[2]);
            if (host == null)
                return Fail("Host " + w[2] + " not found");
            if (s.exports.Any(e => e.hname == host.name && e.lun == w[1]))
                return Fail("LUN " + w[1] + " is already in use for host " + host.name);
            // a template for the host, and an active export for each of its ports
            s.exports.Add(new InServVlun { lun = w[1], vname = vv.name, hname = host.name, type = "host", vwwn = vv.wwn });
            foreach (InServHostPort port in host.ports ?? new List<InServHostPort>())
            {
                bool fc = port is InServHostFcPort;
                s.exports.Add(new InServVlun
                {
                    lun = w[1], vname = vv.name, hname = host.name, type = "host", vwwn = vv.wwn, porttype = fc ? "fc" : "iscsi",
                    hwwn = fc ? ((InServHostFcPort)port).wwn : ((InServHostIScsiPort)port).iscsi_name, port = "0:2:1",
                });
            }
            return Ok("{}");
        }

        string RemoveVlun(List<string> w)
        {
            if (w.Count < 3)
                return Fail("Usage: removevlun <vv> <lun> <host>");
            int n = s.exports.RemoveAll(e => e.vname == w[0] && e.lun == w[1] && e.hname == w[2]);
            return n > 0 ? Ok("{}") : Fail("VLUN " + w[0] + " " + w[1] + " " + w[2] + " not found");
        }

        string RemoveVv(List<string> w)
        {
            Flag(w, "-nowait");
            Flag(w, "-f");
            foreach (string name in w)
            {
                if (Vv(name) == null)
                    return Fail("VV " + name + " not found");
                if (s.exports.Any(e => e.vname == name))
                    return Fail("VV " + name + " is exported");
                if (s.volumes.Any(v => v.copyofname == name))
                    return Fail("VV " + name + " has snapshots");
            }
            s.volumes.RemoveAll(v => w.Contains(v.name));
            return Ok("{}");
        }

        string SetVv(List<string> w)
        {
            string newName = Option(w, "-name"), name = Option(w, "-n");
            Option(w, "-comment");
            Option(w, "-exp");
            Option(w, "-retain");
            InServVV vv = Vv(name);
            if (vv == null)
                return Fail("VV " + name + " not found");
            if (newName != null)
            {
                foreach (InServVlun e in s.exports.Where(e => e.vname == vv.name)) e.vname = newName;
                foreach (InServVV c in s.volumes.Where(v => v.copyofname == vv.name)) Set(c, "copyofname", newName);
                vv.name = newName;
            }
            return Ok("{}");
        }

        string CreateVv(List<string> w, bool tp)
        {
            string usr = Option(w, "-usr_cpg"), snp = Option(w, "-snp_cpg");
            Option(w, "-snp_al");
            Option(w, "-snp_aw");
            if (w.Count < 2)
                return Fail("Usage: createvv [options] <cpg> <name> <size>");
            // createvv [options] <cpg> <name> <size>; 002 sends <name> <size> with -usr_cpg
            string name = w[w.Count - 2], size = w[w.Count - 1];
            if (w.Count > 2) usr = w[w.Count - 3];
            if (Vv(name) != null)
                return Fail("Volume name " + name + " is already in use");
            if (usr != null && !s.cpgs.Any(c => c.name == usr))
                return Fail("Invalid CPG name " + usr);
            string id = NewId();
            NewVv(id, name, "0", usr, snp, (long.Parse(size) * 2048).ToString(), tp ? "2" : "1");
            return Ok("{}");
        }

        string PromoteSv(List<string> w)
        {
            Flag(w, "-rcp");
            string target = Option(w, "-target");
            InServVV snap = Vv(w.LastOrDefault());
            if (snap == null)
                return Fail("VV " + w.LastOrDefault() + " not found");
            string parent = target ?? snap.copyofname;
            if (Vv(parent) == null)
                return Fail("VV " + parent + " not found");
            string id = Task("promote_sv", snap.name);
            return Ok("{Task " + id + " has been started to promote virtual copy " + snap.name + " to " + parent + "}");
        }

        string CreateTemplate(List<string> w)
        {
            // createtemplate <name> <type> <0 create|1 set> [-option [value]]...
            if (w.Count < 3)
                return Fail("Usage: createtemplate <name> <type> <0|1> [options]");
            InServTemplate t = s.templates.FirstOrDefault(x => x.tname == w[0]);
            if (w[2] == "0" && t != null)
                return Fail("Template " + w[0] + " already exists");
            if (w[2] == "1" && t == null)
                return Fail("Template " + w[0] + " not found");
            if (t == null)
                s.templates.Add(t = new InServTemplate { tname = w[0], type = w[1], properties = new List<InServTemplatekValItem>() });
            for (int i = 3; i < w.Count; i++)
            {
                string option = w[i], value = (i + 1 < w.Count && !w[i + 1].StartsWith("-")) ? w[++i] : "";
                t.properties.RemoveAll(p => p.option == option);
                t.properties.Add(new InServTemplatekValItem { option = option, value = value, roflag = "0", unspec = "0" });
            }
            return Ok("{}");
        }

        InServRemoteCopyGroupdata Group(string name) =>
            (s.remoteCopy.groupdata ?? new List<InServRemoteCopyGroupdata>()).FirstOrDefault(g => g.groupinfo.grpname == name);

        /// <summary>
        /// The remote copy command lines DorneVan sends: they change the group's state and role,
        /// run as a task whose id the reply gives as "task ID = n".
        /// </summary>
        string RemoteCopyCommand(string cmd, List<string> w)
        {
            string action = cmd == "setrcopygroup" ? w[0] : null;
            if (action != null) w.RemoveAt(0);
            Flag(w, "-remote");
            Flag(w, "-nostart");
            bool current = Flag(w, "-current");
            Flag(w, "-local");
            Option(w, "-t");
            string name = w.LastOrDefault();
            InServRemoteCopyGroupdata g = Group(name);
            if (g == null)
                return Fail("Group " + name + " does not exist");
            InServRemoteCopyGroupinfo info = g.groupinfo;
            bool started = info.grpstate == "Started", reversed = info.grprole != info.grpnatural;
            switch (action ?? cmd)
            {
                case "startrcopygroup":
                    if (started) return Fail("Group " + name + " is already started");
                    info.grpstate = "Started";
                    SetVolumes(g, "Synced");
                    break;
                case "stoprcopygroup":
                    if (!started) return Fail("Group " + name + " is already stopped");
                    info.grpstate = "Stopped";
                    SetVolumes(g, "Stopped");
                    break;
                case "syncrcopy":
                    if (!started) return Fail("Group " + name + " is not started");
                    SetVolumes(g, "Synced");
                    info.grpsynctime = Now();
                    break;
                case "failover":
                    if (started) return Fail("Group " + name + " is not stopped");
                    if (info.grprole != "Secondary") return Fail("Group " + name + " is not a secondary group");
                    info.grprole = "Primary";
                    break;
                case "recover":
                case "restore":
                    if (!reversed) return Fail("Group " + name + " is not in a reversed role");
                    if (action == "restore") info.grprole = info.grpnatural;
                    info.grpstate = "Started";
                    SetVolumes(g, "Synced");
                    break;
                case "reverse":
                    info.grprole = info.grprole == "Primary" ? "Secondary" : "Primary";
                    if (!current) info.grpnatural = info.grprole;
                    break;
                default:
                    return Fail("Invalid subcommand " + action);
            }
            if (action != "failover")
                TellPeer(info); // the peer is unreachable when a site fails over
            string id = Task("remote_copy_" + (action ?? cmd.Replace("rcopygroup", "").Replace("rcopy", "")), name);
            // failover, reverse and recover answer with the task id alone, the others name it
            // after "task ID = "
            if (action == "failover" || action == "reverse" || action == "recover")
                return Ok("{" + id + "}");
            return Ok("{" + (action ?? cmd) + " started for group " + name + ", task ID = " + id + "}");
        }

        /// <summary>The port the peer's stand-in listens on: the same as this one's, at the link's address.</summary>
        public int PeerPort;

        /// <summary>
        /// Hands the group's new state to the peer array, as the arrays' link would: the peer's
        /// group takes the same state and the other role. A peer that can't be reached is left as it is.
        /// </summary>
        void TellPeer(InServRemoteCopyGroupinfo info)
        {
            var link = (s.remoteCopy.linkinfo ?? new List<InServRemoteCopyLinkinfo>()).FirstOrDefault(l => l.lnktarget == info.grptarget);
            if (link == null || PeerPort == 0 || s.users.Count == 0)
                return;
            try
            {
                using (var peer = new System.Net.Sockets.TcpClient(link.lnkaddr, PeerPort))
                using (var r = new System.IO.StreamReader(peer.GetStream()))
                using (var w = new System.IO.StreamWriter(peer.GetStream()) { NewLine = "\n", AutoFlush = true })
                {
                    r.ReadLine();
                    w.WriteLine("{" + s.users[0].name + " " + s.users[0].password + " unencrypted}");
                    r.ReadLine();
                    w.WriteLine("{peergroup " + info.grprmname + " " + (info.grprole == "Primary" ? "Secondary" : "Primary") + " " + info.grpstate + "}");
                    r.ReadLine();
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
        }

        /// <summary>The state its peer hands over for one of this array's groups.</summary>
        string PeerGroup(List<string> w)
        {
            InServRemoteCopyGroupdata g = Group(w[0]);
            if (g == null)
                return Fail("Group " + w[0] + " does not exist");
            g.groupinfo.grprole = w[1];
            g.groupinfo.grpstate = w[2];
            SetVolumes(g, w[2] == "Started" ? "Synced" : "Stopped");
            return Ok("{}");
        }

        static void SetVolumes(InServRemoteCopyGroupdata g, string state)
        {
            foreach (InServRemoteCopyGroupvvdata v in g.groupvvdata ?? new List<InServRemoteCopyGroupvvdata>())
                v.vvstatus = state;
        }
    }
}
