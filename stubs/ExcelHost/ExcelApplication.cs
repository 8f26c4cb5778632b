// Excel host stand-in: a plain stand-in for Excel, the program that hosts the add-in. It is not
// Excel: it loads a COM add-in the way Excel does (creates it, calls IDTExtensibility2.OnConnection
// with the application object, then OnStartupComplete, and asks IRibbonExtensibility for the
// ribbon), keeps workbooks, sheets and cells in memory, creates the objects that a ProgID names
// from its own registry, evaluates worksheet formulas that call an automation add-in's functions
// (=Name(arguments)) or a real-time data server (=RTD(progId, server, topics...)), and hands the
// add-in the Excel interfaces of stubs/Microsoft.Office.Interop.Excel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace ExcelHost
{
    public sealed class ExcelApplication : Application
    {
        // The interface ids through which Excel talks to a COM add-in.
        private static readonly Guid IDTExtensibility2 = new Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744");
        private static readonly Guid IRibbonExtensibility = new Guid("000C0396-0000-0000-C000-000000000046");

        private readonly Dictionary<string, Func<object>> m_classes = new Dictionary<string, Func<object>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<object> m_addIns = new List<object>();
        private readonly List<object> m_automationAddIns = new List<object>();
        private readonly Dictionary<string, RtdConnection> m_rtdServers = new Dictionary<string, RtdConnection>(StringComparer.OrdinalIgnoreCase);
        private XlCalculation m_calculation = XlCalculation.xlCalculationAutomatic;

        public ExcelApplication()
        {
            HostWorkbooks = new HostWorkbooks(this);
            HostCommandBars = new HostCommandBars();
        }

        internal HostWorkbooks HostWorkbooks { get; }

        internal HostCommandBars HostCommandBars { get; }

        /// <summary>The ribbon XML that the loaded add-ins returned from GetCustomUI.</summary>
        public List<string> RibbonXml { get; } = new List<string>();

        #region Host: registry, add-ins, ribbon

        /// <summary>Registers the class that a ProgID names, as the registry does for Excel.</summary>
        public void RegisterClass(string progId, Func<object> create) => m_classes[progId] = create;

        internal object CreateObject(string progId)
        {
            if (!m_classes.TryGetValue(progId, out var create))
            {
                throw new COMException("Class not registered: " + progId, unchecked((int)0x80040154));
            }
            return create();
        }

        /// <summary>
        /// Loads a COM add-in as Excel does at start-up: the add-in object is created, OnConnection
        /// gets this application and the add-in itself, the ribbon XML is asked for, and
        /// OnStartupComplete follows.
        /// </summary>
        public object LoadAddIn(string progId)
        {
            var addIn = CreateObject(progId);
            var extensibility = FindInterface(addIn, IDTExtensibility2)
                ?? throw new InvalidOperationException(progId + " is no COM add-in: it does not implement IDTExtensibility2.");
            Array custom = Array.Empty<object>();
            var onConnection = extensibility.GetMethod("OnConnection");
            var startup = Enum.ToObject(onConnection.GetParameters()[1].ParameterType, 1);
            Invoke(onConnection, addIn, this, startup, addIn, custom);
            m_addIns.Add(addIn);

            var ribbon = FindInterface(addIn, IRibbonExtensibility);
            if (ribbon != null)
            {
                var xml = (string)Invoke(ribbon.GetMethod("GetCustomUI"), addIn, "Microsoft.Excel.Workbook");
                RibbonXml.Add(xml);
                var onLoad = XDocument.Parse(xml).Root.Attribute("onLoad")?.Value;
                if (onLoad != null)
                {
                    var method = addIn.GetType().GetMethod(onLoad);
                    Invoke(method, addIn, RibbonProxy.Create(method.GetParameters()[0].ParameterType, null));
                }
            }

            Invoke(extensibility.GetMethod("OnStartupComplete"), addIn, custom);
            return addIn;
        }

        /// <summary>Closes Excel: OnBeginShutdown, then OnDisconnection, for each loaded add-in.</summary>
        public void Quit()
        {
            foreach (var addIn in m_addIns)
            {
                var extensibility = FindInterface(addIn, IDTExtensibility2);
                Array custom = Array.Empty<object>();
                Invoke(extensibility.GetMethod("OnBeginShutdown"), addIn, custom);
                var onDisconnection = extensibility.GetMethod("OnDisconnection");
                Invoke(onDisconnection, addIn, Enum.ToObject(onDisconnection.GetParameters()[0].ParameterType, 0), custom);
            }
            m_addIns.Clear();
            foreach (var rtd in m_rtdServers.Values)
            {
                rtd.Server.ServerTerminate();
            }
            m_rtdServers.Clear();
        }

        /// <summary>
        /// Clicks a ribbon button: the onAction callback that the ribbon XML names for the id is
        /// called on the add-in with a ribbon control whose Context is the active window.
        /// </summary>
        public void ClickRibbonButton(string id)
        {
            foreach (var addIn in m_addIns)
            {
                var xml = RibbonXml.FirstOrDefault();
                if (xml == null)
                {
                    continue;
                }
                var element = XDocument.Parse(xml).Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
                var action = (string)element?.Attribute("onAction");
                var method = action == null ? null : addIn.GetType().GetMethod(action);
                if (method != null)
                {
                    Invoke(method, addIn, RibbonProxy.Create(method.GetParameters()[0].ParameterType, new RibbonControlData(id, ActiveWindow, (string)element.Attribute("tag"))));
                    return;
                }
            }
            throw new ArgumentException("No ribbon button " + id, nameof(id));
        }

        /// <summary>Registers an automation add-in, whose functions formulas may call by name.</summary>
        public void AddAutomationAddIn(string progId) => m_automationAddIns.Add(CreateObject(progId));

        private static Type FindInterface(object instance, Guid iid) =>
            instance.GetType().GetInterfaces().FirstOrDefault(i => i.GUID == iid);

        private static object Invoke(MethodInfo method, object target, params object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        #endregion

        #region Host: worksheet functions and real-time data

        /// <summary>
        /// Calls a worksheet function of an automation add-in as Excel does through IDispatch: by
        /// name, with Type.Missing for the arguments that the formula leaves out.
        /// </summary>
        internal object CallFunction(string name, object[] args)
        {
            foreach (var addIn in m_automationAddIns)
            {
                var method = addIn.GetType().GetInterfaces().SelectMany(i => i.GetMethods())
                    .Concat(addIn.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    .FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
                if (method != null)
                {
                    var parameters = method.GetParameters();
                    var call = new object[parameters.Length];
                    for (var i = 0; i < call.Length; i++)
                    {
                        call[i] = i < args.Length ? args[i] : Type.Missing;
                    }
                    return Invoke(method, addIn, call);
                }
            }
            return ExcelError.Name;
        }

        /// <summary>
        /// =RTD(progId, server, topic...): the server is started once per ProgID with this host as
        /// its callback, and each call connects one topic. The topic's value comes back from
        /// ConnectData at once and from RefreshData after the server's UpdateNotify.
        /// </summary>
        internal object Rtd(string progId, string[] topics, HostCell cell)
        {
            if (!m_rtdServers.TryGetValue(progId, out var connection))
            {
                connection = new RtdConnection((IRtdServer)CreateObject(progId));
                if (connection.Server.ServerStart(connection) <= 0)
                {
                    return ExcelError.NA;
                }
                m_rtdServers.Add(progId, connection);
            }
            return connection.Connect(topics, cell);
        }

        /// <summary>
        /// What Excel does when it is idle after a server's UpdateNotify: RefreshData of each
        /// notified server, and the new values into the cells of their topics. Returns the number
        /// of topics updated.
        /// </summary>
        public int RefreshRealTimeData() => m_rtdServers.Values.Sum(c => c.Refresh());

        /// <summary>Disconnects the topic of an RTD formula cell, as Excel does when the formula goes.</summary>
        internal void DisconnectRtd(HostCell cell)
        {
            foreach (var connection in m_rtdServers.Values)
            {
                connection.Disconnect(cell);
            }
        }

        internal void CalculateDirty()
        {
            foreach (var workbook in HostWorkbooks.Items)
            {
                foreach (var sheet in workbook.HostSheets.Items)
                {
                    sheet.CalculateCells(onlyDirty: true);
                }
            }
        }

        #endregion

        #region _Application

        public string Version => "16.0";

        /// <summary>
        /// The row and column letters of R1C1 references in this Excel's language: R and C in an
        /// English Excel, as this one is unless they are set (Z and S in a German one).
        /// </summary>
        public (string Row, string Column) ReferenceLetters { get; set; } = ("R", "C");

        /// <summary>
        /// International settings by their XlApplicationInternational number: the row and column
        /// letters (6, 7), and in lower case (8, 9).
        /// </summary>
        public object get_International(object Index) => Convert.ToInt32(Index) switch
        {
            6 => ReferenceLetters.Row,
            7 => ReferenceLetters.Column,
            8 => ReferenceLetters.Row.ToLowerInvariant(),
            9 => ReferenceLetters.Column.ToLowerInvariant(),
            _ => null,
        };

        public bool Ready => true;

        public bool ScreenUpdating { get; set; } = true;

        public bool DisplayAlerts { get; set; } = true;

        /// <summary>Switching back to automatic calculates the formulas that were made dirty meanwhile.</summary>
        public XlCalculation Calculation
        {
            get => m_calculation;
            set
            {
                m_calculation = value;
                if (value == XlCalculation.xlCalculationAutomatic)
                {
                    CalculateDirty();
                }
            }
        }

        public Workbooks Workbooks => HostWorkbooks;

        public Workbook ActiveWorkbook => HostWorkbooks.Active;

        public object ActiveSheet => HostWorkbooks.Active?.ActiveSheet;

        public Range ActiveCell => ActiveWindow?.ActiveCell;

        public Window ActiveWindow => HostWorkbooks.Active == null ? null : new HostWindow(HostWorkbooks.Active);

        /// <summary>The selected range of the active sheet.</summary>
        public object Selection => (HostWorkbooks.Active?.ActiveSheet as HostWorksheet)?.Selection;

        public Sheets Worksheets => HostWorkbooks.Active?.Worksheets;

        public Sheets Sheets => HostWorkbooks.Active?.Sheets;

        public Range Rows => ((HostWorksheet)ActiveSheet).Rows;

        public Range Columns => ((HostWorksheet)ActiveSheet).Columns;

        public CommandBars CommandBars => HostCommandBars;

        public Range get_Range(object Cell1, object Cell2) => ((HostWorksheet)ActiveSheet).get_Range(Cell1, Cell2);

        public Range Union(Range Arg1, Range Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10, object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20, object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30)
        {
            var ranges = new object[] { Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15, Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 }
                .OfType<HostRange>().ToList();
            return new HostRange(ranges[0].Sheet, ranges.SelectMany(r => r.Areas).ToList());
        }

        public Range Intersect(Range Arg1, Range Arg2, object Arg3)
        {
            var a = ((HostRange)Arg1).Areas[0];
            var b = ((HostRange)Arg2).Areas[0];
            var area = new Area(Math.Max(a.Row1, b.Row1), Math.Max(a.Column1, b.Column1), Math.Min(a.Row2, b.Row2), Math.Min(a.Column2, b.Column2));
            return area.Row1 > area.Row2 || area.Column1 > area.Column2 ? null : new HostRange(((HostRange)Arg1).Sheet, area);
        }

        public void CalculateFull()
        {
            foreach (var workbook in HostWorkbooks.Items)
            {
                foreach (var sheet in workbook.HostSheets.Items)
                {
                    sheet.CalculateCells(onlyDirty: false);
                }
            }
        }

        #endregion
    }

    /// <summary>Cell error values, as Excel hands them to a program (the HRESULT-like error codes).</summary>
    public static class ExcelError
    {
        public static readonly ErrorWrapper NA = new ErrorWrapper(-2146826246);
        public static readonly ErrorWrapper Name = new ErrorWrapper(-2146826259);
        public static readonly ErrorWrapper Value = new ErrorWrapper(-2146826273);
        public static readonly ErrorWrapper Ref = new ErrorWrapper(-2146826265);
    }

    /// <summary>Excel's side of one RTD server: the callback that the server notifies, and its topics.</summary>
    internal sealed class RtdConnection : IRtdUpdateEvent
    {
        private readonly Dictionary<int, HostCell> m_topics = new Dictionary<int, HostCell>();
        private int m_nextTopic = 1;
        private bool m_notified;

        public RtdConnection(IRtdServer server)
        {
            Server = server;
        }

        public IRtdServer Server { get; }

        public int HeartbeatInterval { get; set; } = 15000;

        public void UpdateNotify() => m_notified = true;

        public void Disconnect()
        {
        }

        public object Connect(string[] topics, HostCell cell)
        {
            var topicId = m_topics.FirstOrDefault(t => t.Value == cell).Key;
            if (topicId != 0)
            {
                Server.DisconnectData(topicId);
                m_topics.Remove(topicId);
            }
            topicId = m_nextTopic++;
            m_topics.Add(topicId, cell);
            Array strings = topics.Cast<object>().ToArray();
            var newValues = true;
            return Server.ConnectData(topicId, ref strings, ref newValues);
        }

        public void Disconnect(HostCell cell)
        {
            foreach (var topic in m_topics.Where(t => t.Value == cell).ToList())
            {
                Server.DisconnectData(topic.Key);
                m_topics.Remove(topic.Key);
            }
        }

        public int Refresh()
        {
            if (!m_notified)
            {
                return 0;
            }
            m_notified = false;
            var count = 0;
            var data = Server.RefreshData(ref count);
            for (var i = 0; i < count; i++)
            {
                if (m_topics.TryGetValue(Convert.ToInt32(data.GetValue(0, i)), out var cell))
                {
                    cell.Value = data.GetValue(1, i);
                }
            }
            return count;
        }
    }

    /// <summary>What a ribbon callback gets: the control's id, its window and its tag.</summary>
    internal sealed record RibbonControlData(string Id, object Context, string Tag);

    /// <summary>
    /// Makes the add-in's own IRibbonControl and IRibbonUI interfaces (Excel passes its objects
    /// through their interface ids) over RibbonControlData.
    /// </summary>
    public class RibbonProxy : DispatchProxy
    {
        private RibbonControlData m_data;

        /// <summary>The control ids that the add-in invalidated, for the ribbon to ask again.</summary>
        public static List<string> Invalidated { get; } = new List<string>();

        internal static object Create(Type interfaceType, RibbonControlData data)
        {
            var proxy = typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create), 2, Type.EmptyTypes)
                .MakeGenericMethod(interfaceType, typeof(RibbonProxy)).Invoke(null, null);
            ((RibbonProxy)proxy).m_data = data;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case "get_Id": return m_data?.Id;
                case "get_Context": return m_data?.Context;
                case "get_Tag": return m_data?.Tag;
                case "Invalidate": Invalidated.Add("*"); return null;
                case "InvalidateControl": Invalidated.Add((string)args[0]); return null;
                default: throw new NotSupportedException(targetMethod.Name);
            }
        }
    }
}
