using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.ComponentModel;

using CalvivoTcl;

using System.Reflection;
using System.Threading;
using TalteNia;

namespace CalvivoTclWebService
{
	/// <summary>
	/// One pooled session to an InServ: owns a CalvivoTclClient and a background worker that closes it
	/// after iTclConnTimeout ms without access. Callers take lockAccess before touching
	/// dtLastAccessTime or the client.
	/// </summary>
	public class CalvivoTclSessionSvc
	{
		public CalvivoTclClient CalvivoCli;

		public string InServ { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public bool UseSSL { get; set; }
		public TalteNia.PasswordType PassType { get; set; }
		private int TclPort { get; set; }
		public string Signature { get; set; }

		public DateTime dtLastAccessTime = DateTime.Now;
		public string sThreadID = "";
		/// <summary>
		/// Milliseconds; -1 means never time out. Any value &lt;= 0 makes the monitor only poll for
		/// termination every 5 seconds.
		/// </summary>
		public int iTclConnTimeout = ConstData.TCL_TIMEOUT_DEFAULT_MILISEC;	// datetime in miniSeconds; default timeout is 5 minutes
		public BackgroundWorker svcTclConnMonitorWorker = new BackgroundWorker();

		AutoResetEvent TerminateWorkerHandle = new AutoResetEvent(false);
		public ManualResetEvent WorkerOffHandle = new ManualResetEvent(true);	// when true, the monitoring worker is off.  when false, then the monitoring thread is running

		public readonly object lockAccess = new object();

		public CalvivoTclSessionSvc(string InServ, string user, string password, PasswordType passtype, bool usessl, int tclport, string signature, CalvivoTclClient existingCalvivoCli)
		{
			this.InServ = InServ;
			User = user;
			Password = password;
			UseSSL = usessl;
			TclPort = tclport;
			Signature = signature;
			PassType = passtype;
			sThreadID = "<" + InServ + ":" + user + ":" + signature + ":" + AppDomain.GetCurrentThreadId().ToString() + ">";
			EstablishTclConn(existingCalvivoCli);
			RMWALog.Always("New session has been opened for access to <" + InServ + ">");
		}

		public void SetTclKeepAliveTimeout(int Minutes)
		{
			// Only positive minutes or -1 are accepted; 0 and other negatives leave the current
			// timeout unchanged. Example: 5 minutes gives 300000 ms.
			if (Minutes <= 0 && Minutes != -1)
				return;

			if (Minutes > 0)
				iTclConnTimeout = Minutes * 60 * 1000;
			else
				iTclConnTimeout = Minutes;
			RMWALog.Always("InServ connection keep alive timeout is set to " + Minutes + " minutes.");
		}

		private void tclConnMonitoringWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try {
				WorkerOffHandle.Reset();
				RMWALog.Always(sThreadID + MethodBase.GetCurrentMethod().Name + " started");

				TerminateWorkerHandle.Reset();

				while (true) {
					if (iTclConnTimeout > 0) {
						// Waiting on the terminate handle instead of sleeping lets ResetVariables
						// stop the worker at once rather than after a full timeout period.
						if (TerminateWorkerHandle.WaitOne(iTclConnTimeout, false) || svcTclConnMonitorWorker.CancellationPending) {
							CalvivoCli.Close();		// force the tpdcli to shosw down the tcl connection immediately
							return;
						} else {
							lock (lockAccess) {
								TimeSpan diff = DateTime.Now.Subtract(dtLastAccessTime);

								// The idle check runs once per timeout interval, so a connection
								// can stay open up to nearly twice iTclConnTimeout after its last
								// access.
								if (iTclConnTimeout != -1 && diff.TotalMilliseconds > iTclConnTimeout) {
									CalvivoCli.Close();
									return;
								}
							}
						}
					} else {
						if (TerminateWorkerHandle.WaitOne(5000, false) || svcTclConnMonitorWorker.CancellationPending)
							break;
					}
				}
				CalvivoCli.Close();
			} catch (Exception ex) {
				// Set here so a thread blocked in ResetVariables on WorkerOffHandle is released
				// even when the worker fails.
				WorkerOffHandle.Set();
				RMWALog.Always(sThreadID + MethodBase.GetCurrentMethod().Name + " Exception: " + ex.Message);
				throw new Exception(sThreadID + MethodBase.GetCurrentMethod().Name + " Exception: " + ex.Message);
			}
		}

