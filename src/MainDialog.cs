/*
 * Runs a scratchpad whose text is typed through the flight simulator, shown in the simulator's
 * message window and also served as an HTML page. A one-second timer keeps trying to open a
 * SimConnect session; once it opens, initDataRequest registers handlers, key bindings and data
 * definitions, and DefWndProc pumps the session's window messages into those handlers. Each
 * per-frame position record acts as a redraw tick: while WindowOpen is false the last lines of
 * tbText are sent to the simulator and the flag is set, and each edit clears it again. A double
 * tap of Enter switches on edit mode, which enables a keyboard input group whose key events append
 * characters to tbText. Aircraft-loaded notifications record the aircraft file path and fetch its
 * title, so the kneeboard editor can load and rewrite the aircraft's configuration and ask the
 * simulator to reload the aircraft.
 */
using System;
using System.IO;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using System.Net;
using System.Diagnostics;
using FenroTia.ConfigFiles;
using FenroTia.Kneepad;
using FenroTia.Webserver;

namespace FenroTia
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Client event IDs for the system event subscription, the reload request and the text
        /// display; their values 0 to 3 stay below 300, where INPUT_EVENTS starts, so the two enums
        /// never share an ID inside one SimConnect session.
        /// </summary>
        public enum EVENTS
        {
            /// <summary>
            /// Passed only as the event ID that goes with text sent to the message window.
            /// </summary>
            DISPLAY_INFO,
            /// <summary>
            /// Subscribed to the simulator's AircraftLoaded system event; the notification carries
            /// a file name and is handled in simconnect_OnRecvEventFilename.
            /// </summary>
            AIRCRAFT_LOADED,
            SIMSTATE,
            /// <summary>
            /// Mapped to the simulator's RELOAD_USER_AIRCRAFT event and transmitted by
            /// Editor_OnMustWrite after the configuration has been written.
            /// </summary>
            RELOAD_USER_AIRCRAFT

        }
        /// <summary>
        /// Notification group that holds the reload client event; its ID is 0.
        /// </summary>
        public enum NOTIFICATION_GROUPS
        {
            GROUP_0,
        }
        /// <summary>
        /// Input groups whose enum values are also used as notification group IDs, so
        /// INPUT_GROUP_CONTROL is notification group 0, the same number as GROUP_0, and
        /// INPUT_GROUP_KEYBOARD is group 1.
        /// </summary>
        public enum INPUT_GROUPS
        {
            /// <summary>
            /// Holds the Enter key and the five configurable keys; it is switched on at connect and
            /// stays on.
            /// </summary>
            INPUT_GROUP_CONTROL,
            /// <summary>
            /// Holds every character key; it is on only while EditMode is true.
            /// </summary>
            INPUT_GROUP_KEYBOARD
        }
        /// <summary>
        /// Client event IDs raised by key bindings. Numbering starts at 300 so OnRecvEvent can cast
        /// any received uEventID to this enum without matching an EVENTS value. Each character has
        /// its own ID because SimConnect reports only the ID, not which key was pressed.
        /// </summary>
        public enum INPUT_EVENTS {
            /// <summary>
            /// Sent on the release of every binding that needs no release action; it has no case in
            /// the switch and falls to default.
            /// </summary>
            NOOP = 300,
            OPEN_WIN,
            CLOSE_WIN,
            TOGGLE_EDIT,
            CURSOR_UP,
            CURSOR_DOWN,
            /// <summary>
            /// OPEN_WIN_DOWN and OPEN_WIN_UP are the press and release of Enter; the pair drives
            /// the double-tap detection in OnRecvEvent.
            /// </summary>
            OPEN_WIN_DOWN,
            OPEN_WIN_UP,
            /// <summary>
            /// PERIOD comes from the main keyboard period key and NPERIOD from the numpad Del key;
            /// both append a period.
            /// </summary>
            PERIOD,
            NPERIOD,
            COMMA,
            SLASH,
            SPACE,
            BACKSPACE,
            PLUS,
            MINUS,
            /// <summary>
            /// D0 to D9 come from the main digit row and N0 to N9 from the numeric keypad; both
            /// sets append the same digit characters.
            /// </summary>
            D0,
            D1,
            D2,
            D3,
            D4,
            D5,
            D6,
            D7,
            D8,
            D9,
            N0,
            N1,
            N2,
            N3,
            N4,
            N5,
            N6,
            N7,
            N8,
            N9,
            /// <summary>
            /// Uppercase IDs are raised by shift plus the letter key, the lowercase IDs further
            /// down by the bare letter key.
            /// </summary>
            A,
            B,
            C,
            D,
            E,
            F,
            G,
            H,
            I,
            J,
            K,
            L,
            M,
            N,
            O,
            P,
            Q,
            R,
            S,
            T,
            U,
            V,
            W,
            X,
            Y,
            Z,
            a,
            b,
            c,
            d,
            e,
            f,
            g,
            h,
            i,
            j,
            k,
            l,
            m,
            n,
            o,
            p,
            q,
            r,
            s,
            t,
            u,
            v,
            w,
            x,
            y,
            z
        }
        /// <summary>
        /// Data definition IDs; each is filled by AddToDataDefinition calls in initDataRequest and
        /// bound to the struct whose layout matches it.
        /// </summary>
        private enum DEFINITIONS
        {
            AC_POS_STRUCT,
            AC_DATA_STRUCT
        };
        /// <summary>
        /// Request IDs that tell simconnect_OnRecvSimobjectData which kind of data arrived.
        /// </summary>
        private enum DATA_REQUESTS
        {
            /// <summary>
            /// Passed to RequestSystemState; simconnect_OnRecvSystemState handles the reply without
            /// checking this ID.
            /// </summary>
            SYSTEM_STATE,
            REQUEST_AC_DATA,
            GET_USER_POSITION
        };
        /// <summary>
        /// Sequential layout with Pack = 1 so the four doubles map field by field onto the four
        /// FLOAT64 values of AC_POS_STRUCT, in the order they were added in initDataRequest.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct acPositionStruct
        {
            /// <summary>
            /// Degrees, as requested in initDataRequest.
            /// </summary>
            public double latitude;
            public double longitude;
            /// <summary>
            /// Feet, as requested in initDataRequest.
            /// </summary>
            public double altitude;
            /// <summary>
            /// True heading in radians, not degrees.
            /// </summary>
            public double heading;
        }

        /// <summary>
        /// Receives the single TITLE string of AC_DATA_STRUCT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct acStruct
        {
            /// <summary>
            /// Fixed 256-character ANSI buffer, the same size as SIMCONNECT_DATATYPE.STRING256, so
            /// the marshaller reads exactly the block SimConnect sends.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
        }
        /// <summary>
        /// Window message ID handed to SimConnect at connect time; SimConnect posts it to this form
        /// when data is waiting, and DefWndProc watches for it.
        /// </summary>
        private const int WM_USER_SIMCONNECT = 0x0429;
        /// <summary>
        /// Null while disconnected; connectionTimer_Tick tries to connect only while it is null,
        /// and every handler that calls into it assumes it is set.
        /// </summary>
        private SimConnect simconnect = null;

        /// <summary>
        /// Number of failed connect attempts, at most one per one-second tick; once it passes 300
        /// the form closes.
        /// </summary>
        private int errorTimeout = 0;
        /// <summary>
        /// Despite its name, false means the message window must be redrawn on the next position
        /// frame, and true means the current text has already been sent or the window cleared, so
        /// frames are skipped. Almost every edit sets it to false.
        /// </summary>
        private bool WindowOpen = false;
        /// <summary>
        /// True while the keyboard input group is on and keystrokes go into tbText; it also
        /// switches the web page to continuous refresh.
        /// </summary>
        private bool EditMode = false;
        /// <summary>
        /// Scroll offset in lines, kept at zero or below: zero shows the newest lines, -n shows n
        /// lines further back. It is clamped to the available history whenever the window is
        /// redrawn.
        /// </summary>
        private int cursorPosition = 0;
        /// <summary>
        /// Played by dingTimer on each tick while edit mode is on.
        /// </summary>
        private SoundPlayer dingPlayer;
        /// <summary>
        /// Either 0 or 1: an Enter release sets it to 1, and the next Enter press or the 150 ms
        /// doubleTapTimer tick sets it back to 0.
        /// </summary>
        private int enterTapCount = 0;
        /// <summary>
        /// Path of the loaded aircraft file as reported by the simulator; later reports are
        /// compared with it to detect an aircraft change.
        /// </summary>
        private String airFile = null;
        /// <summary>
        /// Configuration read from the aircraft folder; it stays null until a title reply finds
        /// aircraft.cfg or sim.cfg there.
        /// </summary>
        private AircraftCfg aircraftCfg = null;
        /// <summary>
        /// Local HTTP server that answers with SendResponse; null if it failed to start.
        /// </summary>
        private WebServer myServer = null;
        /// <summary>
        /// Key strings read from settings and bound by MapInputEventToClientEvent; the code here
        /// only reads them and saves them back unchanged on close.
        /// </summary>
        private String ctrStrOpenWindow;
        private String ctrStrCloseWindow;
        private String ctrStrToggleEdit;
        private String ctrStrScrollUp;
        private String ctrStrScrollDown;

        /// <summary>
        /// Builds the window, starts polling for a simulator connection and starts the web server;
        /// no SimConnect call is made here, so the form opens even with no simulator running.
        /// </summary>
        public MainDialog()
        {
            InitializeComponent();

            // The title uses the major, minor and build numbers of the entry assembly, with minor
            // and build padded to two digits by make2Digits; version 1.5.3 gives v1.05 b03.
            this.Text = "Melbetra-SI Scratchpad v" + System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major + "." + make2Digits(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Minor) + " b" + make2Digits(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Build);
            // Connection attempts run on the UI thread once a second, and connectionTimer_Tick
            // stops the timer after a successful connect.
            connectionTimer.Tick += new EventHandler(connectionTimer_Tick);
            connectionTimer.Interval = 1000;
            connectionTimer.Start();

            // Only configured here; ToggleEditMode starts and stops it.
            dingTimer.Tick += new EventHandler(dingTimer_Tick);
            dingTimer.Interval = 2000;

            // The sound comes from the embedded ding resource.
            dingPlayer = new SoundPlayer(Properties.Resources.ding);

            // Assigning Value raises nudLines_ValueChanged, but WindowOpen is still false at this
            // point, so that handler does not reach CloseWindow while simconnect is null. The
            // stored NumLines must lie within the designer range of 1 to 80, because the
            // NumericUpDown setter throws for values outside it.
            nudLines.Value = Properties.Settings.Default.NumLines;
            // The five key strings must be loaded before the first successful connect, since
            // initDataRequest binds them at that moment and never rebinds them.
            ctrStrOpenWindow = Properties.Settings.Default.ctrStrOpenWindow;
            ctrStrCloseWindow = Properties.Settings.Default.ctrStrCloseWindow;
            ctrStrToggleEdit = Properties.Settings.Default.ctrStrToggleEdit;
            ctrStrScrollUp = Properties.Settings.Default.ctrStrScrollUp;
            ctrStrScrollDown = Properties.Settings.Default.ctrStrScrollDown;

            // The closing handler shuts down the server, the timers and the session and saves
            // settings.
            FormClosing += new FormClosingEventHandler(MainDialog_FormClosing);

            // 150 ms is the window within which a second Enter press counts as a double tap.
            doubleTapTimer.Tick += new EventHandler(doubleTapTimer_Tick);
            doubleTapTimer.Interval = 150;

            try
            {
                // Requests under this local prefix are answered by SendResponse with the current
                // pad text.
                myServer = new WebServer(SendResponse, "http://localhost:62082/lorbyscp/");
                myServer.Run();
            }
            catch (Exception ex)
            {
                // Leaving myServer null tells the closing handler there is nothing to stop.
                myServer = null;
                try
                {
                    // The start error goes to the Application event log; if writing the log entry
                    // fails too, that failure is swallowed so the form still opens.
                    using (EventLog eventLog = new EventLog("Application"))
                    {
                        eventLog.Source = "Application";
                        eventLog.WriteEntry("FenroTia - Error starting webserver: " + ex.Message, EventLogEntryType.Error, 101, 1);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Ends the double-tap window, so a later Enter press counts as a single press again.
        /// </summary>
        private void doubleTapTimer_Tick(object sender, EventArgs e)
        {
            doubleTapTimer.Stop();
            enterTapCount = 0;
        }

        /// <summary>
        /// Plays the sound once per two-second tick while edit mode is on.
        /// </summary>
        private void dingTimer_Tick(object sender, EventArgs e)
        {
            dingPlayer.Play();
        }

        /// <summary>
        /// Shuts down in this order: web server, the two edit timers, the SimConnect session,
        /// connection polling, and finally the settings are written and saved.
        /// </summary>
        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (myServer != null)
                myServer.Stop();

            dingTimer.Stop();
            doubleTapTimer.Stop();

            // Disposes the session before stopping connectionTimer; after a successful connect the
            // timer has already been stopped.
            closeConnection();
            connectionTimer.Stop();

            // The line count, like the key strings, is persisted only here, so values changed
            // since startup are saved when the form closes.
            Properties.Settings.Default.NumLines = Convert.ToInt32(nudLines.Value);
            Properties.Settings.Default.ctrStrOpenWindow = ctrStrOpenWindow;
            Properties.Settings.Default.ctrStrCloseWindow = ctrStrCloseWindow;
            Properties.Settings.Default.ctrStrToggleEdit = ctrStrToggleEdit;
            Properties.Settings.Default.ctrStrScrollUp = ctrStrScrollUp;
            Properties.Settings.Default.ctrStrScrollDown = ctrStrScrollDown;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Runs once per second while polling; the whole connect-and-setup sequence is attempted
        /// only while no session exists.
        /// </summary>
        private void connectionTimer_Tick(object sender, EventArgs e)
        {            
            if (simconnect == null)
            {
                try
                {
                    // Throws when no simulator is running, and the catch then counts the failure.
                    // The form handle and WM_USER_SIMCONNECT make SimConnect post its
                    // notifications to this window.
                    simconnect = new SimConnect("FenroTia", this.Handle, WM_USER_SIMCONNECT, null, 0);
                    // If any registration fails, initDataRequest disposes the session, clears
                    // simconnect and rethrows into the catch below, so the next tick starts a
                    // fresh attempt.
                    initDataRequest();
                    // Stopped only after setup succeeded; if setup fails, polling goes on.
                    connectionTimer.Stop();
                    // Position data arrives every visual frame; simconnect_OnRecvSimobjectData
                    // uses it only as the redraw clock.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_USER_POSITION, DEFINITIONS.AC_POS_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    // Asks for the current aircraft path, so an aircraft that was loaded before
                    // this client connected is also picked up.
                    simconnect.RequestSystemState(DATA_REQUESTS.SYSTEM_STATE, "AircraftLoaded");
                }
                catch
                {
                    // Counts one failed attempt per tick.
                    errorTimeout++;
                }
            }
            // Only failed attempts count, so at one tick per second the form closes after about
            // five minutes without a simulator; after a success the timer stops and this check no
            // longer runs.
            if (errorTimeout > 300)
            { // 5 minute wait (300sec)
                Close();
            }
        }

        /// <summary>
        /// Disposes the session and clears simconnect; errors thrown by Dispose are ignored.
        /// </summary>
        private void closeConnection()
        {
            if (simconnect != null) {
                try
                {
                    simconnect.Dispose();
                    simconnect = null;
                }
                catch { }
            }
            
        }
        /// <summary>
        /// Registers everything on a newly created session. Each client event is mapped before it
        /// is bound to a key or added to a group, and data fields are added in the same order as
        /// the struct fields they fill; any exception closes the session and is passed on to the
        /// caller.
        /// </summary>
        private void initDataRequest()
        {
            try
            {
                // The handlers run inside simconnect.ReceiveMessage, which DefWndProc calls on the
                // UI thread, so they can touch controls directly.
                simconnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                simconnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);
                simconnect.OnRecvEvent += new SimConnect.RecvEventEventHandler(simconnect_OnRecvEvent);
                simconnect.OnRecvException += new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException);
                simconnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);

                simconnect.OnRecvSystemState += new SimConnect.RecvSystemStateEventHandler(simconnect_OnRecvSystemState);
                simconnect.OnRecvEventFilename += new SimConnect.RecvEventFilenameEventHandler(simconnect_OnRecvEventFilename);
                // Set up Events
                simconnect.SubscribeToSystemEvent(EVENTS.AIRCRAFT_LOADED, "AircraftLoaded");

                // Manually loaded aircraft ref
                simconnect.MapClientEventToSimEvent(EVENTS.RELOAD_USER_AIRCRAFT, "RELOAD_USER_AIRCRAFT");
                // Putting the reload event in GROUP_0 is what Editor_OnMustWrite refers to when it
                // transmits the event.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_0, EVENTS.RELOAD_USER_AIRCRAFT, false);

                // Keyboard
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.NOOP, "");
                // An empty sim event name makes a private client event that belongs to this client
                // only; these exist just to be bound to keys below.
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.OPEN_WIN_DOWN, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.OPEN_WIN_UP, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.OPEN_WIN, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.CLOSE_WIN, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.TOGGLE_EDIT, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.CURSOR_UP, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.CURSOR_DOWN, "");

                // Control
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL, 
                    "Enter", INPUT_EVENTS.OPEN_WIN_DOWN, 1, INPUT_EVENTS.OPEN_WIN_UP, 1, true);
                // Enter, bound just above, raises OPEN_WIN_DOWN on press and OPEN_WIN_UP on
                // release. The configured keys raise their event on press and NOOP on release, and
                // the final true makes each binding maskable so the key is kept from
                // lower-priority clients and the simulator.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL, 
                    ctrStrOpenWindow, INPUT_EVENTS.OPEN_WIN, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    ctrStrCloseWindow, INPUT_EVENTS.CLOSE_WIN, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    ctrStrToggleEdit, INPUT_EVENTS.TOGGLE_EDIT, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    ctrStrScrollUp, INPUT_EVENTS.CURSOR_UP, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    ctrStrScrollDown, INPUT_EVENTS.CURSOR_DOWN, 1, INPUT_EVENTS.NOOP, 1, true);

                // Each bound event must be in the group to be reported to OnRecvEvent; false means
                // the notification itself is not masked.
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL, 
                    INPUT_EVENTS.NOOP, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.OPEN_WIN_DOWN, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.OPEN_WIN_UP, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.OPEN_WIN, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.CLOSE_WIN, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.TOGGLE_EDIT, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.CURSOR_UP, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_CONTROL,
                    INPUT_EVENTS.CURSOR_DOWN, false);

                // State 1 turns the control group on at once, so Enter and the configured keys
                // work outside edit mode; highest maskable priority puts it ahead of other clients
                // while still allowing masking.
                simconnect.SetInputGroupState(INPUT_GROUPS.INPUT_GROUP_CONTROL, 1);
                simconnect.SetInputGroupPriority(INPUT_GROUPS.INPUT_GROUP_CONTROL, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE);

                // Keypress Group

                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.PERIOD, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.NPERIOD, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.COMMA, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.SLASH, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.SPACE, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.BACKSPACE, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.PLUS, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.MINUS, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D0, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D1, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D2, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D3, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D4, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D5, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D6, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D7, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D8, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D9, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N0, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N1, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N2, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N3, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N4, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N5, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N6, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N7, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N8, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N9, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.A, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.B, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.C, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.D, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.E, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.F, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.G, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.H, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.I, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.J, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.K, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.L, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.M, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.N, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.O, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.P, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.Q, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.R, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.S, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.T, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.U, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.V, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.W, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.X, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.Y, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.Z, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.a, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.b, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.c, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.d, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.e, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.f, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.g, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.h, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.i, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.j, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.k, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.l, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.m, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.n, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.o, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.p, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.q, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.r, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.s, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.t, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.u, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.v, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.w, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.x, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.y, "");
                simconnect.MapClientEventToSimEvent(INPUT_EVENTS.z, "");

                // Punctuation uses the VK_ key names; the main period key and numpad Del both lead
                // to a period.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, 
                    "VK_PERIOD", INPUT_EVENTS.PERIOD, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_Del", INPUT_EVENTS.NPERIOD, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "VK_COMMA", INPUT_EVENTS.COMMA, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "VK_SLASH", INPUT_EVENTS.SLASH, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Space", INPUT_EVENTS.SPACE, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Backspace", INPUT_EVENTS.BACKSPACE, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "VK_PLUS", INPUT_EVENTS.PLUS, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "VK_MINUS", INPUT_EVENTS.MINUS, 1, INPUT_EVENTS.NOOP, 1, true);
                // Main digit row.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "0", INPUT_EVENTS.D0, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "1", INPUT_EVENTS.D1, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "2", INPUT_EVENTS.D2, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "3", INPUT_EVENTS.D3, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "4", INPUT_EVENTS.D4, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "5", INPUT_EVENTS.D5, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "6", INPUT_EVENTS.D6, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "7", INPUT_EVENTS.D7, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "8", INPUT_EVENTS.D8, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "9", INPUT_EVENTS.D9, 1, INPUT_EVENTS.NOOP, 1, true);
                // Numeric keypad digits, bound separately from the digit row but appending the
                // same characters.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_0", INPUT_EVENTS.N0, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_1", INPUT_EVENTS.N1, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_2", INPUT_EVENTS.N2, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_3", INPUT_EVENTS.N3, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_4", INPUT_EVENTS.N4, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_5", INPUT_EVENTS.N5, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_6", INPUT_EVENTS.N6, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_7", INPUT_EVENTS.N7, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_8", INPUT_EVENTS.N8, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "Num_9", INPUT_EVENTS.N9, 1, INPUT_EVENTS.NOOP, 1, true);
                // Shift plus letter raises the uppercase IDs; the bare letter bindings further
                // down raise the lowercase ones.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, 
                    "shift+A", INPUT_EVENTS.A, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+B", INPUT_EVENTS.B, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+C", INPUT_EVENTS.C, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+D", INPUT_EVENTS.D, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+E", INPUT_EVENTS.E, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+F", INPUT_EVENTS.F, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+G", INPUT_EVENTS.G, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+H", INPUT_EVENTS.H, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+I", INPUT_EVENTS.I, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+J", INPUT_EVENTS.J, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+K", INPUT_EVENTS.K, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+L", INPUT_EVENTS.L, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+M", INPUT_EVENTS.M, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+N", INPUT_EVENTS.N, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+O", INPUT_EVENTS.O, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+P", INPUT_EVENTS.P, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+Q", INPUT_EVENTS.Q, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+R", INPUT_EVENTS.R, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+S", INPUT_EVENTS.S, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+T", INPUT_EVENTS.T, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+U", INPUT_EVENTS.U, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+V", INPUT_EVENTS.V, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+W", INPUT_EVENTS.W, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+X", INPUT_EVENTS.X, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+Y", INPUT_EVENTS.Y, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "shift+Z", INPUT_EVENTS.Z, 1, INPUT_EVENTS.NOOP, 1, true);
                // Bare letters give the lowercase IDs.
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "a", INPUT_EVENTS.a, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "b", INPUT_EVENTS.b, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "c", INPUT_EVENTS.c, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "d", INPUT_EVENTS.d, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "e", INPUT_EVENTS.e, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "f", INPUT_EVENTS.f, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "g", INPUT_EVENTS.g, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "h", INPUT_EVENTS.h, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "i", INPUT_EVENTS.i, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "j", INPUT_EVENTS.j, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "k", INPUT_EVENTS.k, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "l", INPUT_EVENTS.l, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "m", INPUT_EVENTS.m, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "n", INPUT_EVENTS.n, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "o", INPUT_EVENTS.o, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "p", INPUT_EVENTS.p, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "q", INPUT_EVENTS.q, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "r", INPUT_EVENTS.r, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "s", INPUT_EVENTS.s, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "t", INPUT_EVENTS.t, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "u", INPUT_EVENTS.u, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "v", INPUT_EVENTS.v, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "w", INPUT_EVENTS.w, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "x", INPUT_EVENTS.x, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "y", INPUT_EVENTS.y, 1, INPUT_EVENTS.NOOP, 1, true);
                simconnect.MapInputEventToClientEvent(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    "z", INPUT_EVENTS.z, 1, INPUT_EVENTS.NOOP, 1, true);

                // Each character event joins the keyboard group, so it is reported and is switched
                // on and off with the group as a whole.
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.PERIOD, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.NPERIOD, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.COMMA, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.SLASH, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.SPACE, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.BACKSPACE, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.PLUS, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.MINUS, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D0, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D1, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D2, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D3, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D4, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D5, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D6, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D7, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D8, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D9, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N0, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N1, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N2, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N3, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N4, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N5, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N6, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N7, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N8, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N9, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.A, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.B, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.C, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.D, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.E, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.F, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.G, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.H, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.I, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.J, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.K, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.L, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.M, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.N, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.O, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.P, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.Q, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.R, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.S, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.T, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.U, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.V, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.W, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.X, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.Y, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.Z, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.a, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.b, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.c, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.d, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.e, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.f, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.g, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.h, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.i, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.j, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.k, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.l, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.m, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.n, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.o, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.p, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.q, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.r, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.s, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.t, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.u, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.v, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.w, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.x, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.y, false);
                simconnect.AddClientEventToNotificationGroup(INPUT_GROUPS.INPUT_GROUP_KEYBOARD,
                    INPUT_EVENTS.z, false);

                // State 0 leaves typing keys going to the simulator until ToggleEditMode turns the
                // group on.
                simconnect.SetInputGroupState(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, 0);
                simconnect.SetInputGroupPriority(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE);

                // Four FLOAT64 fields in the order of acPositionStruct: latitude and longitude in
                // degrees, altitude in feet and true heading in radians.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POS_STRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POS_STRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POS_STRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POS_STRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Binds the definition to the struct, so dwData[0] of a position reply can be cast
                // to acPositionStruct.
                simconnect.RegisterDataDefineStruct<acPositionStruct>(DEFINITIONS.AC_POS_STRUCT);

                // No units for the string field; STRING256 matches the 256-character buffer of
                // acStruct.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA_STRUCT, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acStruct>(DEFINITIONS.AC_DATA_STRUCT);
            }
            catch (Exception)
            {
                // Releases the half-configured session and clears simconnect before the rethrow
                // reaches connectionTimer_Tick.
                closeConnection();
                throw;
            }
        }
        /// <summary>
        /// Dispatches key events from the control and keyboard groups. The typing cases do not
        /// check EditMode; they arrive only while the keyboard group is on.
        /// </summary>
        private void simconnect_OnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT recEvent)
        {
            // uEventID is cast to INPUT_EVENTS; NOOP and any EVENTS ID have no case and drop to
            // default.
            switch ((INPUT_EVENTS)recEvent.uEventID)
            {
                // Double tap outside edit mode: the first press does nothing (count 0, EditMode
                // false), its release sets the count to 1 and starts the 150 ms timer, and a
                // second press before that timer fires finds 1, resets it, marks the window for
                // redraw and toggles edit mode.
                case INPUT_EVENTS.OPEN_WIN_DOWN:
                    if (enterTapCount == 1)
                    {
                        // In edit mode the first press of a double tap has already added a line
                        // break through SubmitLine, so leaving edit mode this way keeps that
                        // break.
                        enterTapCount = 0;
                        OpenWindow();
                        ToggleEditMode();
                    }
                    else
                    {
                        // A single Enter press in edit mode ends the current line; outside edit
                        // mode a single press has no effect here.
                        if (EditMode)
                        {
                            SubmitLine();
                        }
                    }
                    break;
                // Only a release with the count at 0 arms the timer. The release after a double
                // tap finds 0 and sets it to 1 again, so a third press within 150 ms toggles edit
                // mode back.
                case INPUT_EVENTS.OPEN_WIN_UP:
                    if (enterTapCount == 0)
                    {
                        enterTapCount = 1;
                        doubleTapTimer.Start();
                    }
                    break;
                // Bound to the configured open key; it only marks the window for redraw.
                case INPUT_EVENTS.OPEN_WIN:
                    OpenWindow();
                    break;
                // Bound to the configured close key; clears the message window and stops redraws.
                case INPUT_EVENTS.CLOSE_WIN:
                    CloseWindow();
                    break;
                // Bound to the configured edit key; toggles edit mode without the double tap.
                case INPUT_EVENTS.TOGGLE_EDIT:
                    
                    ToggleEditMode();
                    break;
                // Scrolls one line toward older text; the offset is clamped at the next redraw.
                case INPUT_EVENTS.CURSOR_UP:
                    CursorUp();
                    break;
                // Scrolls one line toward newer text.
                case INPUT_EVENTS.CURSOR_DOWN:
                    CursorDown();
                    break;
                // The main period key and the numpad period both append the same character.
                case INPUT_EVENTS.PERIOD:
                    AddToPad(".");
                    break;
                case INPUT_EVENTS.NPERIOD:
                    AddToPad(".");
                    break;
                case INPUT_EVENTS.COMMA:
                    AddToPad(",");
                    break;
                case INPUT_EVENTS.SLASH:
                    AddToPad("/");
                    break;
                case INPUT_EVENTS.SPACE:
                    AddToPad(" ");
                    break;
                // Removes the last character, or the whole line break that SubmitLine added.
                case INPUT_EVENTS.BACKSPACE:
                    Backspace();
                    break;
                // Plus and minus go through their own helpers, which append in the same way as
                // AddToPad.
                case INPUT_EVENTS.PLUS:
                    AddPlus();
                    break;
                case INPUT_EVENTS.MINUS:
                    AddMinus();
                    break;
                // The digit row cases and the keypad cases below append identical characters.
                case INPUT_EVENTS.D0:
                    AddToPad("0");
                    break;
                case INPUT_EVENTS.D1:
                    AddToPad("1");
                    break;
                case INPUT_EVENTS.D2:
                    AddToPad("2");
                    break;
                case INPUT_EVENTS.D3:
                    AddToPad("3");
                    break;
                case INPUT_EVENTS.D4:
                    AddToPad("4");
                    break;
                case INPUT_EVENTS.D5:
                    AddToPad("5");
                    break;
                case INPUT_EVENTS.D6:
                    AddToPad("6");
                    break;
                case INPUT_EVENTS.D7:
                    AddToPad("7");
                    break;
                case INPUT_EVENTS.D8:
                    AddToPad("8");
                    break;
                case INPUT_EVENTS.D9:
                    AddToPad("9");
                    break;
                case INPUT_EVENTS.N0:
                    AddToPad("0");
                    break;
                case INPUT_EVENTS.N1:
                    AddToPad("1");
                    break;
                case INPUT_EVENTS.N2:
                    AddToPad("2");
                    break;
                case INPUT_EVENTS.N3:
                    AddToPad("3");
                    break;
                case INPUT_EVENTS.N4:
                    AddToPad("4");
                    break;
                case INPUT_EVENTS.N5:
                    AddToPad("5");
                    break;
                case INPUT_EVENTS.N6:
                    AddToPad("6");
                    break;
                case INPUT_EVENTS.N7:
                    AddToPad("7");
                    break;
                case INPUT_EVENTS.N8:
                    AddToPad("8");
                    break;
                case INPUT_EVENTS.N9:
                    AddToPad("9");
                    break;
                // Uppercase letters, reached through the shift bindings.
                case INPUT_EVENTS.A:
                    AddToPad("A");
                    break;
                case INPUT_EVENTS.B:
                    AddToPad("B");
                    break;
                case INPUT_EVENTS.C:
                    AddToPad("C");
                    break;
                case INPUT_EVENTS.D:
                    AddToPad("D");
                    break;
                case INPUT_EVENTS.E:
                    AddToPad("E");
                    break;
                case INPUT_EVENTS.F:
                    AddToPad("F");
                    break;
                case INPUT_EVENTS.G:
                    AddToPad("G");
                    break;
                case INPUT_EVENTS.H:
                    AddToPad("H");
                    break;
                case INPUT_EVENTS.I:
                    AddToPad("I");
                    break;
                case INPUT_EVENTS.J:
                    AddToPad("J");
                    break;
                case INPUT_EVENTS.K:
                    AddToPad("K");
                    break;
                case INPUT_EVENTS.L:
                    AddToPad("L");
                    break;
                case INPUT_EVENTS.M:
                    AddToPad("M");
                    break;
                case INPUT_EVENTS.N:
                    AddToPad("N");
                    break;
                case INPUT_EVENTS.O:
                    AddToPad("O");
                    break;
                case INPUT_EVENTS.P:
                    AddToPad("P");
                    break;
                case INPUT_EVENTS.Q:
                    AddToPad("Q");
                    break;
                case INPUT_EVENTS.R:
                    AddToPad("R");
                    break;
                case INPUT_EVENTS.S:
                    AddToPad("S");
                    break;
                case INPUT_EVENTS.T:
                    AddToPad("T");
                    break;
                case INPUT_EVENTS.U:
                    AddToPad("U");
                    break;
                case INPUT_EVENTS.V:
                    AddToPad("V");
                    break;
                case INPUT_EVENTS.W:
                    AddToPad("W");
                    break;
                case INPUT_EVENTS.X:
                    AddToPad("X");
                    break;
                case INPUT_EVENTS.Y:
                    AddToPad("Y");
                    break;
                case INPUT_EVENTS.Z:
                    AddToPad("Z");
                    break;
                // Lowercase letters, reached through the bare key bindings.
                case INPUT_EVENTS.a:
                    AddToPad("a");
                    break;
                case INPUT_EVENTS.b:
                    AddToPad("b");
                    break;
                case INPUT_EVENTS.c:
                    AddToPad("c");
                    break;
                case INPUT_EVENTS.d:
                    AddToPad("d");
                    break;
                case INPUT_EVENTS.e:
                    AddToPad("e");
                    break;
                case INPUT_EVENTS.f:
                    AddToPad("f");
                    break;
                case INPUT_EVENTS.g:
                    AddToPad("g");
                    break;
                case INPUT_EVENTS.h:
                    AddToPad("h");
                    break;
                case INPUT_EVENTS.i:
                    AddToPad("i");
                    break;
                case INPUT_EVENTS.j:
                    AddToPad("j");
                    break;
                case INPUT_EVENTS.k:
                    AddToPad("k");
                    break;
                case INPUT_EVENTS.l:
                    AddToPad("l");
                    break;
                case INPUT_EVENTS.m:
                    AddToPad("m");
                    break;
                case INPUT_EVENTS.n:
                    AddToPad("n");
                    break;
                case INPUT_EVENTS.o:
                    AddToPad("o");
                    break;
                case INPUT_EVENTS.p:
                    AddToPad("p");
                    break;
                case INPUT_EVENTS.q:
                    AddToPad("q");
                    break;
                case INPUT_EVENTS.r:
                    AddToPad("r");
                    break;
                case INPUT_EVENTS.s:
                    AddToPad("s");
                    break;
                case INPUT_EVENTS.t:
                    AddToPad("t");
                    break;
                case INPUT_EVENTS.u:
                    AddToPad("u");
                    break;
                case INPUT_EVENTS.v:
                    AddToPad("v");
                    break;
                case INPUT_EVENTS.w:
                    AddToPad("w");
                    break;
                case INPUT_EVENTS.x:
                    AddToPad("x");
                    break;
                case INPUT_EVENTS.y:
                    AddToPad("y");
                    break;
                case INPUT_EVENTS.z:
                    AddToPad("z");
                    break;
                // NOOP and any other ID are ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// SimConnect signals waiting data by posting WM_USER_SIMCONNECT to this window;
        /// ReceiveMessage then reads it and raises the registered handlers on the UI thread. All
        /// other messages get the default handling.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                if (m.Msg == WM_USER_SIMCONNECT)
                {
                    // A message can still arrive after the session has been cleared; it is then
                    // dropped.
                    if (simconnect != null)
                    {
                        simconnect.ReceiveMessage();
                    }
                }
                else
                {
                    base.DefWndProc(ref m);
                }
            }
            catch (Exception)
            {
                // An exception from ReceiveMessage or from any handler that does not catch its own
                // closes the whole form, which disconnects and saves settings.
                Close();
            }
        }
        /// <summary>
        /// Only clears the flag, so the next position frame redraws the pad in the message window;
        /// no SimConnect call is made.
        /// </summary>
        private void OpenWindow()
        {
            WindowOpen = false;
        }
        

        /// <summary>
        /// Sends a text that holds only a NUL character to the message window and sets the flag, so
        /// frames stop redrawing until an edit or OpenWindow clears it. It calls into simconnect
        /// directly, so a session must be open.
        /// </summary>
        private void CloseWindow()
        {
            
            simconnect.Text(SIMCONNECT_TEXT_TYPE.MESSAGE_WINDOW, 0.0f, EVENTS.DISPLAY_INFO, "\0");
            WindowOpen = true;
        }

        /// <summary>
        /// Switches between typing into the pad and normal control. Turning on also clears
        /// WindowOpen so the pad is shown, starts the two-second ding and enables the keyboard
        /// group; turning off stops the ding and disables the group, so the keys go back to the
        /// simulator.
        /// </summary>
        private void ToggleEditMode()
        {
            if (EditMode)
            {
                EditMode = false;
                dingTimer.Stop();
                simconnect.SetInputGroupState(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, 0);
                // The priority set at setup is applied again on each switch.
                simconnect.SetInputGroupPriority(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE);
            }
            else
            {
                EditMode = true;
                // Entering edit mode always shows the pad on the next frame, even if it was
                // cleared with the close key.
                WindowOpen = false;
                dingTimer.Start();
                simconnect.SetInputGroupState(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, 1);
                simconnect.SetInputGroupPriority(INPUT_GROUPS.INPUT_GROUP_KEYBOARD, SimConnect.SIMCONNECT_GROUP_PRIORITY_HIGHEST_MASKABLE);
            }
        }

        /// <summary>
        /// Appends at the end of tbText whatever the text box caret position; clearing the flag
        /// makes the next frame show the change.
        /// </summary>
        private void AddToPad(string character)
        {
            tbText.Text += character;
            WindowOpen = false;
        }

        /// <summary>
        /// Deletes from the end. A trailing \n means the last thing added was the \r\n of
        /// SubmitLine, so two characters go: AB followed by a line break (length 4) becomes AB, a
        /// single A becomes empty, and empty text stays empty.
        /// </summary>
        private void Backspace()
        {
            int len;
            len = tbText.Text.Length;
            if (len > 0)
            {
                if (len > 1)
                {
                    if (tbText.Text[len - 1] == '\n')
                    {
                        // Takes the \r that SubmitLine writes before each \n together with it.
                        tbText.Text = tbText.Text.Substring(0, tbText.Text.Length - 2);
                    }
                    else
                    {
                        tbText.Text = tbText.Text.Substring(0, tbText.Text.Length - 1);
                    }
                }
                else
                {
                    // With one character left the text is cleared outright.
                    tbText.Text = "";
                }
            }
            WindowOpen = false;
        }

        /// <summary>
        /// Same as AddToPad with a plus sign.
        /// </summary>
        private void AddPlus()
        {
            tbText.Text += "+";
            WindowOpen = false;
        }

        /// <summary>
        /// Same as AddToPad with a minus sign.
        /// </summary>
        private void AddMinus()
        {
            tbText.Text += "-";
            WindowOpen = false;
        }

        /// <summary>
        /// Line breaks are stored as \r\n; the display code splits on \r and trims the \n that
        /// starts each following line.
        /// </summary>
        private void SubmitLine()
        {
            tbText.Text += "\r\n";
            WindowOpen = false;
        }

        /// <summary>
        /// Moves the view one line back; the value may pass the allowed range here and is clamped
        /// at the next redraw.
        /// </summary>
        private void CursorUp()
        {
            cursorPosition--;
            WindowOpen = false;
        }

        /// <summary>
        /// May rise above zero here; the next redraw clamps it back to zero.
        /// </summary>
        private void CursorDown()
        {
            cursorPosition++;
            WindowOpen = false;
        }

        private void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
        }

        /// <summary>
        /// The simulator is shutting down: the session reference is dropped and the form closes,
        /// which also saves settings.
        /// </summary>
        private void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            simconnect = null;
            Close();
        }

        /// <summary>
        /// Only written to the console; a SimConnect exception changes no state.
        /// </summary>
        private void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            Console.WriteLine("SimConnect Exception " + data.dwException);
        }

        /// <summary>
        /// Handles both data requests. Position frames serve only as a redraw clock. Any exception
        /// inside is swallowed, so a failed frame or missing file does not reach DefWndProc and
        /// close the form.
        /// </summary>
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            try
            {
                if (data.dwRequestID == (int)DATA_REQUESTS.GET_USER_POSITION)
                {
                    acPositionStruct posStruct = (acPositionStruct)data.dwData[0];
                    // Redraws once per change: the flag is set at the end, and edits, scroll
                    // moves, OpenWindow and ToggleEditMode clear it.
                    if (!WindowOpen)
                    {
                        String sPad = "";
                        // Splitting on \r gives one entry per line; every entry after the first
                        // starts with the \n of the break, which Trim removes below.
                        String[] tmpPad = tbText.Text.Split('\r');
                        int nLines = Convert.ToInt32(nudLines.Value);
                        int startLine = 0;
                        // Example: AB, CD and EF on three lines give 3 entries; with 2 lines
                        // shown, startLine is 1. A cursorPosition of -5 clamps to -1, giving
                        // startLine 0 and lines AB and CD; cursorPosition 0 shows CD and EF.
                        if (tmpPad.Length > nLines)
                        {
                            startLine = tmpPad.Length - nLines;
                            // The clamp keeps the offset within -startLine to 0 and writes it
                            // back, so extra scroll presses past either end leave no lasting
                            // effect.
                            if (cursorPosition > 0)
                                cursorPosition = 0;
                            if (cursorPosition < -startLine)
                                cursorPosition = -startLine;
                            startLine += cursorPosition;
                        }
                        else
                        {
                            // Short text: every line is shown and cursorPosition is left as it is.
                            nLines = tmpPad.Length;
                        }

                        bool first = true;

                        // Lines are joined with \n for the message window instead of the \r\n kept
                        // in tbText.
                        for (int i = 0; i < nLines; i++)
                        {
                            if (first)
                            {
                                first = false;
                                sPad = tmpPad[startLine + i].Trim();
                            }
                            else
                            {
                                sPad = sPad + "\n" + tmpPad[startLine + i].Trim();
                            }
                        }
                        // Empty text still splits into one empty line; in that case a single space
                        // is sent instead of an empty string.
                        if (sPad.Length == 0)
                            sPad = " ";

                        // Shows the visible lines in the simulator's message window with
                        // DISPLAY_INFO as the event ID.
                        simconnect.Text(SIMCONNECT_TEXT_TYPE.MESSAGE_WINDOW, 0.0f, EVENTS.DISPLAY_INFO, sPad);

                        WindowOpen = true;
                    }
                }
                else if (data.dwRequestID == (int)DATA_REQUESTS.REQUEST_AC_DATA)
                {
                    // Reply to the one-time title request made whenever airFile changed.
                    acStruct acData = (acStruct)data.dwData[0];
                    // The cfg file is looked for in the folder of the reported aircraft file,
                    // aircraft.cfg first and then sim.cfg; if neither exists, aircraftCfg keeps
                    // its previous value.
                    FileInfo fi = new FileInfo(airFile);
                    string file = Path.Combine(fi.DirectoryName, "aircraft.cfg");
                    if(!File.Exists(file))
                        file = Path.Combine(fi.DirectoryName, "sim.cfg");
                    if (File.Exists(file))
                    {
                        // AircraftCfg receives the cfg file and the title of the user aircraft;
                        // the kneeboard editor works on this object.
                        aircraftCfg = new AircraftCfg(new FileInfo(file), acData.title);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the form, which runs the closing handler.
        /// </summary>
        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Left-pads values below 10 with one zero: 7 gives 07, 12 stays 12 and 123 stays 123.
        /// </summary>
        public static string make2Digits(int val)
        {
            string ret = "" + val;
            if(val<10)
            {
                ret = "0" + ret;
            }
            return ret;
        }

        /// <summary>
        /// Feeds an input event straight into simconnect_OnRecvEvent as if the simulator had raised
        /// it, with a null sender; it does nothing while disconnected, since the handlers it can
        /// reach call into simconnect.
        /// </summary>
        private void FakeInputEvent(INPUT_EVENTS eventDef)
        {
            if (simconnect != null)
            {
                SIMCONNECT_RECV_EVENT empEvent = new SIMCONNECT_RECV_EVENT();
                empEvent.uEventID = (uint)eventDef;
                simconnect_OnRecvEvent(null, empEvent);
            }
        }

        /// <summary>
        /// Typing directly into the form's text box also clears the flag, so the simulator shows
        /// the edited text.
        /// </summary>
        private void tbText_KeyDown(object sender, KeyEventArgs e)
        {
            WindowOpen = false;
        }

        /// <summary>
        /// Stores the new count in the in-memory settings; Save runs on close. If text is currently
        /// shown, the window is cleared and the flag reset, so the next frame redraws with the new
        /// line count.
        /// </summary>
        private void nudLines_ValueChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.NumLines = Convert.ToInt32(nudLines.Value);
            if(WindowOpen) 
            {
                CloseWindow();
                // CloseWindow has just set the flag to true; setting it back to false makes the
                // next frame redraw.
                WindowOpen = false;
            }
        }

        /// <summary>
        /// Opens the kneeboard file selector as a modal dialog on the current aircraftCfg, which is
        /// still null until a cfg file has been found; the button is enabled once an aircraft path
        /// is known.
        /// </summary>
        private void bKneepad_Click(object sender, EventArgs e)
        {
            KneeboardFileSelector selector = new KneeboardFileSelector(aircraftCfg);
            selector.StartPosition = FormStartPosition.CenterParent;
            selector.OnMustWrite += new KneeboardFileSelector.WriteAircraftCfg(Editor_OnMustWrite);
            selector.ShowDialog(this);
        }

        /// <summary>
        /// Called by the selector when changes must be saved: the configuration is written, then
        /// RELOAD_USER_AIRCRAFT is sent to the user aircraft so the simulator loads it again with
        /// the new file.
        /// </summary>
        private void Editor_OnMustWrite(string _args)
        {
            aircraftCfg.WriteCfg();

            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.RELOAD_USER_AIRCRAFT,
                0, NOTIFICATION_GROUPS.GROUP_0, SIMCONNECT_EVENT_FLAG.DEFAULT);
        }

        /// <summary>
        /// Reply to the AircraftLoaded state request made on connect; szString holds the aircraft
        /// file path. A new or changed path is stored, the aircraft title is requested once and the
        /// kneeboard button is enabled; the same path again does nothing.
        /// </summary>
        private void simconnect_OnRecvSystemState(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE recEvent)
        {
            if (airFile == null)
            {
                airFile = recEvent.szString;
                // The ONCE period yields a single REQUEST_AC_DATA reply in
                // simconnect_OnRecvSimobjectData.
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                bKneepad.Enabled = true;
            }
            else
            {
                if (!airFile.Equals(recEvent.szString))
                {
                    airFile = recEvent.szString;
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    bKneepad.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Same logic as the state reply, for the AircraftLoaded event that fires on each later
        /// aircraft load. Both paths write airFile, so whichever one arrives second with the same
        /// path does nothing.
        /// </summary>
        private void simconnect_OnRecvEventFilename(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME recEvent)
        {
            if (recEvent.uEventID == (uint) EVENTS.AIRCRAFT_LOADED)
            {
                if (airFile == null)
                {
                    airFile = recEvent.szFileName;

                    // KneeBoard
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    bKneepad.Enabled = true;
                }
                else
                {
                    if (!airFile.Equals(recEvent.szFileName))
                    {
                        airFile = recEvent.szFileName;

                        // KneeBoard
                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA_STRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                        bKneepad.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the page the local web server returns from the current pad text. In edit mode a
        /// zero-second meta refresh makes the browser reload continuously; otherwise a Refresh
        /// button reloads on demand.
        /// </summary>
        public string SendResponse(HttpListenerRequest request)
        {
            string responseString = "<HTML>";
            if (EditMode)
            {
                responseString += "<head>";
                responseString += "<meta http-equiv=\"refresh\" content=\"0\"/>";
                responseString += "</head>";
            }
            responseString += "<BODY>";
            // Same split and trim as the simulator display, but every line is listed, with no line
            // limit and no scroll offset.
            String[] tmpPad = tbText.Text.Split('\r');
            foreach (String s in tmpPad)
                responseString += s.Trim() + "<br/>";
            if(!EditMode)
                responseString += "<br/><input type=\"button\" value=\"Refresh\" onClick=\"location.href = location.href\">";
            responseString += "</BODY></HTML>";
            return responseString;
        }
    }
}
