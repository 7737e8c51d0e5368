/*
 * Serves the terminals' push protocol over an HttpListener. A single background thread takes one
 * request at a time, routes it by path, and writes a plain-text answer. Each handler turns the
 * request body into DataBaseConnector calls. A cdata GET stores the terminal's address and returns
 * its options, a cdata POST with table=ATTLOG stores punches, other cdata POSTs read operation-log
 * lines, getrequest returns pending commands, and devicecmd records command results. Push handlers
 * must be attached before Start to see every punch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace PushServer
{
    /// <summary>
    /// Answers the attendance terminals' HTTP push requests (/iclock/cdata, /iclock/getrequest,
    /// /iclock/devicecmd, each with the terminal's serial number in SN) through DataBaseConnector,
    /// and raises Push for each punch it stores. Requests are answered one at a time.
    /// </summary>
    public class PushListener
    {
        /// <summary>
        /// The constructor adds the one prefix, which has to be set before Start.
        /// </summary>
        private HttpListener listener = new HttpListener();
        private DataBaseConnector db;
        private string clientId;

        public event PushEventHandler Push;

        public PushListener(DataBaseConnector dataBaseConnector, string prefix, string clientId)
        {
            db = dataBaseConnector;
            this.clientId = clientId;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            // IsBackground lets the process exit without stopping this thread. Requests are served
            // only on this thread, so a slow database call delays every terminal.
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                // GetContext blocks until a request arrives.
                HttpListenerContext context = listener.GetContext();
                try
                {
                    HttpListenerRequest request = context.Request;
                    // A missing SN gives an empty serial number rather than null, and it is passed
                    // on that way.
                    string serialNumber = request.QueryString["SN"] ?? "";
                    // The whole body is read as UTF-8 before routing, even for GET requests.
                    string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    string answer = null;
                    // The path is compared without regard to case; the query string is not part of
                    // AbsolutePath.
                    switch (request.Url.AbsolutePath.ToLowerInvariant())
                    {
                        case "/iclock/cdata":
                            if (request.HttpMethod == "GET")
                            {
                                answer = Greeting(serialNumber, request.RemoteEndPoint.Address.ToString());
                            }
                            else if (request.QueryString["table"] == "ATTLOG")
                            {
                                answer = AttendanceLog(serialNumber, body);
                            }
                            else
                            {
                                answer = OperationLog(body);
                            }
                            break;
                        case "/iclock/getrequest":
                            answer = GetRequest(serialNumber);
                            break;
                        case "/iclock/devicecmd":
                            answer = DeviceCommands(body);
                            break;
                    }
                    // A null answer means no path matched, so for example /iclock/ping gets 404
                    // "Not found". Every handler returns non-null text.
                    Answer(context.Response, answer == null ? 404 : 200, answer ?? "Not found");
                }
                catch (Exception ex)
                {
                    AccessUtils.AccessUtils.Log.Error("PushListener: " + ex.Message, ex);
                    // Any exception in a handler, including one from a malformed line, ends the
                    // whole request with 500, and the remaining lines of the body are not
                    // processed.
                    Answer(context.Response, 500, "ERROR");
                }
            }
        }

        private static void Answer(HttpListenerResponse response, int status, string text)
        {
            // ContentLength64 is the UTF-8 byte count, not the character count; Close sends the
            // response.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/plain";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        /// <summary>
        /// The terminal's greeting: its address is stored and it gets the options it needs before
        /// it pushes.
        /// </summary>
        private string Greeting(string serialNumber, string ip)
        {
            // The terminal's serial number and remote IP are stored before the options text is
            // returned.
            db.updateDeviceInformation(serialNumber, ip);
            return "GET OPTION FROM: " + serialNumber + "\nATTLOGStamp=None\nOPERLOGStamp=None\nATTPHOTOStamp=None\nErrorDelay=30\nDelay=10\n" +
                   "TransTimes=00:00;14:05\nTransInterval=1\nTransFlag=TransData AttLog OpLog\nRealtime=1\nEncrypt=None\n";
        }

        /// <summary>
        /// Each line is PIN, TIME, STATUS, VERIFY, ... separated by tabs.
        /// </summary>
        private string AttendanceLog(string serialNumber, string body)
        {
            int count = 0;
            foreach (string line in Lines(body))
            {
                string[] fields = line.Split('\t');
                // A punch counts only when insertDataInDataBase returns 0, and only those punches
                // raise Push. For three lines with one rejected, the answer is "OK: 2".
                if (db.insertDataInDataBase(fields[0], fields[1], fields[2], fields[3], serialNumber) == 0)
                {
                    count++;
                    // The serial number is passed twice, as serial number and as device id. The
                    // card is empty, and the time is parsed with the invariant culture.
                    Push?.Invoke(this, new PushEventArgs(serialNumber, serialNumber, fields[0], DateTime.Parse(fields[1], CultureInfo.InvariantCulture), int.Parse(fields[2]), "", clientId));
                }
            }
            return "OK: " + count;
        }

        /// <summary>
        /// USER lines (PIN, Name, Passwd, Card, ... as key=value separated by tabs) add the
        /// employee with its card and password; other lines are only acknowledged.
        /// </summary>
        private string OperationLog(string body)
        {
            int count = 0;
            foreach (string line in Lines(body))
            {
                // count is raised before the prefix check, so it counts every non-empty line:
                // three lines with one USER line give "OK: 3".
                count++;
                if (!line.StartsWith("USER "))
                {
                    continue;
                }
                var values = new Dictionary<string, string>();
                // Substring(5) drops "USER ". Fields with no '=', or with '=' as the first
                // character, are ignored, and a repeated key keeps its last value.
                foreach (string field in line.Substring(5).Split('\t'))
                {
                    int equals = field.IndexOf('=');
                    if (equals > 0)
                    {
                        values[field.Substring(0, equals)] = field.Substring(equals + 1);
                    }
                }
                string idEmployees = db.insertUser(Value(values, "PIN"), Value(values, "Name"));
                // "-1" from insertUser skips the card and the password for that line.
                if (idEmployees == "-1")
                {
                    continue;
                }
                // A card such as "[123]" is stored as "123"; an empty card is not stored.
                string card = Value(values, "Card").Trim('[', ']');
                if (card != "")
                {
                    db.InsertUserCard(idEmployees, card);
                }
                if (Value(values, "Passwd") != "")
                {
                    db.UpdateUserPassword(idEmployees, Value(values, "Passwd"));
                }
            }
            return "OK: " + count;
        }

        private string GetRequest(string serialNumber)
        {
            DataSet ds = db.getCommandsToExecute(serialNumber);
            var commands = new StringBuilder();
            if (ds != null)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each row becomes the line "C:<id>:<command>". With no rows, or a null
                    // dataset, the terminal gets "OK".
                    commands.Append("C:" + row["idCommandsGRPS"] + ":" + row["COMMAND"] + "\n");
                }
            }
            return commands.Length > 0 ? commands.ToString() : "OK";
        }

        /// <summary>
        /// Each line is ID=..&amp;Return=..&amp;CMD=..; the command is stored as done (state 1) with the
        /// terminal's return code.
        /// </summary>
        private string DeviceCommands(string body)
        {
            foreach (string line in Lines(body))
            {
                var values = new Dictionary<string, string>();
                foreach (string field in line.Split('&'))
                {
                    int equals = field.IndexOf('=');
                    if (equals > 0)
                    {
                        values[field.Substring(0, equals)] = field.Substring(equals + 1);
                    }
                }
                // Missing ID or Return keys are passed as empty strings, and the state is always
                // "1".
                db.UpdateCommand(Value(values, "ID"), "1", Value(values, "Return"));
            }
            return "OK";
        }

        private static string Value(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        private static IEnumerable<string> Lines(string body)
        {
            // Blank or whitespace-only lines are skipped. Only a trailing carriage return is
            // removed, so CRLF and LF bodies split the same way, while other spaces are kept.
            foreach (string line in body.Split('\n'))
            {
                if (line.Trim() != "")
                {
                    yield return line.TrimEnd('\r');
                }
            }
        }
    }
}
