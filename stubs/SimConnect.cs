/*
 * Stand-in for the Prepar3D SimConnect managed library (LockheedMartin.Prepar3D.SimConnect).
 * The simulator is a host that these machines lack; this class plays its side over standard
 * input and output, a line at a time (see README.md):
 *   aircraft PATH   the user loads the aircraft whose flight-model file is PATH
 *   title TEXT      sets the simulation variable TITLE
 *   key INPUT       the user presses INPUT, written as the client maps it (Enter, shift+A, ...)
 *   quit            the simulator closes
 * Text writes "text: " and the string; TransmitClientEvent writes "event: " and the name of the
 * simulator event. Received messages are queued and announced to the client's window with the
 * message number given to the constructor; ReceiveMessage raises them on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace LockheedMartin.Prepar3D.SimConnect
{
    /// <summary>
    /// A background thread turns each command line into state changes or queued answers, and the
    /// client's calls record their registrations in dictionaries; both sides use one lock. Every
    /// answer goes through Receive, which queues it and posts a wake-up message to the window, so
    /// handlers run only inside ReceiveMessage. Registrations are kept only as far as key presses,
    /// data requests and event transmission need them.
    /// </summary>
    public enum SIMCONNECT_PERIOD { ONCE, VISUAL_FRAME }
    public enum SIMCONNECT_DATA_REQUEST_FLAG { DEFAULT }
    public enum SIMCONNECT_TEXT_TYPE { MESSAGE_WINDOW }
    public enum SIMCONNECT_DATATYPE { FLOAT64, STRING256 }
    public enum SIMCONNECT_EVENT_FLAG { DEFAULT }

    public class SIMCONNECT_RECV { }
    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV { }
    public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV { public uint uEventID; }
    public class SIMCONNECT_RECV_EVENT_FILENAME : SIMCONNECT_RECV_EVENT { public string szFileName; }
    public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV { public uint dwException; }
    public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV { public uint dwRequestID; public object[] dwData; }
    public class SIMCONNECT_RECV_SYSTEM_STATE : SIMCONNECT_RECV { public string szString; }

    public class SimConnect : IDisposable
    {
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;
        public const uint SIMCONNECT_UNUSED = uint.MaxValue;
        public const uint SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE = 1;
        /// <summary>The exception raised for a client event that names no simulator event.</summary>
        const uint UNRECOGNIZED_ID = 7;

        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
        public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);
        public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
        public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);
        public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);
        public delegate void RecvEventFilenameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data);

        public event RecvOpenEventHandler OnRecvOpen;
        public event RecvQuitEventHandler OnRecvQuit;
        public event RecvEventEventHandler OnRecvEvent;
        public event RecvExceptionEventHandler OnRecvException;
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;
        public event RecvSystemStateEventHandler OnRecvSystemState;
        public event RecvEventFilenameEventHandler OnRecvEventFilename;

        class InputMapping { public string Input; public uint Down; public uint Up; }

        readonly IntPtr hWnd;
        readonly int userEventWin32;
        readonly object sync = new object();
        readonly Queue<Action> received = new Queue<Action>();
        readonly Dictionary<uint, string> simEvents = new Dictionary<uint, string>();
        readonly Dictionary<uint, string> systemEvents = new Dictionary<uint, string>();
        readonly Dictionary<uint, List<InputMapping>> inputGroups = new Dictionary<uint, List<InputMapping>>();
        readonly Dictionary<uint, uint> inputGroupStates = new Dictionary<uint, uint>();
        readonly Dictionary<uint, List<string>> definitions = new Dictionary<uint, List<string>>();
        readonly Dictionary<uint, Type> definitionStructs = new Dictionary<uint, Type>();
        readonly List<System.Threading.Timer> frameTimers = new List<System.Threading.Timer>();
        string aircraft;
        string title = "";
        volatile bool closed;

        /// <summary>
        /// The real library connects to a running simulator here and throws when none answers. This
        /// stub ignores name, hEventHandle and configIndex, and connects to nothing.
        /// </summary>
        public SimConnect(string name, IntPtr hWnd, uint userEventWin32, WaitHandle hEventHandle, uint configIndex)
        {
            this.hWnd = hWnd;
            this.userEventWin32 = (int)userEventWin32;
            TextReader input = Console.In;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null && !closed)
                    Command(line.Trim());
            });
            reader.IsBackground = true;
            reader.Start();
            Receive(() => OnRecvOpen?.Invoke(this, new SIMCONNECT_RECV_OPEN()));
        }

        void Command(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "aircraft":
                    lock (sync)
                    {
                        aircraft = argument;
                        foreach (KeyValuePair<uint, string> subscription in systemEvents)
                        {
                            if (subscription.Value == "AircraftLoaded")
                            {
                                SIMCONNECT_RECV_EVENT_FILENAME loaded = new SIMCONNECT_RECV_EVENT_FILENAME();
                                loaded.uEventID = subscription.Key;
                                loaded.szFileName = argument;
                                Receive(() => OnRecvEventFilename?.Invoke(this, loaded));
                            }
                        }
                    }
                    break;
                case "title":
                    lock (sync)
                        title = argument;
                    break;
                case "key":
                    Receive(() => Press(argument));
                    break;
                case "quit":
                    Receive(() => OnRecvQuit?.Invoke(this, new SIMCONNECT_RECV()));
                    Dispose();
                    break;
            }
        }

        /// <summary>
        /// Raises the down and then the up event of each input group that is on and maps the input;
        /// the groups are looked up when the key press is received, after the messages before it.
        /// </summary>
        void Press(string input)
        {
            List<uint> events = new List<uint>();
            lock (sync)
            {
                foreach (KeyValuePair<uint, List<InputMapping>> group in inputGroups)
                {
                    uint state;
                    if (inputGroupStates.TryGetValue(group.Key, out state) && state != 0)
                        foreach (InputMapping mapping in group.Value)
                            if (mapping.Input == input)
                                events.AddRange(new[] { mapping.Down, mapping.Up });
                }
            }
            foreach (uint eventId in events)
            {
                SIMCONNECT_RECV_EVENT data = new SIMCONNECT_RECV_EVENT();
                data.uEventID = eventId;
                OnRecvEvent?.Invoke(this, data);
            }
        }

        /// <summary>Queues a message and tells the client's window that one is waiting.</summary>
        void Receive(Action message)
        {
            lock (sync)
                received.Enqueue(message);
            try
            {
                Control window = Control.FromHandle(hWnd);
                window.BeginInvoke((MethodInvoker)delegate
                {
                    Message m = Message.Create(hWnd, userEventWin32, IntPtr.Zero, IntPtr.Zero);
                    window.WindowTarget.OnMessage(ref m);
                });
            }
            catch (Exception)
            {
                // The window is gone: nobody is left to receive.
            }
        }

        public void ReceiveMessage()
        {
            while (true)
            {
                Action message;
                lock (sync)
                {
                    if (received.Count == 0)
                        return;
                    message = received.Dequeue();
                }
                message();
            }
        }

        static uint Id(Enum id)
        {
            return Convert.ToUInt32(id);
        }

        public void SubscribeToSystemEvent(Enum EventID, string SystemEventName)
        {
            lock (sync)
                systemEvents[Id(EventID)] = SystemEventName;
        }

        public void MapClientEventToSimEvent(Enum EventID, string EventName)
        {
            lock (sync)
                simEvents[Id(EventID)] = EventName;
        }

        /// <summary>
        /// Empty here. The real library adds the event to the group; in this stub a mapped key is
        /// raised whether or not its event was added.
        /// </summary>
        public void AddClientEventToNotificationGroup(Enum GroupID, Enum EventID, bool bMaskable)
        {
        }

        public void MapInputEventToClientEvent(Enum GroupID, string szInputDefinition, Enum DownEventID, uint DownValue, Enum UpEventID, uint UpValue, bool bMaskable)
        {
            lock (sync)
            {
                List<InputMapping> mappings;
                if (!inputGroups.TryGetValue(Id(GroupID), out mappings))
                    inputGroups[Id(GroupID)] = mappings = new List<InputMapping>();
                mappings.Add(new InputMapping { Input = szInputDefinition, Down = Id(DownEventID), Up = Id(UpEventID) });
            }
        }

        public void SetInputGroupState(Enum GroupID, uint dwState)
        {
            lock (sync)
                inputGroupStates[Id(GroupID)] = dwState;
        }

        /// <summary>
        /// Empty here, whereas the real library sets the group's priority among clients.
        /// </summary>
        public void SetInputGroupPriority(Enum GroupID, uint uPriority)
        {
        }

        /// <summary>
        /// Only the variable name is kept. Units, data type, epsilon and datum id are ignored,
        /// which the real library uses to shape and filter the data.
        /// </summary>
        public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName, SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
        {
            lock (sync)
            {
                List<string> variables;
                if (!definitions.TryGetValue(Id(DefineID), out variables))
                    definitions[Id(DefineID)] = variables = new List<string>();
                variables.Add(DatumName);
            }
        }

        public void RegisterDataDefineStruct<T>(Enum dwID)
        {
            lock (sync)
                definitionStructs[Id(dwID)] = typeof(T);
        }

        public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID, SIMCONNECT_PERIOD Period, SIMCONNECT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit)
        {
            uint request = Id(RequestID), definition = Id(DefineID);
            // VISUAL_FRAME is answered every 100 ms from a timer rather than once per simulator
            // frame. Flags, object, origin, interval and limit are ignored, and any other period
            // gets no answer.
            if (Period == SIMCONNECT_PERIOD.ONCE)
                SendData(request, definition);
            else if (Period == SIMCONNECT_PERIOD.VISUAL_FRAME)
                lock (sync)
                    frameTimers.Add(new System.Threading.Timer(o => SendData(request, definition), null, 100, 100));
        }

        /// <summary>
        /// Queues the definition's variables as an instance of its registered struct, its fields
        /// filled in order: strings from the simulation variables, numbers 0.
        /// </summary>
        void SendData(uint request, uint definition)
        {
            SIMCONNECT_RECV_SIMOBJECT_DATA data = new SIMCONNECT_RECV_SIMOBJECT_DATA();
            data.dwRequestID = request;
            lock (sync)
            {
                Type type;
                List<string> variables;
                if (closed || !definitionStructs.TryGetValue(definition, out type) || !definitions.TryGetValue(definition, out variables))
                    return;
                object value = Activator.CreateInstance(type);
                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
                for (int i = 0; i < fields.Length && i < variables.Count; i++)
                {
                    // Only TITLE carries a value. The real library fills every field with the
                    // variable's simulated value.
                    if (fields[i].FieldType == typeof(string))
                        fields[i].SetValue(value, variables[i] == "TITLE" ? title : "");
                }
                data.dwData = new object[] { value };
            }
            Receive(() => OnRecvSimobjectData?.Invoke(this, data));
        }

        /// <summary>
        /// Only AircraftLoaded is answered, and only after an aircraft command. The real library
        /// also answers its other named states.
        /// </summary>
        public void RequestSystemState(Enum RequestID, string szState)
        {
            string answer;
            lock (sync)
                answer = szState == "AircraftLoaded" ? aircraft : null;
            if (answer != null)
            {
                SIMCONNECT_RECV_SYSTEM_STATE state = new SIMCONNECT_RECV_SYSTEM_STATE();
                state.szString = answer;
                Receive(() => OnRecvSystemState?.Invoke(this, state));
            }
        }

        /// <summary>
        /// The text type, display time and event id are ignored. The real library shows the text
        /// inside the simulator for the given seconds.
        /// </summary>
        public void Text(SIMCONNECT_TEXT_TYPE type, float fTimeSeconds, Enum EventID, string pDataSet)
        {
            Console.Out.WriteLine("text: " + pDataSet);
        }

        public void TransmitClientEvent(uint ObjectID, Enum EventID, uint dwData, Enum GroupID, SIMCONNECT_EVENT_FLAG Flags)
        {
            string simEvent;
            lock (sync)
                simEvents.TryGetValue(Id(EventID), out simEvent);
            if (string.IsNullOrEmpty(simEvent))
            {
                SIMCONNECT_RECV_EXCEPTION exception = new SIMCONNECT_RECV_EXCEPTION();
                exception.dwException = UNRECOGNIZED_ID;
                Receive(() => OnRecvException?.Invoke(this, exception));
            }
            else
                Console.Out.WriteLine("event: " + simEvent);
        }

        public void Dispose()
        {
            lock (sync)
            {
                closed = true;
                foreach (System.Threading.Timer timer in frameTimers)
                    timer.Dispose();
                frameTimers.Clear();
            }
        }
    }
}