		private void tclConnMonitoringWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			RMWALog.Always(sThreadID + "tclWorker thread exited.");
			// Bugid 26884 if this is local and the WorkerOffHandle is being waited on by another thread, this set will be missed
			// and the other thread will hang; so moving this line inot ResetVariables to prevent this from happening, since it's critical
			// to ensure otherwise when the other thread waits, it could wait forever and cause hanging condition for a process.
			WorkerOffHandle.Set();
		}

		/// <summary>
		/// bForce only closes the client and leaves the monitor running; otherwise the monitor is
		/// signalled, given 10 seconds to exit, and the client is then closed. CalvivoCli is null
		/// afterwards either way.
		/// </summary>
		public void ResetVariables(bool bForce)
		{
			if (bForce) {
				if (CalvivoCli != null)
					CalvivoCli.Close();
			} else {
				// A set WorkerOffHandle means no monitor is running, so there is nothing to stop;
				// with no monitor the client is closed here.
				if (WorkerOffHandle.WaitOne(0) == false) {
					TerminateWorkerHandle.Set();
					svcTclConnMonitorWorker.CancelAsync();
					// should automatically exit since it receives the signal above
					if (WorkerOffHandle.WaitOne(10000, false) == false) {
						svcTclConnMonitorWorker.CancelAsync();
						RMWALog.Always(sThreadID + "tclWorker thread does not exit gracefully.");
					}

					CalvivoCli.Close();
					// Set again because a worker that did not exit in time never reached its
					// completion handler.
					WorkerOffHandle.Set();
				} else if (CalvivoCli != null) {
					CalvivoCli.Close();
				}
			}

			CalvivoCli = null;
		}

