/*
 * Runs scripted command and response checks against a device reached through a VsxApi object and
 * reports the outcome. Raw events from the API are queued by api_OnRawEvent and signalled through
 * an AutoResetEvent, and WaitAllResponses drains that queue, matching each event against regular
 * expressions. Run picks an echo test, a script read from a file or embedded resource, or a
 * built-in script. Script lines pass through DoCommandResponse, which splits '#'-separated fields,
 * handles SLEEP, ECHO and IF lines itself, and otherwise calls SendAndWait to pace, send and wait.
 * Outcomes of the echo and file tests land in Result and ErrorExist, log lines and progress go out
 * through OnStatusEvent, and a separate method downloads the device log package over HTTP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;

namespace Dratavia.vertical
{
    internal class ApiScript
    {
        /// <summary>
        /// Set only by DoTestFromFile and never cleared, so once a run counts an error it stays
        /// true for the life of this instance; the echo and built-in tests leave it untouched.
        /// </summary>
        private bool errorExist = false;

        public bool ErrorExist
        {
           get { return errorExist; }
        }
        #region Exposed events
        /// <summary>
        /// Carries a progress value and a text line. OutLine raises it with Percent -1 and the
        /// text, while DoTestFromFile raises it with 0 to 100 and an empty Status, so a handler can
        /// tell progress from log text by the sign of Percent.
        /// </summary>
        public class statusEventArgs : EventArgs
        {
            private int _percent;
            private string _status;

            public statusEventArgs(int percent, string status)
            {
                _status = status;
                _percent = percent;
            }

            public int Percent { get { return _percent; } }
            public string Status { get { return _status; } }

        }
        public delegate void statusEvent(Object sender, statusEventArgs ev);
        public event statusEvent OnStatusEvent;

        /// <summary>
        /// Holds the outcome line of the last DoTestEcho or DoTestFromFile run; it starts empty and
        /// the built-in call test never writes it.
        /// </summary>
        public string Result
        {
            get { return result; }
        }
        #endregion

        /// <summary>
        /// Milliseconds, but WaitResponse divides by 1000 with integer division, so the wait is
        /// whole seconds: 15000 gives 15 s and 1500 gives 1 s.
        /// </summary>
        private int waitTimeout = 15000;
        public int WaitTimeout
        {
            get { return waitTimeout; }
            set { waitTimeout = value; }
        }

        /// <summary>
        /// Time of the previous send, read and updated by DelayBetweenCommands; it starts at
        /// construction time, so a send within 201 ms of creating the instance is also delayed.
        /// </summary>
        private DateTime timeLastCommand = DateTime.Now;

        /// <summary>
        /// When true, every OutLine call also raises OnStatusEvent, not only the calls that ask for
        /// it.
        /// </summary>
        private bool sendAllStatusEvents = false;

        public bool SendAllStatusEvents
        {
            get { return sendAllStatusEvents; }
            set { sendAllStatusEvents = value; }
        }

        private VsxApi api;
        private String result = "";
        /// <summary>
        /// Events from the device go into _Q only through syncQ, its synchronized wrapper:
        /// api_OnRawEvent enqueues and WaitAllResponses dequeues. QReady is set after each enqueue
        /// so a waiting loop wakes up, and being auto-reset, one Set releases one WaitOne.
        /// </summary>
        private Queue _Q;
        private Queue syncQ;
        private AutoResetEvent QReady;
        /// <summary>
        /// Static, so turning it on adds the extra trace lines for every instance at once.
        /// </summary>
        public static bool DEBUG_OUTPUT = false;
        /// <summary>
        /// Text of the last event that fully matched an expected pattern; DoCommandResponse resets
        /// it to null for each line, and a match made only on the part before a lookahead leaves it
        /// null.
        /// </summary>
        public string matchedResponse = null;

        /// <summary>
        /// A backslash right before '#' keeps it as text; GetCmdFields joins such fields back
        /// together.
        /// </summary>
        private static char[] cmdDelims = { '#' }; // '#' can't be part of a command or response
        /// <summary>
        /// Built-in script run by DoTestRPXstress, one pass per iteration. Each entry is a command,
        /// '#', and a regular expression the device reply must match; SLEEP entries pause for the
        /// given milliseconds instead of sending.
        /// </summary>
        private static string[] command_list = new string[] { 
              "echo junk#junk"
            , "echo more junk#more junk"
            , "notify callstatus#notify callstatus success|info: event/notification already active:callstatus"
            , "dial manual 1024 172.25.50.77 h323#notification:callstatus:outgoing:.*:.*:172.25.50.77:connected:1024:0:videocall"
            , "SLEEP#4000"
            , "hangup all#notification:callstatus:outgoing:.*:.*:.*:disconnected:1024:16:videocall"
            , "SLEEP#4000"
            };

        /// <summary>
        /// Script path or embedded resource name; while it is null, Run with no test name falls
        /// back to the built-in script.
        /// </summary>
        private string inFileName;

        /// <summary>
        /// The queue and event are built before subscribing to OnRawEvent, so the handler finds
        /// them ready for the first event.
        /// </summary>
        public ApiScript(VsxApi inApi)
        {
            _Q = new Queue();
            syncQ = Queue.Synchronized(_Q);
            QReady = new AutoResetEvent(false);
            char_delay = 0;
            sendAllStatusEvents = false;

            api = inApi;
            api.OnRawEvent += new VsxApi.rawEvent(api_OnRawEvent);
        }

        ~ApiScript() { }

        public string inFile
        {
            get { return inFileName; }
            set { inFileName = value; }
        }

        private int char_delay = 0;

        public int CharDelay
        {
            get { return char_delay; }
            set { char_delay = value; }
        }

        public void Run()
        {
            Run("", 1, null);
        }

        public void Run(EventWaitHandle abortConfig)
        {
            Run("", 1, abortConfig);
        }

        /// <summary>
        /// testname must not be null, since its Length is read; any non-empty name other than echo
        /// is only logged as unknown. num is the iteration count passed to whichever test is
        /// chosen.
        /// </summary>
        public void Run(string testname, int num, EventWaitHandle abortConfig)
        {
            // The pacing value is copied to the API once per run, so changing CharDelay during a
            // run has no effect until the next Run.
            api.CharDelay = char_delay;

            if (testname.Length > 0)
            {
                if (testname.Equals("echo"))
                {
                    DoTestEcho(num);
                }
                else
                {
                    OutLine("Unknown test: " + testname);
                }
            }
            else if (inFileName != null)
            {
                DoTestFromFile(num, abortConfig);
            }
            else
            {
                DoTestRPXstress(num);
            }
            OutLine("done.");
        }

        /// <summary>
        /// Processes incoming response from device
        /// </summary>
        /// <param name="ev"></param>
        void api_OnRawEvent(object sender, VsxApi.rawEventArgs ev)
        {
            // Enqueue happens before Set so that a waiter woken by QReady already finds the event
            // in the queue.
            syncQ.Enqueue(ev.String_event);
            if (DEBUG_OUTPUT == true)
            {
                OutLine("Message received is " + ev.String_event);
            }
            QReady.Set();
        }

        /// <summary>
        /// Output to the log.
        /// </summary>
        /// <param name="s"></param>
        public void OutLine(string s)
        {
            OutLine(s, false);
        }

         /// <summary>
        /// Output to the log and possibly a status event (if bSendStatusEvent is true, or always, if sendAllStatusEvents is true)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="bSendStatusEvent">Whether to send a status event</param>
        private void OutLine(string s, bool bSendStatusEvent)
        {
            // Each log line starts with the device address and ' ### '.
            log.Log(api.Address + " ### " + s);
 
            if (bSendStatusEvent || sendAllStatusEvents == true) // Send an event as well
            {
                if (OnStatusEvent != null)
                {
                    // Percent -1 marks a text-only status event.
                    OnStatusEvent(this, new statusEventArgs(-1, s));
                }
            }
        }

        /// <summary>
        /// Each command asks the device to echo a numbered sentence, and the expected regex anchors
        /// it with ^ and $, so the whole reply line must be exactly that sentence. Errors are only
        /// counted and logged; the loop always runs all iterations.
        /// </summary>
        private void DoTestEcho(int numIterations)
        {
            int errorCount = 0;

            // Drops events left from earlier commands so they cannot satisfy the first wait.
            syncQ.Clear();

            // Test "echo"
            for (int i = 0; i < numIterations; i++)
            {
                string cmd = "echo This is a test command " + i;
                string resp = "^This is a test command " + i + "$";

                // Pauses add up: i = 0 and i = 100 sleep 1 s plus 3 s, i = 10 or 20 sleep only 1
                // s, and other values do not sleep.
                if (i % 10 == 0)
                    Thread.Sleep(1000);
                if( i % 100 == 0 )
                    Thread.Sleep(3000);

                if (SendAndWait(cmd, resp) == false)
                {
                    errorCount++;
                    OutLine("ERROR Waiting for " + resp);
                }
            }

            if (errorCount == 0)
            {
                result = "SUCCESS - no errors found.";
            }
            else
            {
                result = "FAILED - found errors: " + errorCount + ".";
            }
            OutLine(result);
        }

        /// <summary>
        /// Runs the script numIterations times. The script is read from
        /// inFile, unless that name is prefixed with the local assembly
        /// name; then it is loaded as an embedded resource. Each line is
        /// passed to DoCommandResponse(); lines beginning with '#' are
        /// ignored. "CONTINUE ON ERROR" and "ABORT ON ERROR" lines select
        /// whether an error stops the run. After a cancel request only
        /// lines prefixed with "FINAL#" are still executed.
        /// </summary>
        /// <param name="numIterations"></param>
        private void DoTestFromFile(int numIterations, EventWaitHandle abortConfig)
        {
            int errorCount = 0;
            bool bAborted = false;
            bool bDisconnected = false;
            // Declared outside the iteration loop, so an ABORT ON ERROR line stays in force for
            // later iterations until a CONTINUE ON ERROR line is read.
            bool bContinueOnError = true;
            bool bError = false;

            syncQ.Clear();
            // Iterate through the whole thing numIterations times //
            for (int n = 0; n < numIterations && bAborted == false && bDisconnected == false; n++)
            {
                StreamReader sfile = null;
                try
                {
                    string line;

                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    // FullName reads 'Name, Version=..., ...', so cutting at the first comma
                    // leaves the simple name; for an assembly called Tool, an inFile of
                    // 'Tool.scripts.run.txt' is read from the manifest resources and anything else
                    // from disk.
                    string assemblyName = executingAssembly.FullName.Remove(
                        executingAssembly.FullName.IndexOf(','));

                    if (inFile.StartsWith(assemblyName + "."))
                    {
                        // A resource name that does not exist gives a null stream, and
                        // StreamReader then throws ArgumentNullException, which the catch below
                        // logs as one error.
                        sfile = new StreamReader(
                            executingAssembly.GetManifestResourceStream(inFile));
                    }
                    else
                    {
                        sfile = new StreamReader(inFile);
                    }

                    // Used only for the progress percentage. An empty file reads no lines, so a
                    // size of zero never reaches the division below.
                    long total_size = sfile.BaseStream.Length;
                    long done_length = 0;
                    //
                    // Read one command/response set at a time
                    //
                    int consecCommandsLack = 0;
                    while ((line = sfile.ReadLine()) != null)
                    {
                        // Progress is estimated by adding each line's encoded size plus one
                        // Environment.NewLine, which can differ from the file's real line ending;
                        // the cap at 99 below keeps the estimate from reaching 100.
                        done_length += sfile.CurrentEncoding.GetByteCount(line);
                        done_length += sfile.CurrentEncoding.GetByteCount(
                            System.Environment.NewLine);

                        // Checked before each line: once the API reports no connection the line is
                        // not run and the whole run ends with CODEC DISCONNECTED.
                        if (api.isConnected == false)
                        {
                            bDisconnected = true;
                            break;
                        }

                        if (bAborted == false)
                        {
                            if (abortConfig != null)
                            {
                                // A zero timeout polls the handle without blocking; once bAborted
                                // is true it is never polled again and stays true.
                                bAborted = abortConfig.WaitOne(0, false);
                            }
                        }

                        // After a cancel the file is still read to the end, but only FINAL# lines
                        // run, so the script can keep cleanup steps; option lines without the
                        // prefix are skipped as well.
                        if (bAborted == false || line.StartsWith("FINAL#"))
                        {

                            // Evaluate options and drop them on the floor
                            if (line.StartsWith("CONTINUE ON ERROR"))
                            {
                                bContinueOnError = true;
                                continue;
                            }

                            if (line.StartsWith("ABORT ON ERROR"))
                            {
                                bContinueOnError = false;
                                continue;
                            }
                            //
                            // this is a command, proceed 
                            //
                            if (line.StartsWith("FINAL#"))
                            {
                                // Removes the six characters of 'FINAL#' so the rest runs as a
                                // normal line: 'FINAL#hangup all#ok' becomes 'hangup all#ok'.
                                line = line.Substring(6);
                            }

                            if (line.StartsWith("SLEEP#"))
                            {
                                consecCommandsLack = 0;
                            }
                            else
                            {
                                consecCommandsLack++;
                                if (consecCommandsLack > 10) // delay every 10 commands to allow sync msgs to be read
                                {
                                    Thread.Sleep(1000);
                                    consecCommandsLack = 0;
                                }
                            }
                            //
                            // Process a line of code
                            //
                            int nErrorsFromThisLineOfCode = DoCommandResponse(line);

                            // Only in abort-on-error mode does a failing line end the read loop;
                            // the file is then closed and the check below also ends the iteration
                            // loop.
                            if (nErrorsFromThisLineOfCode > 0)
                            {
                                errorCount += nErrorsFromThisLineOfCode;
                                if (bContinueOnError == false)
                                {
                                    bError = true;
                                    break;
                                }
                            }

                            if (OnStatusEvent != null)
                            {
                                // Integer percentage of the bytes counted so far, e.g. 250 of 1000
                                // gives 25; it is held at 99 so that 100 is sent only at the end
                                // of a run that was neither cancelled nor disconnected.
                                long percent_done = (100 * done_length) / total_size;
                                if (percent_done > 99) percent_done = 99;
                                OnStatusEvent(this, new statusEventArgs((int)percent_done, ""));
                            }
                        }
                    }
                    sfile.Close();

                    if (bContinueOnError == false)
                    {
                        if (bError)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, such as a missing file or a non-numeric SLEEP value, is
                    // logged with status events, counted as one error and ends all remaining
                    // iterations; the iteration summary below is then skipped.
                    OutLine("EXCEPTION: " + ex.Message, true);
                    OutLine("EXCEPTION: " + ex.StackTrace, true);
                    OutLine("EXCEPTION: " + ex.ToString(), true);
                    OutLine("EXCEPTION: " + ex.Source, true);
                    if (sfile != null)
                        sfile.Close();
                    errorCount++;
                    break;
                }

                OutLine("========================================================");
                // errorCount is never reset between iterations, so this shows the running total,
                // not the count for this pass.
                OutLine("Iteration " + (n + 1) + "; errors: " + errorCount);
                OutLine("========================================================");

                if (errorCount > 0)
                {
                    errorExist = true;
                }
            }

            // bError is set only in abort-on-error mode, when a failing line stopped the run.
            if (bError)
                errorExist = true;

            // Cancel takes precedence over a disconnect, and both over the error count; only the
            // error-count outcomes send the final 100% progress event.
            if (bAborted)
            {
                result = "CANCELLED.";
            }
            else if (bDisconnected)
            {
                result = "CODEC DISCONNECTED.";
            }
            else
            {
                if (errorCount == 0)
                {
                    result = "SUCCESS - no errors found.";
                }
                else
                {
                    result = "FAILED - found errors: " + errorCount + ".";
                }

                // Let's be sure to send a 100% event upon completion.
                if (OnStatusEvent != null)
                {
                    OnStatusEvent(this, new statusEventArgs(100, ""));
                }
            }

            // The outcome is always raised as a status event as well as logged.
            OutLine(result, true);
        }

        /// <summary>
        /// Splits up the incoming by '#' and returns a list
        /// </summary>
        /// <param name="cmdResponse"></param>
        /// <returns></returns>
        private string[] GetCmdFields(string cmdResponse)
        {
            string[] termFields;
            // Example: 'echo 1\#2#1\#2' splits into 'echo 1\', '2', '1\', '2'; fields 0 and 2 end
            // with a backslash, so two joins give 'echo 1#2' and '1#2'.
            string[] cmdFields = cmdResponse.Split(cmdDelims);

            int numFields = cmdFields.Length;
            int numEscapes = 0;
            for (int i = 0; i < numFields - 1; i++)  // last element can't have escape sequence
            {
                if (cmdFields[i].EndsWith("\\"))
                {
                    numEscapes++;
                }
            }

            // Without escapes the split array is returned as it is.
            if (numEscapes == 0)
            {
                termFields = cmdFields;
            }
            else
            {
                // One slot fewer per join; each field is appended to the previous result while
                // that one still ends in a backslash, dropping the backslash and putting the '#'
                // back.
                termFields = new string[cmdFields.Length - numEscapes];

                int t = 0;
                termFields[t++] = cmdFields[0];
                for (int i = 1; i < numFields; i++)
                {
                    if (termFields[t - 1].EndsWith("\\"))
                    {
                        termFields[t - 1] = termFields[t - 1].Substring(0, termFields[t - 1].Length - 1) + '#' + cmdFields[i];
                    }
                    else
                    {
                        termFields[t++] = cmdFields[i];
                    }
                }
            }
            return termFields;
        }

        #region parse_if_statements

        /// <summary>
        /// Handles IF#cond#resp[#AND|OR#cond#resp...]#THEN#cmd#resp...[#ELSE#cmd#resp...].
        /// Conditions run through DoCommandResponse without status events and their failures are
        /// not counted; only failing THEN or ELSE pairs add errors, and a line that does not parse
        /// counts as one error.
        /// </summary>
        private int ProcessConditionalStatement(string line)
        {
            bool statementSuccess = false;
            ApiScript.Operator _operator = Operator.None;
            string[] conditions = null;
            string trueCmdResp = null;
            string falseCmdResp = null;

            int errorCount = 0;

            if (ParseConditionalStatement(line, out conditions, out _operator, out trueCmdResp, out falseCmdResp))
            {
                foreach (string cond in conditions)
                {
                    // statementSuccess ends as the result of the last condition run: with AND the
                    // loop stops at the first failure, with OR at the first success, and a single
                    // condition runs once. A SLEEP or ECHO condition returns no errors and so
                    // counts as true.
                    statementSuccess = (DoCommandResponse(cond, false) == 0);
                    // && binds tighter than ||, so this reads (failed and AND) or (succeeded and
                    // OR).
                    if (!statementSuccess && _operator == Operator.AND || statementSuccess && _operator == Operator.OR)
                    {
                        break;
                    }
                }
            }
            else
            {
                OutLine("ERROR invalid format: " + line, true);
                return 1;
            }

            string[] cmdFields = null;
            if (statementSuccess)
            {
                if (trueCmdResp != null)
                {
                    cmdFields = GetCmdFields(trueCmdResp);
                }
            }
            else if (falseCmdResp != null)
            {
                cmdFields = GetCmdFields(falseCmdResp);
            }

            if (cmdFields != null)
            {
                // Fields are taken in command and response pairs, and an odd last field is
                // ignored. SLEEP and ECHO act locally, other pairs are sent, and a failure is
                // logged and counted while later pairs still run.
                for (int i = 0; i < cmdFields.Length - 1; i += 2)
                {
                    if (cmdFields[i].Equals("SLEEP"))
                    {
                        // A non-numeric value makes int.Parse throw, which leaves this method; in
                        // DoTestFromFile that ends the run through its catch.
                        Thread.Sleep(int.Parse(cmdFields[i + 1]));
                    }
                    else if (cmdFields[i].Equals("ECHO"))
                    {
                        OutLine(cmdFields[i + 1], true);
                    }
                    else
                    {
                        statementSuccess = SendAndWait(cmdFields[i], cmdFields[i + 1]);
                        if (statementSuccess == false)
                        {
                            OutLine("ERROR Waiting for " + cmdFields[i + 1], true);
                            errorCount++;
                        }
                    }
                }
            }

            return errorCount;
        }

        // single-operator detection
        private enum Operator
        {
            None,
            AND,
            OR
        }

        private bool ParseConditionalStatement(
            string line,
            out string[] conditions,
            out Operator op,
            out string trueCmdResp,
            out string falseCmdResp)
        {
            // The out values are reset first so they are defined even when parsing fails and false
            // is returned.
            conditions = null;
            op = Operator.None;
            trueCmdResp = null;
            falseCmdResp = null;

            string conditionExpression = null;

            // Parse out expression, if cmd/resp pair

            string parseBlocks = "IF#(.*)#THEN#(.*)";
            // The greedy (.*) splits at the last '#THEN#', and both the condition and the THEN
            // text must be non-empty. For 'IF#status#online#THEN#ECHO#up#ELSE#ECHO#down' the
            // condition is 'status#online' and the rest goes on to the ELSE split.
            Match m = Regex.Match(line, parseBlocks);

            // expression is invalid
            if (!m.Success || m.Groups[1].Value.Length == 0 || m.Groups[2].Value.Length == 0)
            {
                return false;
            }

            conditionExpression = m.Groups[1].Value;
            trueCmdResp = m.Groups[2].Value;

            // parse out "else" block, if exists
            parseBlocks = "(.*)#ELSE#(.*)";
            // Again greedy, so the last '#ELSE#' divides the blocks; the example gives 'ECHO#up'
            // and 'ECHO#down'. An empty part before '#ELSE#' leaves the text unsplit, and an empty
            // part after it drops the ELSE with falseCmdResp left null.
            m = Regex.Match(trueCmdResp, parseBlocks);

            if (m.Success && m.Groups[1].Value.Length > 0)
            {
                trueCmdResp = m.Groups[1].Value;
                if (m.Groups[2].Value.Length > 0)
                {
                    falseCmdResp = m.Groups[2].Value;
                }
            }

            // IF#c#AND#c#AND#c#THEN#SLEEP|ECHO#PARM
            parseBlocks = "([^#]*#[^#]*)(?:#([^#]*)#([^#]*#[^#]*))*";
            // The pattern holds one command#response pair, then any number of operator and pair
            // repeats; each repeat is one capture of groups 2 and 3.
            m = Regex.Match(conditionExpression, parseBlocks);

            if (!m.Success)
            {
                return false;
            }

            List<string> conds = new List<string>();

            // For 'a#b#AND#c#d#AND#e#f', group 1 is 'a#b' and groups 2 and 3 capture 'AND', 'AND'
            // and 'c#d', 'e#f'. Text that does not form a full operator and pair is not captured,
            // so 'a#b#c' yields only 'a#b'.
            conds.Add(m.Groups[1].Value);

            string mop = null;
            // validate operator, creates list of conditions
            for (int i = 0; i < m.Groups[2].Captures.Count; i++)
            {
                // if missing group value, this is the last condition
                if (m.Groups[2].Captures[i].Value.Length == 0 || m.Groups[3].Captures[i].Value.Length == 0)
                {
                    // An empty operator or pair ends the list here; any later captures are
                    // dropped.
                    break;
                }

                // The first operator is remembered and every later one must equal it, so mixing
                // AND and OR rejects the whole line.
                if (mop == null)
                {
                    mop = m.Groups[2].Captures[i].Value;
                }
                else if (!mop.Equals(m.Groups[2].Captures[i].Value))
                {
                    // means that at least one of the conditions does not match the operator
                    return false;
                }

                conds.Add(m.Groups[3].Captures[i].Value);
            }

            // No operator means a single condition and Operator.None; an operator other than AND
            // or OR, compared case-sensitively, makes the line invalid.
            if (mop != null)
            {
                if (mop.Equals("AND"))
                {
                    op = Operator.AND;
                }
                else if (mop.Equals("OR"))
                {
                    op = Operator.OR;
                }
                else
                {
                    return false;
                }
            }

            conditions = conds.ToArray();

            return true;
        }
        #endregion parse_if_statements

        /// <summary>
        /// Process a line from test script.
        /// </summary>
        /// <remarks>
        /// The line holds '#' delimited fields: a command followed by the
        /// regular expression of the expected response. SLEEP, ECHO and
        /// IF# lines are handled locally.
        /// </remarks>
        /// <param name="cmdResponse"></param>
        /// <returns>Count of errors found in device response</returns>
        public int DoCommandResponse(string cmdResponse)
        {
            return DoCommandResponse(cmdResponse, true);
        }

        /// <summary>
        /// Process a line from test script.
        /// </summary>
        /// <remarks>
        /// The line holds '#' delimited fields: a command followed by the
        /// regular expression of the expected response. SLEEP, ECHO and
        /// IF# lines are handled locally.
        /// </remarks>
        /// <param name="cmdResponse"></param>
        /// <param name="bSendStatusEvent"></param>
        /// <returns>Count of errors found in device response</returns>
        public int DoCommandResponse(string cmdResponse, bool bSendStatusEvent)
        {
            int errorCount = 0;

            string command, response;
            bool bcm;

            bool skipLine = false;
            // Index of the command field; the field after it is the expected response or, for
            // SLEEP and ECHO, their argument.
            int COMMAND_ONLY = 0;

            // After trimming, blank lines and lines starting with '#' are skipped and yield zero
            // errors.
            cmdResponse = cmdResponse.Trim();
            // Cleared per line so a caller reading matchedResponse after this call sees only a
            // match made for this line.
            matchedResponse = null;
            if (cmdResponse.Length == 0) // nothing to do
            {
                skipLine = true;
            }
            else if (cmdResponse.StartsWith("#")) 
            {
                skipLine = true;
            }

            if (!skipLine)
            {
                // IF# lines are passed whole to ProcessConditionalStatement before any splitting,
                // so it does its own '#' parsing.
                if (cmdResponse.StartsWith("IF#"))
                {
                    return ProcessConditionalStatement(cmdResponse);
                }

                // Every line that gets here needs a second field: a line with no '#', such as
                // 'hangup all', makes the index below throw IndexOutOfRangeException.
                string[] cmdFields = GetCmdFields(cmdResponse);

                // Only the command is trimmed here; WaitAllResponses trims the expected response.
                command = cmdFields[0].Trim();

                // SLEEP pauses for the given milliseconds and never counts an error.
                if (command.Equals("SLEEP"))
                {
                    Thread.Sleep(Int32.Parse(cmdFields[COMMAND_ONLY + 1]));
                    bcm = true;
                }
                else if (command.Equals("ECHO"))
                {
                    // ECHO logs its text and always raises a status event, whatever
                    // bSendStatusEvent is.
                    OutLine(cmdFields[COMMAND_ONLY + 1], true);
                }
                else
                {
                    response = cmdFields[COMMAND_ONLY + 1];
                    // A command of NULL waits without sending, and a response of NULL sends
                    // without waiting; e.g. 'NULL#notification:.*' waits for an event the device
                    // sends on its own.
                    bcm = SendAndWait(command, response);
                    if (bcm == false)
                    {
                        // bSendStatusEvent only decides whether this error line also becomes a
                        // status event; conditions of IF lines pass false.
                        OutLine("ERROR Waiting for " + response, bSendStatusEvent);
                        errorCount++;
                    }
                }
            }

            return errorCount;
        }

        /// <summary>
        /// Public access to WaitAllResponses()
        /// </summary>
        /// <param name="expectedResponses"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public bool DoWaitAllResponses(List<string> expectedResponses, int timeout)
        {
            // timeout is in seconds. The caller's list is changed in place: entries are trimmed
            // and each matched pattern is removed, so what remains afterwards is what never
            // arrived.
            return WaitAllResponses(expectedResponses, timeout);
        }

        /// <summary>
        /// Runs the built-in call stress script.
        /// </summary>
        /// <param name="numIterations">The number of iterations</param>
        private void DoTestRPXstress(int numIterations)
        {
            int errorCount = 0;

            // Temporarily clear out any pesky notification subscribers

            // Don't care if this succeeds - could have failed before

            api.SendAPICommand("screen unregister");

            api.SendAPICommand("volume unregister");

            api.SendAPICommand("nonotify mutestatus");
            api.SendAPICommand("nonotify callstatus");
            api.SendAPICommand("hangup video");
            // Replies to the setup commands above are not waited for; the sleep gives them time to
            // arrive so the Clear below discards them instead of letting them match a scripted
            // pattern.
            Thread.Sleep(2000);
            syncQ.Clear();


            // Errors are totalled over all iterations; the outcome goes only to the log and Result
            // is left unchanged.
            for (int i = 0; i < numIterations; i++)
            {
                foreach (string cmdResp in command_list)
                {
                    errorCount += DoCommandResponse(cmdResp);
                }
            }

            string code = "";
            if (errorCount == 0)
            {
                code = "SUCCESS - no errors found";
            }
            else
            {
                code = "FAILED - found errors: " + errorCount;
            }
            OutLine(code);
        }

        /// <summary>
        /// Sends the given command and waits for expected response. If the command is NULL nothing is sent
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="expected"></param>
        /// <returns></returns>
        private bool SendAndWait(string cmd, string expected)
        {
            // Literal NULL means wait only; every real send is first paced by
            // DelayBetweenCommands.
            if (cmd != "NULL")
            {
                DelayBetweenCommands();
                OutLine("send   -->" + cmd);
                api.SendAPICommand(cmd);
            }
            return WaitResponse(expected);
        }

        /// <summary>
        /// Keeps at least 201ms between commands
        /// </summary>
        private void DelayBetweenCommands()
        {

            DateTime timeNow = DateTime.Now;
            TimeSpan deltaTime = timeNow - timeLastCommand;                                  
            double diffMs = deltaTime.TotalMilliseconds;
            // Example: a send 50 ms after the previous one sleeps 151 ms. A negative difference,
            // as after a clock change, causes no delay.
            if (diffMs >= 0 && diffMs < 201)
            {
                int delayMs = 201 - (int)diffMs;
                Thread.Sleep(delayMs);
            }
            // Taken after the sleep, so the next gap is measured from just before this send.
            timeLastCommand = DateTime.Now;
        }

        /// <summary>
        /// Waits for response
        /// </summary>
        /// <param name="expected"></param>
        /// <returns></returns>
        private bool WaitResponse(string expected)
        {
            bool retVal = false;

            List<string> expectedResponses = new List<string>();
            expectedResponses.Add(expected);
            // Wraps the single pattern in a list and converts waitTimeout to whole seconds, e.g.
            // 15000 ms to 15.
            retVal = WaitAllResponses(expectedResponses, waitTimeout / 1000);

            return retVal;
        }

        /// <summary>
        /// Wait for all targeted responses from expected responses list. The responses can come in any order.
        /// </summary>
        /// <remarks>
        /// Received responses are dequeued and matched against the expected
        /// regular expressions; a matched expression is removed from the list.
        /// Waiting ends when the list is empty or the timeout expires.
        /// </remarks>
        /// <param name="expectedResponses">List of responses in regular expression</param>
        /// <param name="timeout">Time out in seconds</param>
        /// <returns>true if all expected responses came in, false otherwise.</returns>
        private bool WaitAllResponses(List<string> expectedResponses, int timeout)
        {
            bool matched = false;
            bool finish = false;
            bool Pattern_match = false;
            bool retVal = false;
            // Marks a one-pattern wait, whose result is taken from Pattern_match at the end rather
            // than from the emptied list.
            bool bSingle = false;

            // Sanity check.
            if (expectedResponses != null && expectedResponses.Count > 0)
            {
                //
                // Debug print to make sure handler is waiting for the right kind of input
                //
                foreach (string strExpected in expectedResponses)
                {
                    if (DEBUG_OUTPUT)
                    {
                        OutLine("LOOKING FOR RESPONSE START AT: " + strExpected);
                    }
                }

                int delim;

                //  these always get trimmed - they probably shouldn't
                int expectedResLength = expectedResponses.Count;
                // Patterns are trimmed in place, which also changes the caller's list in
                // DoWaitAllResponses.
                for (int i = 0; i < expectedResLength; i++)
                {
                    expectedResponses[i] = expectedResponses[i].Trim();
                }

                // sanity check - receive no responses - just return
                if (expectedResLength == 1 && expectedResponses[0].Equals("NULL"))
                {
                    // A lone NULL pattern means no reply is expected; in a longer list NULL is
                    // just treated as a regex.
                    return true;
                }

                // single case - usually just a txt Message from the device
                if (expectedResLength == 1 && !expectedResponses[0].Equals("NULL"))
                {
                    bSingle = true;
                }

                DateTime timeNow = DateTime.Now;

                TimeSpan timeDelta = new TimeSpan(0, 0, timeout);


                // Deadline is timeout whole seconds from now; zero seconds gives a deadline
                // already reached, so only events already queued are examined.
                DateTime timeDone = timeNow + timeDelta;


                while (finish == false)
                {
                    DateTime timeCur = DateTime.Now;
                    // Passing the deadline only marks the loop to end; events already queued are
                    // still checked once more below before it exits.
                    if (timeCur > timeDone)
                    {
                        finish = true;
                    }

                    if (DEBUG_OUTPUT)
                    {
                        OutLine("ALL DONE :" + finish.ToString());
                    }
                    // Wait for new incoming messages to arrive
                    if (syncQ.Count <= 0 && finish == false)
                    {
                        // The wait lasts no longer than the time left; WaitOne returns false on
                        // timeout, which ends the loop, and a passed deadline is never undone.
                        finish = !QReady.WaitOne(timeDone - timeCur, false);
                        if (finish == true)
                        {
                            continue;
                        }
                    }

                    if (DEBUG_OUTPUT)
                    {
                        OutLine("syncQ.Count" + syncQ.Count);
                    }
                    // The patterns are copied so matched ones can be removed from
                    // expectedResponses while the copy is scanned.
                    string[] tmpResponses = new string[expectedResponses.Count];
                    expectedResponses.CopyTo(tmpResponses);

                    matched = false;
                    // Events are dequeued until one matches or the queue is empty; an event that
                    // matches no pattern is discarded and cannot satisfy a later wait. After a
                    // match the outer loop rechecks the deadline before taking the next event.
                    while (syncQ.Count > 0 && matched == false)
                    {
                        string queuedEvent = (string)syncQ.Dequeue();
                        queuedEvent = queuedEvent.Trim();

                        foreach (string regexResponse in tmpResponses)
                        {
                            Pattern_match = false;
                            matched = false;
                            // Test if everything matched fine
                            if (Regex.Match(queuedEvent, regexResponse).Success)
                            {
                                // On a full match the event is kept in matchedResponse, that
                                // pattern is removed and scanning stops, so one event meets at
                                // most one pattern even if several would match.
                                Pattern_match = true;
                                matched = true;
                                matchedResponse = queuedEvent;
                                OutLine("response: " + queuedEvent);
                                if (Pattern_match == true)
                                    expectedResponses.Remove(regexResponse);
                                    break;
                            }
                           
                            // Check if it is a block
                            delim = regexResponse.IndexOf(@"(?=");
                            // For a pattern with a lookahead after its first character, e.g.
                            // 'status(?=.*up)', the text before the lookahead is also tried alone;
                            // if 'status' matches, the pattern counts as met even though the full
                            // pattern did not match.
                            if (delim < 0) delim = regexResponse.IndexOf(@"(?!");
                            if (delim > 0)
                            {
                                if (Regex.Match(queuedEvent, regexResponse.Substring(0, delim)).Success)
                                {
                                    matched = true;
                                    expectedResponses.Remove(regexResponse);
                                    break;
                                }
                            }
                        }

                        // Once every pattern is met the wait ends at once, without waiting for the
                        // deadline.
                        if(expectedResponses.Count == 0)
                        {
                            finish = true;
                            break;
                        }


                    } //while !Q.emtpy

                } // while !finish

                // For one pattern the result is whether the last event examined matched the whole
                // pattern; a match on the text before a lookahead ends the wait but yields false,
                // and so does a timeout.
                if (bSingle)
                {
                    retVal = Pattern_match;
                }
                else if (expectedResponses.Count == 0)
                {
                    retVal = true;
                }
                else if (!bSingle)
                {
                    // With several patterns, each one still unmet at the deadline is logged as an
                    // error with a status event, and the result stays false.
                    foreach (string regexResponse in expectedResponses)
                    {
                        OutLine("ERROR Waiting for " + regexResponse, true);
                    }
                }

            }

            // A null or empty list skips all of the above and returns false.
            return retVal;
        }

        /// <summary>
        /// Downloads system log.
        /// </summary>
        /// <param name="fileName">On disk</param>
        public void HdxLogToFile(string fileName)
        {
            System.IO.Stream File = null;
            WebRequest Request = null;
            WebResponse Response = null;
            System.IO.Stream ResponseStream = null;

            OutLine("Fetching support information package...");

            try
            {
                int read;
                byte[] buf = new byte[32768];

                // The file is created, replacing any earlier one, before the request is made, so a
                // failed request leaves an empty or partial file behind.
                File = System.IO.File.Create(fileName);
                // Plain HTTP GET to the device address taken from the API.
                Request = WebRequest.Create("http://" + api.Address + "/a_downloadlogpkg.cgi");
                Response = Request.GetResponse();
                ResponseStream = Response.GetResponseStream();

                do
                {
                    // Copies in 32 KB chunks until Read returns 0; the last Write of zero bytes
                    // writes nothing.
                    read = ResponseStream.Read(buf, 0, buf.Length);
                    File.Write(buf, 0, read);
                } while (read > 0);
            }
            catch (System.Exception e)
            {
                // Failures are only logged, not rethrown, and the closing message below is written
                // in either case.
                OutLine("EXCEPTION: " + e.Message, true);
            }
            finally
            {
                // Each object is closed only if it was created, so a failure at any step closes
                // just what exists.
                if (Response != null)
                    Response.Close();
                if (ResponseStream != null)
                    ResponseStream.Close();
                if (File != null)
                    File.Close();
            }

            OutLine("Done fetching support information package");
        }
    } //class ApiScript
} //namespace vertical
