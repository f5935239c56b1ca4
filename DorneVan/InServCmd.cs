namespace DorneVan
{
	using System;
	using System.Diagnostics;
	using System.Text;
	using System.Collections.Generic;
	using System.Collections;
	using System.Threading;

	/// <summary>
	/// Return summary information from the command line utility 'cli'
	/// </summary>
	internal class InServCmd
	{
		/// <summary>
		/// Tag identifying the standard output read
		/// </summary>
		private object objStdOut = "StdOut";
		/// <summary>
		/// Tag identifying the error output read
		/// </summary>
		private object objErrOut = "ErrOut";

		/// <summary>
		/// Both read buffers and the decode array share this size.
		/// </summary>
		private const int BUFFER_SIZE = 8196;
		/// <summary>
		/// Each stream has its own stateful decoder, since their reads complete on separate threads
		/// and a multibyte character may be split across reads on one stream.
		/// </summary>
		private Decoder StreamDecode = System.Text.Encoding.UTF8.GetDecoder();
		private Decoder ErrorStreamDecode = System.Text.Encoding.UTF8.GetDecoder();
		private byte[] BufferReadStandardOutput = new byte[BUFFER_SIZE];
		private byte[] BufferReadErrorOutput = new byte[BUFFER_SIZE];

		/// <summary>
		/// Initializes a string that records the standard output
		/// </summary>
		private string sStandardOutput = "";

		private Process procInServCLI;
		private int iProcessID = 0;

		private Queue<string> InServOutputQueue = new Queue<string>();
		private Queue<string> InServErrorQueue = new Queue<string>();

		private bool bSessOpen = false;
		private bool bStdOutCallBackOn = false;
		private bool bStdErrOutCallBackOn = false;

		/// <summary>
		/// Drains and joins every complete stdout chunk. It returns null, not an empty string, when
		/// nothing is queued.
		/// </summary>
		private string GetStandardOutputString()
		{
			string szStdOutStr = null;

			lock(InServOutputQueue)
			{
				if (InServOutputQueue.Count > 0)
				{
					IEnumerator enumInServOutputQueue = InServOutputQueue.GetEnumerator();
					while(enumInServOutputQueue.MoveNext())
						szStdOutStr += enumInServOutputQueue.Current as string;
					InServOutputQueue.Clear();
				}
			}
			return szStdOutStr;
		}

		private string GetErrorOutputString()
		{
			string szStdErrStr = null;

			lock(InServErrorQueue)
			{
				if (InServErrorQueue.Count > 0)
				{
					IEnumerator enumInServErrorQueue = InServErrorQueue.GetEnumerator();
					while(enumInServErrorQueue.MoveNext())
						szStdErrStr += enumInServErrorQueue.Current as string;
					InServErrorQueue.Clear();
				}
			}
			return szStdErrStr;
		}

		/// <summary>
		/// Peek the current remote InServ sending back message.
		/// </summary>
		public string PeekErrorOutputString()
		{
			string szStdErrStr = null;

			lock(InServErrorQueue)
			{
				IEnumerator enumInServErrorQueue = InServErrorQueue.GetEnumerator();
				while(enumInServErrorQueue.MoveNext() == true)
					szStdErrStr += (string) enumInServErrorQueue.Current;
			}
			return szStdErrStr;
		}

		/// <summary>
		/// Produce a bool value informing if we have got expected output from InServ.
		/// Expected output goes to output queue, unexpecte output goes to error queue.
		/// </summary>
		public bool HasSuccessOutputString()
		{
			// Polls about once a millisecond for up to 180000 iterations. Sleep granularity makes
			// the real wait longer than 180 seconds.
			int iWaitMilliSecs = 180 * 1000;
			while (iWaitMilliSecs-- > 0)
			{
				lock (InServErrorQueue)
				{
					// Error text means failure once the reply's prompt has reached stdout. Until
					// then this round only waits, and sleeps like any other.
					if (InServErrorQueue.Count > 0)
					{
						lock(InServOutputQueue)
						{
							if (InServOutputQueue.Count > 0) return false;
						}
					}
				}
				// Output reaches the queue only when a chunk ends with the "cli% " prompt, so true
				// means a whole command reply has arrived.
				lock(InServOutputQueue)
				{
					if (InServOutputQueue.Count > 0)
						return true;
				}
				Thread.Sleep(1);
			}

			return false;
		}

		/// <summary>
		/// Initialize data.
		/// </summary>
		private void InitializeData()
		{
			sStandardOutput = "";
			iProcessID = 0;
		}

		/// <summary>
		/// Open one session on a zentetra InServ.
		/// </summary>
		/// <param name="sInServName">The name of the destination InServ.</param>
		/// <param name="sUserName">The user name of the destination InServ.</param>
		/// <param name="sPassword">The password of the destination InServ.</param>
		/// <param name="sErrMsg">The error message returned by session open.</param>
		private int OpenInServSess(string sInServName, string sUserName, string sPassword, ref string sErrMsg)
		{
			int iErrCode = 0;
			// Quotes are stripped from the system name so it cannot break out of the quoted -sys
			// argument.
			string szCliArguments = "-sys \"" + (sInServName ?? "").Replace("\"", "") + "\" -csvtable";
			cliLog.writeMessage(FenroRix.LogLevel.verbose, szCliArguments, 3029);
			try 
			{
				procInServCLI = new Process();
			  	//Set up the process's input and output.
				procInServCLI.StartInfo.UseShellExecute = false;
				procInServCLI.StartInfo.FileName = "cli.exe";
				procInServCLI.StartInfo.Arguments = szCliArguments;
				procInServCLI.StartInfo.CreateNoWindow = true;
				procInServCLI.StartInfo.RedirectStandardError = true;
				procInServCLI.StartInfo.RedirectStandardOutput = true;
				procInServCLI.StartInfo.RedirectStandardInput = true;
				procInServCLI.EnableRaisingEvents = true;
				if (procInServCLI.Start() == false)
				{
					iErrCode = 1069;
					throw new CalvivoSRAException("");
				}

				// Unbuffered communication
				procInServCLI.StandardInput.AutoFlush = true;
				procInServCLI.StandardInput.WriteLine(sUserName);
				procInServCLI.StandardInput.WriteLine(sPassword);

				// The flags must be set before the reads start, because the callbacks check
				// bSessOpen to decide whether to re-arm after a read error.
				bSessOpen = true;
				bStdErrOutCallBackOn = bStdOutCallBackOn = true;
				ProcessCLIOutput();
				if (HasSuccessOutputString() == true)
				{
					// Discards the login banner and prompt so the first command's reply is not
					// mixed with them.
					GetStandardOutputString();
				}
				else
				{
					string szStdErrStr = GetErrorOutputString();
					if (string.IsNullOrEmpty(szStdErrStr) == false)
						sErrMsg = szStdErrStr;
					iErrCode = 1070;
					throw new CalvivoSRAException(sErrMsg);
				}
			}
			catch (System.Exception e)
			{
				CalvivoSRAException calvivoExcep = e as CalvivoSRAException;
				if (calvivoExcep == null)
				{
					iErrCode = 1001;
					sErrMsg = e.Message;
				}
				cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, iErrCode);
				// A failed open closes the started process and leaves the session marked closed,
				// so the next submit tries again from the start.
				CloseInServSess();
				bSessOpen = false;
			}

			return iErrCode;
		}

		/// <summary>
		/// Clean up the session.
		/// </summary>
		public void Cleanup()
		{
			CloseInServSess();
			ClearOutputQueue();
		}

		/// <summary>
		/// Clear the remote InServ output queue.
		/// </summary>
		private void ClearOutputQueue()
		{
			lock(InServOutputQueue)
			{
				InServOutputQueue.Clear();
			}
			lock(InServErrorQueue)
			{
				InServErrorQueue.Clear();
			}
		}
		/// <summary>
		/// Close the session on the remote InServ.
		/// </summary>
		private int CloseInServSess()
		{
			// Close session once on demand
			if (bSessOpen == true)
			{
				// Closing the streams makes the pending async reads fail or end; with bSessOpen
				// already false, the callbacks then clear their flags and stop re-arming.
				bSessOpen = false;
				procInServCLI.StandardInput.Close();
				procInServCLI.StandardOutput.Close();
				procInServCLI.StandardError.Close();
				procInServCLI.Close();
				// Wait for the read callback return
				for (int i = 0; i < 3; ++i)
				{
					if (bStdErrOutCallBackOn == false && bStdOutCallBackOn == false)
						break;
					Thread.Sleep(5000);
				}
			}
			
			return 0;
		}

		/// <summary>
		/// Submit InServ command to InServ by InServ CLI
		/// </summary>
		public int SubmitInServCommand(string sInServName, string sUserName, string sPassword, string sPasswdPath, string sInServCmd, ref string sErrMsg)
		{
			using (new funcTrace()) 
			{
				// Clears any partial stdout left from an earlier command before this one is sent.
				InitializeData();

				// The session is opened on first use and reused by later commands.
				if (bSessOpen == false)
				{
					int iRetCode = OpenInServSess(sInServName, sUserName, sPassword, ref sErrMsg);
					if (iRetCode != 0)
						return iRetCode;
				}

				cliLog.writeMessage(FenroRix.LogLevel.verbose, sInServCmd, 3029);
				procInServCLI.StandardInput.WriteLine(sInServCmd);
			}
			return 0;
		}

		/// <summary>
		/// Runs one command and waits for its reply. Returns 0 with stdout filled, the open error
		/// code, or -1 with the error text in sErroutput.
		/// </summary>
		public int RunInServCommand(string sInServName, string sUserName, string sPassword, string sPasswdPath, string sInServCmd, ref StringBuilder sStdoutput, ref StringBuilder sErroutput)
		{
			using (new funcTrace()) 
			{
				string sErrMsg = "";
				int iRetCode = 0;

				if (sStdoutput.Length > 0)
				{
					sStdoutput.Remove(0, sStdoutput.Length);
				}
				if (sErroutput.Length > 0)
				{
					sErroutput.Remove(0, sErroutput.Length);
				}

				if ((iRetCode = SubmitInServCommand(sInServName, sUserName, sPassword, sPasswdPath, sInServCmd, ref sErrMsg)) != 0)
				{
					sErroutput.Append(sErrMsg);
					return iRetCode;
				}

				if (HasSuccessOutputString() == true)
				{
					sStdoutput.Append(GetStandardOutputString());
					return 0;
				}
				string szStdErrStr = GetErrorOutputString();
				//Clear the standard output queue to be safe.
				GetStandardOutputString();
				
				if (string.IsNullOrEmpty(szStdErrStr) == false) {
					// These messages mean the session itself failed, so it is torn down and the
					// command is retried once on a new session.
					if (szStdErrStr.Contains("connection is broken") ||
						szStdErrStr.Contains("Badly formatted status response") ||
						szStdErrStr.Contains("reports an unrecognized status") ||
						szStdErrStr.Contains("Connection error") ||
						szStdErrStr.Contains("connection broken")) {
						cliLog.writeMessage(FenroRix.LogLevel.verbose, szStdErrStr, 2015);
						Cleanup();
						if ((iRetCode = SubmitInServCommand(
							sInServName, sUserName, sPassword, sPasswdPath, 
							sInServCmd, ref sErrMsg)) != 0) {
							sErroutput.Append(sErrMsg);
							return iRetCode;
						}
						if (HasSuccessOutputString() == true) {
							sStdoutput.Append(GetStandardOutputString());
							return 0;
						}
						szStdErrStr = GetErrorOutputString() ?? "";
						// On the retry these messages mean the first attempt already took effect,
						// so the command counts as a success.
						if (sInServCmd.Contains("creategroupsv")) {
							if (szStdErrStr.Contains("in use by volume id")) {
								return 0;
							}
						}
						else if (sInServCmd.Contains("createvlun")) {
							if (
								szStdErrStr.Contains(
									"is already taken")) {
								return 0;
							}
						}
						sErroutput.Append(szStdErrStr);
					}
					else {
						sErroutput.Append(szStdErrStr);
					}
				}
				return -1;
			}
		}
		/// <summary>
		/// Call back event handler to handle the standard output from CLI.
		/// </summary>
		private void ReadOutputCallBack(IAsyncResult asyncResult)
		{
			try 
			{
				int iDataReadCount = 0;
				// AsyncState holds the tag passed to BeginRead, so it tells which stream finished.
				if (asyncResult.AsyncState.ToString().CompareTo(objErrOut.ToString()) != 0)
				{
					try 
					{
						iDataReadCount = procInServCLI.StandardOutput.BaseStream.EndRead(asyncResult);
					}
					catch (System.Exception)
					{
						// A read error after close ends the read loop; while the session is open,
						// the read is simply started again.
						if (bSessOpen == false)
						{
							bStdOutCallBackOn = false;
							return;
						}
						procInServCLI.StandardOutput.BaseStream.BeginRead(
							BufferReadStandardOutput, 0, BUFFER_SIZE, 
							new AsyncCallback(ReadOutputCallBack), objStdOut);
						return;
					}
					// A zero-byte read means end of stream; no new read is started, and the flag
					// is cleared so that CloseInServSess need not wait.
					if (iDataReadCount == 0)
						bStdOutCallBackOn = false;
					if (iDataReadCount > 0)
					{
						char[] CharRead = new char[BUFFER_SIZE];
						int chars = StreamDecode.GetChars(
							BufferReadStandardOutput, 0, iDataReadCount, 
							CharRead, 0);
						if (chars > 0)
						{
							string sInServOutputLine = new string(CharRead, 0, chars);
							sStandardOutput += sInServOutputLine;
							// Only a chunk ending in the prompt completes a reply. If the prompt
							// is split across two reads, the reply stays buffered.
							if (sInServOutputLine.EndsWith("cli% ") == true)
							{
								lock (InServOutputQueue)
								{
									InServOutputQueue.Enqueue(sStandardOutput);
								}
								sStandardOutput = "";
							}
						}
						procInServCLI.StandardOutput.BaseStream.BeginRead(
							BufferReadStandardOutput, 0, BUFFER_SIZE, 
							new AsyncCallback(ReadOutputCallBack), objStdOut);
					}
				}
				else 
				{
					try 
					{
						iDataReadCount = procInServCLI.StandardError.BaseStream.EndRead(asyncResult);
					}
					catch (System.Exception)
					{
						if (bSessOpen == false)
						{
							bStdErrOutCallBackOn = false;
							return;
						}
						procInServCLI.StandardError.BaseStream.BeginRead(
							BufferReadErrorOutput, 0, BUFFER_SIZE, 
							new AsyncCallback(ReadOutputCallBack), objErrOut);
						return;
					}
					if (iDataReadCount == 0)
						bStdErrOutCallBackOn = false;
					if (iDataReadCount > 0)
					{						
						char[] CharRead = new char[BUFFER_SIZE];
						int chars = ErrorStreamDecode.GetChars(
							BufferReadErrorOutput, 0, iDataReadCount, 
							CharRead, 0);
						if (chars > 0)
						{
							string sInServErrorOutputLine = new string(CharRead, 0, chars);
							lock (InServErrorQueue)
							{
								// A chunk that is only a line break is dropped so it does not
								// count as an error.
								if (sInServErrorOutputLine.CompareTo(Environment.NewLine.ToString()) != 0)
									InServErrorQueue.Enqueue(sInServErrorOutputLine);
							}
						}
						procInServCLI.StandardError.BaseStream.BeginRead(
							BufferReadErrorOutput, 0, BUFFER_SIZE, 
							new AsyncCallback(ReadOutputCallBack), objErrOut);
					}
				}
			}
			catch (System.Exception e)
			{
				cliLog.writeMessage(FenroRix.LogLevel.verbose, e.ToString(), 1001);
			}
		}

		/// <summary>
		/// Call back function to read and parse the standard output from InServ CLI.
		/// </summary>
		public void ProcessCLIOutput()
		{
			procInServCLI.StandardError.BaseStream.BeginRead(
				BufferReadErrorOutput, 0, BUFFER_SIZE, 
				new AsyncCallback(ReadOutputCallBack), objErrOut);
			// The short delay staggers the two reads; stderr is armed first so early login errors
			// are caught.
			Thread.Sleep(100);
			procInServCLI.StandardOutput.BaseStream.BeginRead(
				BufferReadStandardOutput, 0, BUFFER_SIZE, 
				new AsyncCallback(ReadOutputCallBack), objStdOut);
		}

		/// <summary>
		/// Create one InServ CLI process
		/// </summary>
		public int CreateInServCLIProcess(string args)
		{
			using (new funcTrace())
			{
				// clear the system name and password file settings
				System.Environment.SetEnvironmentVariable("TPDSYSNAME", "");
				System.Environment.SetEnvironmentVariable("TPDPWFILE", "");

				try 
				{
					// Prepare the process block
					procInServCLI = new Process();
  					//Set up the process's input and output.
					procInServCLI.StartInfo.UseShellExecute = false;
					procInServCLI.StartInfo.FileName = "cli.exe";
					procInServCLI.StartInfo.Arguments = args;
					procInServCLI.StartInfo.CreateNoWindow = true;
					procInServCLI.StartInfo.RedirectStandardOutput = true;
					procInServCLI.StartInfo.RedirectStandardError = true;
					procInServCLI.StartInfo.RedirectStandardInput = true;
				    procInServCLI.EnableRaisingEvents = true;

					//Start the process.
					if (procInServCLI.Start() == false)
						return 3; /* fail to create process, exit clean*/
					iProcessID = procInServCLI.Id;
				}
				catch(Exception e)
				{
					cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), 1002);
					return 4;
				}
			}
			return 0;
		}
	}
} // DorneVan
