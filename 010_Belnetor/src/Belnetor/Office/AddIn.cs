/*
 * Connects a COM add-in to Word, PowerPoint or Excel and refreshes the embedded chart objects
 * whose program identifier equals ProgId. OnConnection stores the host application in one of three
 * static fields, and the field that is set decides which refresh routine, ribbon XML and
 * co-authoring commands apply. Ribbon callbacks, and on hosts older than version 12 a temporary
 * command bar menu, lead to RefreshAllChartsHelper. That method sends OLE verbs to each matching
 * object: the first gets a full refresh verb and the rest a light one. When checking is requested,
 * a registry value is read after each verb to count charts with discontinued series, and the user
 * is told the result.
 */
namespace Belnetor.Office
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml.Linq;

    using Office = Microsoft.Office.Core;


    /// <summary>
    /// COM-exposed AddIn providing Office (Word, PowerPoint, Excel) functionality for the host application.
    /// </summary>
    [Guid("32A4737E-63ED-4991-94A1-67D64D4835B1")]
    [ComVisible(true)]
    public sealed partial class AddIn : Extensibility.IDTExtensibility2, Extensibility.IRibbonExtensibility
    {
        /// <summary>
        /// The host references are static and set in OnConnection. The refresh and co-authoring
        /// methods test them in the order Word, PowerPoint, Excel, so the first non-null one
        /// decides the behaviour.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Application WordApplication;
        private static Microsoft.Office.Interop.PowerPoint.Application PowerpointApplication;
        private static Microsoft.Office.Interop.Excel.Application ExcelApplication;
        /// <summary>
        /// These command bar objects are only used for the menu built on hosts before version 12.
        /// OnDisconnection removes that menu only when m_mainMenuBar is non-null.
        /// </summary>
        private Microsoft.Office.Core.CommandBar m_mainMenuBar;
        private Microsoft.Office.Core.CommandBarControl m_menuBarItem;
        private Microsoft.Office.Core.CommandBarButton m_menuRefreshCharts;
        private Microsoft.Office.Core.CommandBarButton m_menuRefreshAndCheck;
        /// <summary>
        /// RibbonLoad sets this field. It stays null if the ribbon never loads, so every use first
        /// checks for null.
        /// </summary>
        private Extensibility.IRibbonUI m_ribbonUI;
        /// <summary>
        /// Per-slide progress text, written while PowerPoint refreshes and reset to null in that
        /// method's finally block.
        /// </summary>
        private string m_refreshLabel;
        private string m_checkLabel;
        /// <summary>
        /// Controls whether embedded objects are protected again on every Word selection change. It
        /// starts false and only ToggleAutoProtect changes it.
        /// </summary>
        private bool m_autoProtectEnabled;

        /// <summary>
        /// Each embedded object's program identifier is compared with this value, and only exact
        /// matches are refreshed.
        /// </summary>
        const string ProgId = "Garderen.garderen";
        /// <summary>
        /// Verb numbers sent to the embedded objects. Each has a full and a light form. The full
        /// form goes to the first matching object of a run and the light form to all later ones.
        /// Word sends them unchanged, PowerPoint sends them one higher, and Excel uses the
        /// save-and-hide group 6 to 9.
        /// </summary>
        const int OleUpdateAllRefreshVerb = 2;
        const int OleUpdateLightRefreshVerb = 3;
        const int OleUpdateAllRefreshAndCheckVerb = 4;
        const int OleUpdateLightRefreshAndCheckVerb = 5;
        const int SaveAndHideVerb = 6;
        const int SaveAndHideLightRefreshVerb = 7;
        const int SaveCheckAndHideVerb = 8;
        const int SaveCheckAndHideLightRefreshVerb = 9;

        /// <summary>
        /// Casts the application to each host type in turn. A failed cast leaves that field null.
        /// Word returns early, while the PowerPoint and Excel casts are both tried.
        /// </summary>
        void Extensibility.IDTExtensibility2.OnConnection(object application, Extensibility.ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            WordApplication = application as Microsoft.Office.Interop.Word.Application;
            if (WordApplication != null)
            {
                InitializeWord();
                return;
            }


            PowerpointApplication = application as Microsoft.Office.Interop.PowerPoint.Application;
            if (PowerpointApplication != null)
            {
                InitializePowerPoint();
            }

            ExcelApplication = application as Microsoft.Office.Interop.Excel.Application;
            if (ExcelApplication != null)
            {
                InitializeExcel();
            }
        }

        void Extensibility.IDTExtensibility2.OnDisconnection(Extensibility.DisconnectMode removeMode, ref System.Array custom)
        {
            // Only hosts before the ribbon got the command bar menu.
            if (m_mainMenuBar != null)
            {
                DeleteNoneRibbonMenu();
            }
        }

        void Extensibility.IDTExtensibility2.OnAddInsUpdate(ref System.Array custom)
        {
        }

        void Extensibility.IDTExtensibility2.OnStartupComplete(ref System.Array custom)
        {
        }

        /// <summary>
        /// Removes the menu control tagged at creation from Word's command bars. It then saves the
        /// Normal template, which holds Word's command bar customisations, so the removal is kept.
        /// For other hosts WordApplication is null and nothing happens.
        /// </summary>
        void Extensibility.IDTExtensibility2.OnBeginShutdown(ref System.Array custom)
        {
            var control =
                WordApplication?.CommandBars.FindControl(Tag: "QuanoVelOfficeMenu");

            if (control != null)
            {
                control.Delete(false);
                WordApplication.NormalTemplate.Save();
            }

        }

        /// <summary>
        /// Word receives the ribbon XML unchanged. Other hosts get it with every group whose id is
        /// GroupCoAuthoring removed, because the co-authoring callbacks below return at once unless
        /// Word is the host.
        /// </summary>
        string Extensibility.IRibbonExtensibility.GetCustomUI(string ribbonId)
        {
            if (WordApplication != null)
            {
                return Resources.OfficeRibbon;
            }

            const string Namespace =
             "http://schemas.microsoft.com/office/2006/01/customui";

            const string groupToRemove = "GroupCoAuthoring";

            var doc = XDocument.Parse(Resources.OfficeRibbon);
            var xr = (XNamespace)Namespace;
            // ToList collects the matches before any are removed, so the element tree is not
            // changed while Descendants is being enumerated.
            doc.Descendants(xr + "group")
                .Where(g => (string)g.Attribute("id") == groupToRemove)
                .ToList()
                .ForEach(g => g.Remove());
            return doc.ToString();
        }

        /// <summary>
        /// Both ribbon refresh buttons go through RefreshAllChartsHelper; only the check flag
        /// differs.
        /// </summary>
        public void RefreshAllCharts(Extensibility.IRibbonControl control)
        {
            RefreshAllChartsHelper(false);
        }

        public void RefreshAndCheckCharts(Extensibility.IRibbonControl control)
        {
            RefreshAllChartsHelper(true);
        }

        /// <summary>
        /// The stored UI is later used to invalidate controls so that the ribbon asks again for
        /// labels and pressed state.
        /// </summary>
        public void RibbonLoad(Extensibility.IRibbonUI ribbonUI)
        {
            m_ribbonUI = ribbonUI;
        }

        /// <summary>
        /// The co-authoring commands act only when Word is the host and do nothing in PowerPoint or
        /// Excel.
        /// </summary>
        public void SafeDelete(Extensibility.IRibbonControl control)
        {
            if (WordApplication == null) return;
            CoAuthoringHelper.SafeDelete(WordApplication);
        }

        public void DeleteAllSafeDeletedObjects(Extensibility.IRibbonControl control)
        {
            if (WordApplication == null) return;
            CoAuthoringHelper.DeleteAllSafeDeletedObjects(WordApplication, m_autoProtectEnabled);
        }

        /// <summary>
        /// pressed is the toggle's new state. Turning it off unprotects every matching object in
        /// the active document, and turning it on protects them all at once. The count returned by
        /// the helper is shown to the user.
        /// </summary>
        public void ToggleAutoProtect(Extensibility.IRibbonControl control, bool pressed)
        {
            if (WordApplication == null) return;

            // pressed == true means user just turned it ON
            if (!pressed)
            {
                m_autoProtectEnabled = false;
                var unprotected = CoAuthoringHelper.UnprotectAllMbndObjectsCore(WordApplication.ActiveDocument);
                System.Windows.Forms.MessageBox.Show(
                    $"Auto-protect disabled. {unprotected} object(s) unprotected.",
                    "Auto-protect",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                m_autoProtectEnabled = true;
                var count = CoAuthoringHelper.ProtectAllMbndObjectsCore(WordApplication.ActiveDocument);
                System.Windows.Forms.MessageBox.Show(
                    $"Auto-protect enabled. {count} object(s) protected now.",
                    "Auto-protect",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }

            // Invalidating the toggle makes the ribbon call OnGetAutoProtectPressed again, so the
            // button reflects m_autoProtectEnabled.
            m_ribbonUI?.InvalidateControl("MBAutoProtectToggle");
        }

        /// <summary>
        /// Ribbon getPressed callback, which reports the flag kept by ToggleAutoProtect.
        /// </summary>
        public bool OnGetAutoProtectPressed(Extensibility.IRibbonControl control)
        {
            return m_autoProtectEnabled;
        }

        /// <summary>
        /// While auto-protect is on, each selection change protects all objects in the active
        /// document again. Objects added after the toggle are therefore covered too.
        /// </summary>
        private void WordApplication_WindowSelectionChange(Microsoft.Office.Interop.Word.Selection sel)
        {
            if (!m_autoProtectEnabled) return;

            // Protect all embedded GARDEREN objects when selection changes.
            // Ignore failures, could happen after document closing.
            try
            {
                CoAuthoringHelper.ProtectAllMbndObjectsCore(WordApplication.ActiveDocument);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// int.Parse with NumberStyles.Any accepts a version string such as "11.0" and reads it as
        /// 11, so that host gets the command bar menu. "12.0" gives 12, and that host relies on the
        /// ribbon instead. A parse or COM failure is shown in a message box rather than aborting
        /// the connection.
        /// </summary>
        private void InitializePowerPoint()
        {
            try
            {
                if (int.Parse(PowerpointApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    CreateNoneRibbonMenu(PowerpointApplication.CommandBars);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error in Quanovel office add-in");
            }
        }

        /// <summary>
        /// Applies the same version test as InitializePowerPoint, here to Excel's command bars.
        /// </summary>
        private void InitializeExcel()
        {
            try
            {
                if (int.Parse(ExcelApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    CreateNoneRibbonMenu(ExcelApplication.CommandBars);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error in Quanovel office add-in");
            }
        }

        /// <summary>
        /// The command bar menu for hosts before the ribbon: a "Quanovel" popup on the active menu
        /// bar, tagged so that OnBeginShutdown finds it again, with the two refresh commands.
        /// </summary>
        private void CreateNoneRibbonMenu(Microsoft.Office.Core.CommandBars commandBars)
        {
            // Existing popups with the same caption are removed first, so connecting again does
            // not leave a second menu.
            m_mainMenuBar = commandBars.ActiveMenuBar;
            DeleteNoneRibbonMenu();

            // The last argument of Controls.Add marks the control as temporary.
            m_menuBarItem = m_mainMenuBar.Controls.Add(Office.MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            m_menuBarItem.Caption = "Quanovel";
            m_menuBarItem.Tag = "QuanoVelOfficeMenu";

            // The control is cast to a popup to reach its own Controls collection, where the two
            // buttons are added.
            var controls = ((Microsoft.Office.Core.CommandBarPopup)m_menuBarItem).Controls;
            m_menuRefreshCharts = (Microsoft.Office.Core.CommandBarButton)controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            m_menuRefreshCharts.Caption = "&Refresh charts";
            // Both buttons route to RefreshAllChartsHelper, once without the discontinued check
            // and once with it.
            m_menuRefreshCharts.Click += MenuRefreshChartsClick;

            m_menuRefreshAndCheck = (Microsoft.Office.Core.CommandBarButton)controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            m_menuRefreshAndCheck.Caption = "Refresh and &check charts";
            m_menuRefreshAndCheck.Click += MenuRefreshAndCheckClick;
        }

        private void DeleteNoneRibbonMenu()
        {
            var controlsToDelete = new List<Microsoft.Office.Core.CommandBarControl>();
            // Controls are collected first and deleted in a second pass, so the Controls
            // collection is not changed while it is being enumerated. Only controls captioned
            // "Quanovel" are removed.
            foreach (Microsoft.Office.Core.CommandBarControl control in this.m_mainMenuBar.Controls)
            {
                if (control.Caption == "Quanovel")
                {
                    controlsToDelete.Add(control);
                }
            }

            foreach (Microsoft.Office.Core.CommandBarControl control in controlsToDelete)
            {
                control.Delete(false);
            }
        }

        /// <summary>
        /// RefreshAllChartsHelper catches every exception, so the forced full collections run after
        /// each click whatever the refresh did.
        /// </summary>
        private void MenuRefreshChartsClick(Microsoft.Office.Core.CommandBarButton ctrl, ref bool cancelDefault)
        {
            RefreshAllChartsHelper(false);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        private void MenuRefreshAndCheckClick(Microsoft.Office.Core.CommandBarButton ctrl, ref bool cancelDefault)
        {
            RefreshAllChartsHelper(true);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        /// <summary>
        /// Reads the Discontinued value under the current user's key. A missing key counts as no
        /// discontinued series, and a present value means true when it is non-zero. Callers read it
        /// right after each verb, so the answer refers to the object just refreshed.
        /// </summary>
        private static bool CheckAnyDiscontinued()
        {
            using var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Quanovel Financial\OLE");
            if (rk == null)
            {
                return false;
            }
            var discontinued = rk.GetValue("Discontinued");
            return (int)discontinued != 0;
        }

        /// <summary>
        /// Chooses the refresh routine from the first non-null host field, with Word before
        /// PowerPoint before Excel. Any exception from the routine is caught here, so no caller
        /// ever sees a failure.
        /// </summary>
        private void RefreshAllChartsHelper(bool checkDiscontinued)
        {
            try
            {
                if (WordApplication != null)
                {
                    RefreshWord(checkDiscontinued);
                }
                else if (PowerpointApplication != null)
                {
                    RefreshPowerPoint(checkDiscontinued);
                }
                else if (ExcelApplication != null)
                {
                    RefreshExcel(checkDiscontinued);
                }

                if (checkDiscontinued)
                {
                    CheckAnyDiscontinued();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Visits every worksheet of the active workbook and each embedded, not linked, OLE object
        /// with ProgId. Each object gets the primary verb and then a save-and-hide verb: 6, or 8
        /// when checking, for the first object, and 7 or 9 for the rest. For example, three
        /// matching charts without checking get 6, 7, 7. With no active workbook it returns before
        /// any message is shown.
        /// </summary>
        private static void RefreshExcel(bool checkDiscontinued)
        {
            // This is the window that was active before any verb ran. It is activated again at the
            // end, but only if at least one object was refreshed.
            var winnow = ExcelApplication.ActiveWindow;
            bool anyRefreshed = false;
            var workbook = ExcelApplication.ActiveWorkbook;
            if (workbook is null)
            {
                return;
            }

            var firstVerb = true;
            var discontinuedCount = 0;
            foreach (var worksheet1 in workbook.Worksheets)
            {
                // Entries in Worksheets that are not worksheets, such as chart sheets, fail the
                // pattern match and are skipped.
                if (worksheet1 is Microsoft.Office.Interop.Excel._Worksheet worksheet)
                {
                    if (!(worksheet.OLEObjects(System.Reflection.Missing.Value) is IEnumerable oleObjects))
                    {
                        return;
                    }

                    foreach (Microsoft.Office.Interop.Excel.OLEObject oleObject in oleObjects)
                    {
                        if ((Microsoft.Office.Interop.Excel.XlOLEType)oleObject.OLEType == Microsoft.Office.Interop.Excel.XlOLEType.xlOLEEmbed)
                        {
                            string progId;

                            // Reading .progID on some embedded objects (e.g. pictures, controls) throws
                            // COMException (TYPE_E_ELEMENTNOTFOUND). Skip those.
                            try
                            {
                                progId = oleObject.progID;
                            }
                            catch (COMException)
                            {
                                continue;
                            }

                            if (progId == ProgId)
                            {
                                // If any verb throws, the object is skipped without being marked
                                // as refreshed. If the primary verb fails on the first object,
                                // firstVerb stays true, so the next matching object still gets the
                                // full verb.
                                try
                                {
                                    oleObject.Verb(Microsoft.Office.Interop.Excel.XlOLEVerb.xlVerbPrimary);
                                    if (checkDiscontinued)
                                    {
                                        if (firstVerb)
                                        {
                                            oleObject.Verb((Microsoft.Office.Interop.Excel.XlOLEVerb)SaveCheckAndHideVerb);
                                            firstVerb = false;
                                        }
                                        else
                                        {
                                            oleObject.Verb((Microsoft.Office.Interop.Excel.XlOLEVerb)SaveCheckAndHideLightRefreshVerb);
                                        }

                                        // The registry value is read once per object, after its
                                        // check verb, so discontinuedCount counts charts rather
                                        // than series.
                                        if (CheckAnyDiscontinued())
                                        {
                                            discontinuedCount++;
                                        }
                                    }
                                    else if (firstVerb)
                                    {
                                        oleObject.Verb((Microsoft.Office.Interop.Excel.XlOLEVerb)SaveAndHideVerb);
                                        firstVerb = false;
                                    }
                                    else
                                    {
                                        oleObject.Verb((Microsoft.Office.Interop.Excel.XlOLEVerb)SaveAndHideLightRefreshVerb);
                                    }

                                    anyRefreshed = true;
                                }
                                catch (Exception)
                                { }
                            }
                        }
                    }
                }
            }

            if (winnow != null && anyRefreshed)
            {
                winnow.Activate();
            }

            // When checking was requested, the result message is shown even if no matching chart
            // was found.
            if (checkDiscontinued)
            {
                if (discontinuedCount == 0)
                {
                    System.Windows.Forms.MessageBox.Show("No discontinued series in any chart", "Discontinued series");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "{0} charts contain discontinued series.", discontinuedCount), "Discontinued series");
                }
            }
        }

        /// <summary>
        /// Switches the active window to normal view and records the original view type and current
        /// slide, so the finally block can restore them. Slides are visited in order and shapes by
        /// 1-based index. Each embedded object with ProgId gets a verb through DoVerbWithRetry,
        /// full for the first object and light for the rest. An empty presentation returns before
        /// the view is touched.
        /// </summary>
        private void RefreshPowerPoint(bool checkDiscontinued)
        {
            var slides = PowerpointApplication.ActivePresentation.Slides;
            if (slides.Count == 0)
            {
                return;
            }

            var presentationStartingViewType = PowerpointApplication.ActiveWindow.ViewType;
            PowerpointApplication.ActiveWindow.ViewType = Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal;
            var startSlideNumber = ((Microsoft.Office.Interop.PowerPoint.Slide)PowerpointApplication.ActiveWindow.View.Slide).SlideIndex;

            var discontinuedCount = 0;
            Microsoft.Office.Interop.PowerPoint.Slide firstDiscontinuedSlide = null;

            try
            {
                var firstVerb = true;

                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
                {
                    // While a ribbon is loaded, both button labels show the slide being processed.
                    // Invalidating the buttons makes the ribbon ask for their labels again, and
                    // DoEvents lets it repaint before the slide's shapes are worked on.
                    if (m_ribbonUI != null)
                    {
                        m_refreshLabel = $"Slide {slide.SlideIndex}";
                        m_checkLabel = $"Slide {slide.SlideIndex}";
                        m_ribbonUI.InvalidateControl("MBRefreshAllChartsButton");
                        m_ribbonUI.InvalidateControl("MBRefreshAndCheckButton");
                        System.Windows.Forms.Application.DoEvents();
                    }
                    var shapes = slide.Shapes;
                    var count = shapes.Count;
                    // The count is read once before the loop, and shapes are addressed from 1 up
                    // to that count.
                    for (var sNo = 1; sNo <= count; sNo++)
                    {
                        // An ArgumentException with the tested HResult skips the shape silently.
                        // Any other failure asks the user whether to continue. Any answer but Yes
                        // ends the refresh, and the finally block still restores the view.
                        try
                        {
                            var shape = (shapes[sNo]);
                            if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject)
                            {
                                int noOfVerbs;
                                try
                                {
                                    noOfVerbs = shape.OLEFormat.ObjectVerbs?.Count ?? 0;
                                }
                                catch (Exception)
                                {
                                }
                                if (shape.OLEFormat.ProgID == ProgId)
                                {
                                    int verb;
                                    if (checkDiscontinued)
                                    {
                                        if (firstVerb)
                                        {
                                            verb = OleUpdateAllRefreshAndCheckVerb;
                                            firstVerb = false;
                                        }
                                        else
                                        {
                                            verb = OleUpdateLightRefreshAndCheckVerb;
                                        }

                                        DoVerbWithRetry(slide, shape, verb);
                                        if (CheckAnyDiscontinued())
                                        {
                                            discontinuedCount++;
                                            if (firstDiscontinuedSlide == null)
                                            {
                                                firstDiscontinuedSlide = slide;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (firstVerb)
                                        {
                                            verb = OleUpdateAllRefreshVerb;
                                            firstVerb = false;
                                        }
                                        else
                                        {
                                            verb = OleUpdateLightRefreshVerb;
                                        }

                                        DoVerbWithRetry(slide, shape, verb);
                                    }

                                }
                            }
                        }
                        catch (ArgumentException ae) when (ae.HResult == -2147024809)
                        {

                        }
                        catch (Exception e)
                        {
                            if (MessageBox.Show(
                            $"There was an error when updating a chart on slide {slide.SlideIndex}\nDo you want to continue?\n\n{e.Message}",
                            "Error updating slide", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }
                }

                if (checkDiscontinued)
                {
                    if (discontinuedCount == 0)
                    {
                        MessageBox.Show("No discontinued series were detected in any chart", "Discontinued series",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Selecting the first affected slide and setting startSlideNumber to -1
                        // stops the finally block from returning to the start slide, so the
                        // selection stays on screen.
                        firstDiscontinuedSlide.Select();
                        startSlideNumber = -1;
                        MessageBox.Show(
                            $"{(discontinuedCount == 1 ? "1 chart in this presentation contains discontinued series." : string.Format(CultureInfo.CurrentCulture, "{0} charts in this presentation contain discontinued series.", discontinuedCount))}" +
                            "\n\nDiscontinued series stop receiving new data, so refreshing will not bring in new values. The first affected slide is selected. Affected charts are tagged in yellow.",
                            "Discontinued series", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            finally
            {
                // Goto the start slide again and return to the active view type.
                if (startSlideNumber >= 0)
                {
                    PowerpointApplication.ActiveWindow.View.GotoSlide(startSlideNumber);
                }
                // The view type is restored after normal completion, an early return or an
                // exception alike.
                PowerpointApplication.ActiveWindow.ViewType = presentationStartingViewType;

                // Clear per-slide status to leave the ribbon in the default state.
                m_refreshLabel = null;
                m_checkLabel = null;
                m_ribbonUI?.InvalidateControl("MBRefreshAllChartsButton");
                m_ribbonUI?.InvalidateControl("MBRefreshAndCheckButton");
            }

        }

        /// <summary>
        /// Each attempt goes to the slide and selects it before calling DoVerb. The verb is sent
        /// one higher than given, so OleUpdateAllRefreshVerb, 2, goes out as 3. A COMException with
        /// the tested HResult on the first attempt leads to exactly one more attempt. A second such
        /// failure, or any other exception, goes to the caller.
        /// </summary>
        private static void DoVerbWithRetry(Microsoft.Office.Interop.PowerPoint.Slide slide, Microsoft.Office.Interop.PowerPoint.Shape shape, int verb)
        {
            // When PowerPoint rejects the activation with 0x80048240, retry the whole sequence once.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    PowerpointApplication.ActiveWindow.View.GotoSlide(slide.SlideIndex);
                    slide.Select();
                    shape.OLEFormat.DoVerb(verb + 1);
                    return;
                }
                catch (COMException e) when (e.HResult == unchecked((int)0x80048240) && attempt < 1)
                {
                }
            }
        }

        /// <summary>
        /// Visits the active document's floating shapes first and its inline shapes second. Each
        /// embedded object with ProgId gets a verb through Word's DoVerb, which takes the verb as a
        /// ref object. Both loops share firstVerb, so only the first matching object of the whole
        /// document gets the full verb. For example, checking with one floating and two inline
        /// charts sends 4, 5, 5.
        /// </summary>
        private static void RefreshWord(bool checkDiscontinued)
        {
            // First fix just in case there are objects pasted from another document that has no handler,
            CoAuthoringHelper.FixMismatchedObjectsCore(WordApplication.ActiveDocument);

            var firstVerb = true;
            var discontinuedCount = 0;
            Microsoft.Office.Interop.Word.Shape firstDiscontinuedShape = null;
            Microsoft.Office.Interop.Word.InlineShape firstDiscontinuedInlineShape = null;

            // The as cast gives null when the collection is not enumerable, and in that case the
            // loop is skipped.
            var shapes = WordApplication.ActiveDocument.Shapes as System.Collections.IEnumerable;

            if (shapes != null)
            {
                foreach (Microsoft.Office.Interop.Word.Shape shape in shapes)
                {
                    if (shape.Type == Office.MsoShapeType.msoEmbeddedOLEObject)
                    {
                        // A failure on any single object is swallowed so the remaining objects are
                        // still refreshed. An object whose DoVerb throws is not counted as
                        // discontinued.
                        try
                        {
                            if (shape.OLEFormat.ProgID == ProgId)
                            {
                                object command;
                                if (checkDiscontinued)
                                {
                                    if (firstVerb)
                                    {
                                        command = OleUpdateAllRefreshAndCheckVerb;
                                        firstVerb = false;
                                    }
                                    else
                                    {
                                        command = OleUpdateLightRefreshAndCheckVerb;
                                    }
                                }
                                else if (firstVerb)
                                {
                                    command = OleUpdateAllRefreshVerb;
                                    firstVerb = false;
                                }
                                else
                                {
                                    command = OleUpdateLightRefreshVerb;
                                }

                                shape.OLEFormat.DoVerb(ref command);
                                // Objects are counted only when checking, and the first affected
                                // shape is kept so it can be selected afterwards.
                                if (checkDiscontinued && CheckAnyDiscontinued())
                                {
                                    if (firstDiscontinuedShape == null)
                                    {
                                        firstDiscontinuedShape = shape;
                                    }
                                    discontinuedCount++;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // Inline shapes use the same verb choice as floating shapes and carry on with the same
            // firstVerb and discontinuedCount.
            var inlineShapes = WordApplication.ActiveDocument.InlineShapes as System.Collections.IEnumerable;

            if (inlineShapes != null)
            {
                foreach (Microsoft.Office.Interop.Word.InlineShape inlineShape in inlineShapes)
                {
                    if (inlineShape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
                    {
                        try
                        {
                            if (inlineShape.OLEFormat.ProgID == ProgId)
                            {
                                object command;
                                if (checkDiscontinued)
                                {
                                    if (firstVerb)
                                    {
                                        command = OleUpdateAllRefreshAndCheckVerb;
                                        firstVerb = false;
                                    }
                                    else
                                    {
                                        command = OleUpdateLightRefreshAndCheckVerb;
                                    }
                                }
                                else if (firstVerb)
                                {
                                    command = OleUpdateAllRefreshVerb;
                                    firstVerb = false;
                                }
                                else
                                {
                                    command = OleUpdateLightRefreshVerb;
                                }

                                inlineShape.OLEFormat.DoVerb(ref command);
                                if (checkDiscontinued && CheckAnyDiscontinued())
                                {
                                    if (firstDiscontinuedInlineShape == null)
                                    {
                                        firstDiscontinuedInlineShape = inlineShape;
                                    }
                                    discontinuedCount++;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // The summary covers floating and inline charts together. When checking, a message is
            // shown even if no matching chart was found.
            if (checkDiscontinued)
            {
                if (discontinuedCount == 0)
                {
                    MessageBox.Show("No discontinued series were detected in any chart", "Discontinued series",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Only one object is selected: the first affected floating shape if there is
                    // one, otherwise the first affected inline shape.
                    if (firstDiscontinuedShape != null)
                    {
                        firstDiscontinuedShape.Select();
                    }
                    else if (firstDiscontinuedInlineShape != null)
                    {
                        firstDiscontinuedInlineShape.Select();
                    }
                    MessageBox.Show(
                        $"{(discontinuedCount == 1 ? "1 chart in this document contains discontinued series." : string.Format(CultureInfo.CurrentCulture, "{0} charts in this document contain discontinued series.", discontinuedCount))}" +
                        "\n\nDiscontinued series stop receiving new data, so refreshing will not bring in new values. The first affected chart is selected. Affected charts are tagged in yellow.",
                        "Discontinued series", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