		/// <summary>
		/// A null curCalvivoCli opens a fresh client after tearing down the old one; otherwise the
		/// given client is adopted as is.
		/// </summary>
		public void EstablishTclConn(CalvivoTclClient curCalvivoCli)
		{
			try {
				if (curCalvivoCli == null) {
					RMWALog.Always(sThreadID + "Re-establish InServ <" + InServ + "> connection...");

					ResetVariables(false);
					CalvivoCli = new CalvivoTclClient(InServ, User, Password, PassType, UseSSL, TclPort, Signature);
					CalvivoCli.Open();
				} else {
					CalvivoCli = curCalvivoCli;
				}

				if (iTclConnTimeout > 0) {
					// We need to start the monitoring worker thread, which is used to timeout the connection if the connection has been idle for certain period
					// of time set by the caller
					if (svcTclConnMonitorWorker.IsBusy == false) {
						svcTclConnMonitorWorker.WorkerSupportsCancellation = true;
						// The handlers are taken off before they are added, so after a reconnect
						// DoWork and RunWorkerCompleted are each subscribed once.
						svcTclConnMonitorWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(tclConnMonitoringWorker_DoWork);
						svcTclConnMonitorWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(tclConnMonitoringWorker_RunWorkerCompleted);
						svcTclConnMonitorWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(tclConnMonitoringWorker_DoWork);
						svcTclConnMonitorWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(tclConnMonitoringWorker_RunWorkerCompleted);
						svcTclConnMonitorWorker.RunWorkerAsync();

						// We don't want to proceed to next step of current thread until the worker thread launched by this connection object has been powered up
						// i.e. the worker thread really gets going and begin to do its job.
						for (int i = 0; i < 60; i++) {
							Thread.Sleep(1000);
							if (svcTclConnMonitorWorker.IsBusy)
								break;
						}
					}
				}
				RMWALog.Always(sThreadID + "End of InServ <" + InServ + "> connection re-establishment...");
			} catch (Exception ex) {
				// Rethrowing with "throw ex" resets the stack trace to this method.
				throw ex;
			}
		}
	}

	/// <summary>
	/// Process-wide state: the web host, the pool of sessions keyed by session id, and the worker
	/// that expires idle sessions.
	/// </summary>
	public class CalvivoGlobalResource
	{
		public WebServiceHost CalvivoWebHost;
		public Thread LogThread;

		public Dictionary<string, CalvivoTclSessionSvc> sessionPool = new Dictionary<string, CalvivoTclSessionSvc>();

		public AutoResetEvent TerminateSessPoolWorkerHandle = new AutoResetEvent(false);
		public AutoResetEvent WorkerExitNotificationHandle = new AutoResetEvent(false);
		public BackgroundWorker svcMonitorWorker = new BackgroundWorker();

		/// <summary>
		/// String literals are interned, so every lock on these fields across the process shares
		/// the same monitor object.
		/// </summary>
		public readonly string lockSessObject = "Lock Session Object";
		public readonly string LockCalvivoObject = "Lock Object";

		public bool bRunAsWebService;

		public int sessionTimeoutValue { get; private set; }
		public int tpdkeepAliveTimeoutValue { get; private set; }

		public void sessionPoolWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try {
				RMWALog.Always("sessionPoolWorker started");

				while (true) {
					// Wakes every 5 minutes to expire idle sessions, or at once when
					// ReleaseResources signals shutdown.
					if (TerminateSessPoolWorkerHandle.WaitOne(ConstData.SESSION_MONITOR_INTERVAL, false)) {
						lock (lockSessObject) {
							// Bugid 27913 - when it's time to terminat ethe host, we need to close all open TCL sessions before exit to re-cycle port numbers
							foreach (KeyValuePair<string, CalvivoTclSessionSvc> tclSession in sessionPool) {
								lock (tclSession.Value.lockAccess) {
									// Forced reset closes each client directly so port numbers are
									// recycled before the host exits.
									tclSession.Value.ResetVariables(true);
								}
							}

							sessionPool.Clear();
							break;
						}
					} else {
						lock (lockSessObject) {
							// puting this sequence inot a list instead of using in a dictionary by itself
							// because foreach enumerator does not allow stuff inside the foreach to change the
							// underlying collection, which occurs when calling sessionPool.Remove() inside a foreach
							List<string> toBeRemovedKeys = new List<string>();

							foreach (KeyValuePair<string, CalvivoTclSessionSvc> tclSession in sessionPool) {
								lock (tclSession.Value.lockAccess) {
									TimeSpan diff = DateTime.Now.Subtract(tclSession.Value.dtLastAccessTime);

									// Hours of idleness; -1 disables expiry, so an unset value of
									// 0 expires any session idle longer than zero hours.
									if (sessionTimeoutValue != -1 && diff.TotalHours > sessionTimeoutValue) {
										RMWALog.Always("SessionID <" + tclSession.Key.ToString() + "> has been idled over the session timeout period of <" + sessionTimeoutValue.ToString() + "> hours. This session is now forcibly closed.");
										tclSession.Value.ResetVariables(false);
										toBeRemovedKeys.Add(tclSession.Key);
									}
								}
							}

							foreach (string key in toBeRemovedKeys) {
								sessionPool.Remove(key);
							}
						}
					}
				}
			} catch (Exception ex) {
				throw new Exception("sessionPoolWorker_DoWork Exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Closes only the first session whose key contains sessUrl; returns -2 when none matches,
		/// 0 otherwise.
		/// </summary>
		public int CloseSession(string sessUrl)
		{
			List<string> toBeRemoved = new List<string>();

			lock (lockSessObject) {
				foreach (KeyValuePair<string, CalvivoTclSessionSvc> tclSess in sessionPool) {
					if (tclSess.Key.Contains(sessUrl)) {
						RMWALog.Always("SessionID <" + tclSess.Key.ToString() + "> is now forcibly closed.");
						lock (tclSess.Value.lockAccess) {
							tclSess.Value.ResetVariables(false);
						}
						toBeRemoved.Add(tclSess.Key);
						break;
					}
				}

				if (toBeRemoved.Count == 0) {
					return -2;
				}

				foreach (string key in toBeRemoved) {
					sessionPool.Remove(key);
				}
			}
			return 0;
		}

		// This is the callback function when the session pool worker is canceled and exits running
		public void sessionPoolWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			RMWALog.Always("Session Pool Worker thread exited.");
			WorkerExitNotificationHandle.Set();
		}

		public void ReleaseResources()
		{
			TerminateSessPoolWorkerHandle.Set();
			if (CalvivoWebHost != null)
				CalvivoWebHost.Close();

			// Waits up to 5 minutes for the pool worker to close all sessions before the log
			// thread is told to stop.
			if (WorkerExitNotificationHandle.WaitOne(300000, false) == false)
				RMWALog.Always("Session Pool Worker thread does not exit gracefully.");

			RMWALog.terminate = true;	// to notify the background log thread quit running
		}

		/// <summary>
		/// Accepts positive hours or -1 (never); other values leave the setting as it was.
		/// </summary>
		public void SetSessionTimeOut(int iHour)
		{
			if (iHour <= 0 && iHour != -1)
				return;
			sessionTimeoutValue = iHour;
			RMWALog.Always("SetSessionTimeOut value = " + iHour.ToString() + " hour(s)");
		}

		public void SetCalvivoKeepAliveTimeout(int iMinute)
		{
			if (iMinute <= 0 && iMinute != -1)
				return;
			tpdkeepAliveTimeoutValue = iMinute;
			RMWALog.Always("CalvivoKeepAliveTimeout value = " + iMinute.ToString() + " minute(s)");
		}
	}
}
