' Stand-in for the Excel interop assembly (Microsoft.Office.Interop.Excel): the interfaces through
' which the add-in drives Excel, with only the members that the add-in calls. A host stand-in
' (stubs/ExcelHost) implements them and keeps workbooks, sheets and cells in memory. The
' interfaces are marked ComImport, as interop interfaces are, so that C# callers may use their
' parameterized properties and leave out optional arguments; the GUIDs are this stand-in's own.
' Members that return a VARIANT (Object) carry DynamicAttribute, so that C# sees them as dynamic,
' as it does when it embeds the real interop types into the add-in.
Imports System.Collections
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices
Imports Microsoft.Office.Core

Namespace Microsoft.Office.Interop.Excel

    <ComImport, Guid("9a8a35bb-87be-4781-b1c3-57a8ebc9cd00")>
    Public Interface _Application
        ReadOnly Property Version As String
        ''' <summary>
        ''' International is marked as the default member here, so in Visual Basic app(x) reads
        ''' International. In Excel the default member of Application returns the application's name
        ''' instead, so code that uses the default member behaves differently in this stub.
        ''' </summary>
        <Dynamic> Default ReadOnly Property International(Index As Object) As Object
        ReadOnly Property Ready As Boolean
        Property ScreenUpdating As Boolean
        Property Calculation As XlCalculation
        Property DisplayAlerts As Boolean
        ReadOnly Property Workbooks As Workbooks
        ReadOnly Property ActiveWorkbook As Workbook
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property ActiveCell As Range
        ReadOnly Property ActiveWindow As Window
        <Dynamic> ReadOnly Property Selection As Object
        ReadOnly Property Worksheets As Sheets
        ReadOnly Property Sheets As Sheets
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property CommandBars As CommandBars
        ReadOnly Property Range(Cell1 As Object, <[Optional]> Cell2 As Object) As Range
        Function Union(Arg1 As Range, Arg2 As Range, <[Optional]> Arg3 As Object, <[Optional]> Arg4 As Object, <[Optional]> Arg5 As Object, <[Optional]> Arg6 As Object, <[Optional]> Arg7 As Object, <[Optional]> Arg8 As Object, <[Optional]> Arg9 As Object, <[Optional]> Arg10 As Object, <[Optional]> Arg11 As Object, <[Optional]> Arg12 As Object, <[Optional]> Arg13 As Object, <[Optional]> Arg14 As Object, <[Optional]> Arg15 As Object, <[Optional]> Arg16 As Object, <[Optional]> Arg17 As Object, <[Optional]> Arg18 As Object, <[Optional]> Arg19 As Object, <[Optional]> Arg20 As Object, <[Optional]> Arg21 As Object, <[Optional]> Arg22 As Object, <[Optional]> Arg23 As Object, <[Optional]> Arg24 As Object, <[Optional]> Arg25 As Object, <[Optional]> Arg26 As Object, <[Optional]> Arg27 As Object, <[Optional]> Arg28 As Object, <[Optional]> Arg29 As Object, <[Optional]> Arg30 As Object) As Range
        ''' <summary>
        ''' Intersect takes at most three arguments here, while Excel's Intersect accepts up to
        ''' thirty ranges, as Union above does.
        ''' </summary>
        Function Intersect(Arg1 As Range, Arg2 As Range, <[Optional]> Arg3 As Object) As Range
        Sub CalculateFull()
    End Interface

    <ComImport, Guid("cf530b87-6fdf-4af4-b6c7-a95c5c3a2c8c")>
    Public Interface Application
        Inherits _Application
    End Interface

    <ComImport, Guid("a7566c1a-0380-4602-910b-f58615a06991")>
    Public Interface Workbooks
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Object) As Workbook
        Function Add(<[Optional]> Template As Object) As Workbook
    End Interface

    <ComImport, Guid("cf333e8e-4476-495c-87d4-a57f9321ef49")>
    Public Interface _Workbook
        ReadOnly Property Name As String
        ReadOnly Property FullName As String
        ReadOnly Property Application As Application
        ReadOnly Property Worksheets As Sheets
        ReadOnly Property Sheets As Sheets
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property Names As Names
        Property Saved As Boolean
        Sub Activate()
    End Interface

    <ComImport, Guid("6e1b4ba6-adf2-476a-b37e-880c409d41b3")>
    Public Interface Workbook
        Inherits _Workbook
    End Interface

    <ComImport, Guid("a1aa1698-8ec0-4b99-8138-4e497e80bcea")>
    Public Interface Sheets
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        <Dynamic> Default ReadOnly Property Item(Index As Object) As Object
        Function Add(<[Optional]> Before As Object, <[Optional]> After As Object, <[Optional]> Count As Object, <[Optional]> Type As Object) As <Dynamic> Object
    End Interface

    <ComImport, Guid("1f00f046-d720-420d-a48a-314271a702d9")>
    Public Interface _Worksheet
        Property Name As String
        ReadOnly Property Index As Integer
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As Object
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property UsedRange As Range
        ReadOnly Property Names As Names
        ReadOnly Property Shapes As Shapes
        ReadOnly Property Range(Cell1 As Object, <[Optional]> Cell2 As Object) As Range
        Function OLEObjects(<[Optional]> Index As Object) As <Dynamic> Object
        Sub Activate()
        Sub [Select](<[Optional]> Replace As Object)
        Sub Calculate()
    End Interface

    <ComImport, Guid("13fadc4d-f39b-494b-b09c-c6521c1e937e")>
    Public Interface Worksheet
        Inherits _Worksheet
    End Interface

    <ComImport, Guid("5d0b1e4c-7f3a-4c2e-9a61-2b8e4f1c7d93")>
    Public Interface _Chart
        Property Name As String
    End Interface

    <ComImport, Guid("b6c33336-ad63-4f63-b2f3-a3306f86851b")>
    Public Interface Range
        Inherits IEnumerable
        ReadOnly Property Application As Application
        ReadOnly Property Worksheet As Worksheet
        ReadOnly Property Row As Integer
        ReadOnly Property Column As Integer
        ReadOnly Property Count As Integer
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property Cells As Range
        ReadOnly Property EntireColumn As Range
        ReadOnly Property EntireRow As Range
        <Dynamic> ReadOnly Property Left As Object
        <Dynamic> ReadOnly Property Top As Object
        ReadOnly Property Address(<[Optional]> RowAbsolute As Object, <[Optional]> ColumnAbsolute As Object, <[Optional]> ReferenceStyle As Object, <[Optional]> External As Object, <[Optional]> RelativeTo As Object) As String
        <Dynamic> Default Property Item(RowIndex As Object, <[Optional]> ColumnIndex As Object) As Object
        <Dynamic> Property Value(<[Optional]> RangeValueDataType As Object) As Object
        <Dynamic> Property Value2 As Object
        <Dynamic> Property Formula As Object
        <Dynamic> Property NumberFormat As Object
        <Dynamic> ReadOnly Property Text As Object
        ReadOnly Property Hyperlinks As Hyperlinks
        ReadOnly Property Comment As Comment
        ReadOnly Property Font As Font
        ReadOnly Property Interior As Interior
        ReadOnly Property Borders As Borders
        <Dynamic> ReadOnly Property MergeCells As Object
        Function AutoFit() As <Dynamic> Object
        Function ClearContents() As <Dynamic> Object
        Function Clear() As <Dynamic> Object
        Sub UnMerge()
        Sub Merge(<[Optional]> Across As Object)
        Function [Select]() As <Dynamic> Object
        Function Activate() As <Dynamic> Object
        Function AddComment(<[Optional]> Text As Object) As Comment
        ReadOnly Property Offset(<[Optional]> RowOffset As Object, <[Optional]> ColumnOffset As Object) As Range
        Function Resize(<[Optional]> RowSize As Object, <[Optional]> ColumnSize As Object) As Range
        Function Find(What As Object, <[Optional]> After As Object, <[Optional]> LookIn As Object, <[Optional]> LookAt As Object, <[Optional]> SearchOrder As Object, <[Optional]> SearchDirection As Object, <[Optional]> MatchCase As Object, <[Optional]> MatchByte As Object, <[Optional]> SearchFormat As Object) As Range
        Function FindNext(<[Optional]> After As Object) As Range
        Sub Dirty()
        Function Calculate() As <Dynamic> Object
    End Interface

    <ComImport, Guid("a1904635-7c2f-40aa-8e1d-a9cdf7d2cc9b")>
    Public Interface Names
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function Add(<[Optional]> Name As Object, <[Optional]> RefersTo As Object, <[Optional]> Visible As Object, <[Optional]> MacroType As Object, <[Optional]> ShortcutKey As Object, <[Optional]> Category As Object, <[Optional]> NameLocal As Object, <[Optional]> RefersToLocal As Object, <[Optional]> CategoryLocal As Object, <[Optional]> RefersToR1C1 As Object, <[Optional]> RefersToR1C1Local As Object) As Name
        Function Item(<[Optional]> Index As Object, <[Optional]> IndexLocal As Object, <[Optional]> RefersTo As Object) As Name
    End Interface

    <ComImport, Guid("cd45a515-d5f0-4e30-a5e2-5184eadf4f0a")>
    Public Interface Name
        Property Name As String
        ReadOnly Property RefersToRange As Range
        Sub Delete()
    End Interface

    <ComImport, Guid("b9d613ae-679e-4c86-9fa0-be96f4e04cf5")>
    Public Interface _OLEObject
        Property Name As String
        ReadOnly Property Application As Application
        <Dynamic> ReadOnly Property Parent As Object
        <Dynamic> ReadOnly Property [Object] As Object
        <Dynamic> ReadOnly Property OLEType As Object
        ReadOnly Property progID As String
        ReadOnly Property TopLeftCell As Range
        ReadOnly Property BottomRightCell As Range
        Function Verb(<[Optional]> Verb1 As Object) As <Dynamic> Object
        Function Delete() As <Dynamic> Object
    End Interface

    <ComImport, Guid("2f3d4bfa-90a4-44fd-802f-dfa63c12bad2")>
    Public Interface OLEObject
        Inherits _OLEObject
    End Interface

    <ComImport, Guid("ddfa9fd0-cb09-4850-9e16-d8ce89d7ce11")>
    Public Interface Window
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property ActiveCell As Range
        Function Activate() As <Dynamic> Object
    End Interface

    <ComImport, Guid("b934bf5e-4283-49f0-99e0-899dcc69a6c6")>
    Public Interface Shapes
        Inherits IEnumerable
        ReadOnly Property Count As Integer
        Function AddOLEObject(<[Optional]> ClassType As Object, <[Optional]> Filename As Object, <[Optional]> Link As Object, <[Optional]> DisplayAsIcon As Object, <[Optional]> IconFileName As Object, <[Optional]> IconIndex As Object, <[Optional]> IconLabel As Object, <[Optional]> Left As Object, <[Optional]> Top As Object, <[Optional]> Width As Object, <[Optional]> Height As Object) As Shape
    End Interface

    <ComImport, Guid("35103b06-0a0f-4fc6-9226-1642e4792717")>
    Public Interface Shape
        Property Name As String
        ReadOnly Property Type As MsoShapeType
        Property Height As Single
        Property Width As Single
        ReadOnly Property TopLeftCell As Range
        ReadOnly Property BottomRightCell As Range
        ReadOnly Property OLEFormat As OLEFormat
        ReadOnly Property TextFrame As TextFrame
    End Interface

    <ComImport, Guid("002e6ed2-3896-4018-924b-06cc93d29598")>
    Public Interface OLEFormat
        <Dynamic> ReadOnly Property [Object] As Object
        ReadOnly Property progID As String
    End Interface

    <ComImport, Guid("48c70eed-db68-4a0e-be53-7e6f22250e42")>
    Public Interface Hyperlinks
        Function Add(Anchor As Object, Address As String, <[Optional]> SubAddress As Object, <[Optional]> ScreenTip As Object, <[Optional]> TextToDisplay As Object) As <Dynamic> Object
        Sub Delete()
    End Interface

    <ComImport, Guid("b4fc250e-6b00-405a-aa3a-a74facfdb68b")>
    Public Interface Comment
        ReadOnly Property Shape As Shape
        Function Text(<[Optional]> Text1 As Object, <[Optional]> Start As Object, <[Optional]> Overwrite As Object) As String
        Sub Delete()
    End Interface

    <ComImport, Guid("00efd7af-3214-4299-a010-1521477bd3cd")>
    Public Interface TextFrame
        Function Characters(<[Optional]> Start As Object, <[Optional]> Length As Object) As Characters
    End Interface

    <ComImport, Guid("00020878-0000-0000-C000-000000000046")>
    Public Interface Characters
        ReadOnly Property Font As Font
    End Interface

    <ComImport, Guid("cd675cc3-7b65-4817-8b9c-dc44f4d4ab02")>
    Public Interface Font
        <Dynamic> Property Bold As Object
        <Dynamic> Property Color As Object
        <Dynamic> Property Name As Object
        <Dynamic> Property Size As Object
    End Interface

    <ComImport, Guid("00020855-0000-0000-C000-000000000046")>
    Public Interface Borders
        <Dynamic> Property Color As Object
        <Dynamic> Property LineStyle As Object
    End Interface

    <ComImport, Guid("9097d1f7-ed57-4aae-ac60-3b6542efc078")>
    Public Interface Interior
        <Dynamic> Property Color As Object
    End Interface

    ''' <summary>The real-time data server that Excel starts for =RTD(...) formulas.</summary>
    <ComImport, Guid("900c7493-a2e0-4cde-90d3-d32155145760")>
    Public Interface IRtdServer
        ''' <summary>
        ''' The interface identifier declared here is not the one Excel uses for IRtdServer. Excel
        ''' would therefore not treat a class implementing this declaration as a real-time data
        ''' server; only callers compiled against this declaration reach these members.
        ''' </summary>
        Function ServerStart(CallbackObject As IRtdUpdateEvent) As Integer
        Function ConnectData(TopicID As Integer, ByRef Strings As Array, ByRef GetNewValues As Boolean) As <Dynamic> Object
        Function RefreshData(ByRef TopicCount As Integer) As Array
        Sub DisconnectData(TopicID As Integer)
        Function Heartbeat() As Integer
        Sub ServerTerminate()
    End Interface

    ''' <summary>Excel's callback: UpdateNotify asks Excel to call RefreshData.</summary>
    <ComImport, Guid("fc7cac32-06b5-4127-ad0f-496964805534")>
    Public Interface IRtdUpdateEvent
        ''' <summary>
        ''' Like IRtdServer, this interface carries an identifier other than Excel's own. A callback
        ''' object that Excel passes to ServerStart would not expose this declaration, so it cannot
        ''' be cast to it.
        ''' </summary>
        Sub UpdateNotify()
        Property HeartbeatInterval As Integer
        Sub Disconnect()
    End Interface

    Public Enum XlRangeValueDataType
        xlRangeValueDefault = 10
        xlRangeValueXMLSpreadsheet = 11
        xlRangeValueMSPersistXML = 12
    End Enum

    Public Enum XlCalculation
        xlCalculationAutomatic = -4105
        xlCalculationManual = -4135
        xlCalculationSemiautomatic = 2
    End Enum

    Public Enum XlReferenceStyle
        xlA1 = 1
        xlR1C1 = -4150
    End Enum

    Public Enum XlSheetType
        xlWorksheet = -4167
    End Enum

    Public Enum XlOLEType
        xlOLELink = 0
        xlOLEEmbed = 1
        xlOLEControl = 2
    End Enum

    Public Enum XlOLEVerb
        xlVerbPrimary = 1
        xlVerbOpen = 2
    End Enum

    Public Enum XlLineStyle
        xlContinuous = 1
        xlLineStyleNone = -4142
    End Enum

    Public Enum XlFindLookIn
        xlFormulas = -4123
        xlValues = -4163
    End Enum

    Public Enum XlLookAt
        xlWhole = 1
        xlPart = 2
    End Enum

    Public Enum XlSearchOrder
        xlByRows = 1
        xlByColumns = 2
    End Enum

    Public Enum XlSearchDirection
        xlNext = 1
        xlPrevious = 2
    End Enum

    ''' <summary>Cell error values, as Excel stores them in a cell.</summary>
    Public Enum XlCVError
        xlErrDiv0 = 2007
        xlErrNA = 2042
        xlErrName = 2029
        xlErrNull = 2000
        xlErrNum = 2036
        xlErrRef = 2023
        xlErrValue = 2015
    End Enum

    Public Enum Constants
        xlNone = -4142
    End Enum

End Namespace
