// Ignore Spelling: Quanovel

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Belnetor.Office.Extensibility;
using Microsoft.Office.Core;
using Constants = Microsoft.Office.Interop.Excel.Constants;
using MS = Microsoft.Office.Interop;

namespace Belnetor.Office
{
    [ComVisible(true)]
    public sealed partial class AddIn : Extensibility.IDTExtensibility2, Extensibility.IRibbonExtensibility
    {
        /// <summary>
        /// Only one of the three host fields is set per load, and the refresh dispatch checks Word
        /// first, then PowerPoint, then Excel.
        /// </summary>
        static MS.Word.Application WordApplication = null;
        static MS.PowerPoint.Application PowerpointApplication = null;
        static MS.Excel.Application ExcelApplication = null;
        CommandBar m_mainMenuBar;
        CommandBarControl m_menuBarItem;
        CommandBarButton m_menuRefreshCharts;

        private IRibbonUI m_ribbonUI;

        private string m_label;

        const string ProgId = "Garderen.garderen";

        /// <summary>
        /// Word returns early, but a PowerPoint host still falls through to the Excel cast, which
        /// is harmless because that cast yields null.
        /// </summary>
        void IDTExtensibility2.OnConnection(object application, Extensibility.ConnectMode connectMode, object addInInst, ref Array custom)
        {
            WordApplication = application as MS.Word.Application;
            if (WordApplication != null)
            {
                InitializeWord();
                return;
            }

            PowerpointApplication = application as MS.PowerPoint.Application;
            if (PowerpointApplication != null)
            {
                InitializePowerPoint();
            }

            ExcelApplication = application as MS.Excel.Application;
            if (ExcelApplication != null)
            {
              InitializeExcel();
            }
        }

        void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
        {
        }

        void IDTExtensibility2.OnStartupComplete(ref Array custom)
        {
        }

        /// <summary>
        /// Only the Word build removes the command bar control and saves the normal template; the
        /// other hosts skip this because their fields are null.
        /// </summary>
        void IDTExtensibility2.OnBeginShutdown(ref Array custom)
        {
            // The tag passed here is matched against the command bar controls of the host.
            var c = WordApplication?.CommandBars.FindControl(Type.Missing, Type.Missing, "QuanoVelOfficeMenu", Type.Missing);
            if (c != null)
            {
                c.Delete(false);
                WordApplication.NormalTemplate.Save();
            }
        }

        /// <summary>
        /// The ribbon XML names OnGetLabel, RefreshAllCharts and the button id
        /// MBRefreshAllChartsButton, so those callbacks and the id used in InvalidateControl must
        /// keep the same names.
        /// </summary>
        string IRibbonExtensibility.GetCustomUI(string ribbonId)
        {
            return Resources.OfficeRibbon;
        }

        public void RefreshAllCharts(IRibbonControl control)
        {
            RefreshAllChartsHelper();
        }

        public void RibbonLoad(IRibbonUI ribbonUI)
        {
            m_ribbonUI = ribbonUI;
        }

        /// <summary>
        /// A null label means no refresh is running, so the default caption is shown.
        /// </summary>
        public string OnGetLabel(IRibbonControl control)
        {
            return m_label ?? "Refresh charts";
        }

        void InitializeWord()
        {
            try
            {
                // Host versions below 12 have no ribbon and get a command bar menu instead. For
                // example, "11.0" parses to 11 with NumberStyles.Any and the invariant culture; a
                // version string that fails to parse falls to the message box.
                if (int.Parse(WordApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    this.CreateNoneRibbonMenu(WordApplication.CommandBars);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error in Quanovel office add-in");
            }
        }

        void InitializePowerPoint()
        {
            try
            {
                if (int.Parse(PowerpointApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    this.CreateNoneRibbonMenu(PowerpointApplication.CommandBars);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error in Quanovel office add-in");
            }
        }

        void InitializeExcel()
        {
            try
            {
                if (int.Parse(ExcelApplication.Version, NumberStyles.Any, CultureInfo.InvariantCulture) < 12)
                {
                    this.CreateNoneRibbonMenu(ExcelApplication.CommandBars);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error in Quanovel office add-in");
            }
        }

        /// <summary>
        /// Matching controls are gathered into a list first and deleted afterwards, so the Controls
        /// collection is not changed while it is being enumerated.
        /// </summary>
        void DeleteNoneRibbonMenu()
        {
            List<CommandBarControl> toDelete = new List<CommandBarControl>();
            foreach (CommandBarControl c in m_mainMenuBar.Controls)
            {
                if (c.Caption == "Quanovel")
                {
                    toDelete.Add(c);
                }
            }
            foreach (CommandBarControl c in toDelete)
            {
                c.Delete(false);
            }
        }

        void MenuRefreshChartsClick(CommandBarButton ctrl, ref bool cancelDefault)
        {
            RefreshAllChartsHelper();
            // Repeated forced collections release runtime callable wrappers left over from the
            // refresh, so the host is not kept alive by pending COM references.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        /// <summary>
        /// Every exception is swallowed here, so a failed refresh never reaches the host as an
        /// error from a ribbon or menu callback.
        /// </summary>
        void RefreshAllChartsHelper()
        {
            try
            {
                if (WordApplication != null)
                {
                    RefreshWord();
                }
                else if (PowerpointApplication != null)
                {
                    RefreshPowerPoint();
                }
                else if (ExcelApplication != null)
                {
                    RefreshExcel();
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

      /// <summary>
      /// Only the first matching chart gets verb 5 and the rest get verb 6, so data is refreshed
      /// once per workbook.
      /// </summary>
      static void RefreshExcel()
        {
            // The active window is captured before any verb runs, so it can be brought back to the
            // front afterwards.
            MS.Excel.Window activeWindow = ExcelApplication.ActiveWindow;
            bool success = false;
            var wb = ExcelApplication.ActiveWorkbook;
            if (wb == null)
                return;
            bool refreshData = true;
            foreach (var s in wb.Worksheets)
            {
              if (s is MS.Excel._Worksheet ws
                )
              {
                IEnumerable shapes = ws.OLEObjects() as IEnumerable;

                // A sheet without an enumerable OLE object list ends the whole refresh, not just
                // that sheet.
                if (shapes == null)
                {
                  return;
                }
              
                foreach (MS.Excel.OLEObject shape in shapes)
                {
                  if ((MS.Excel.XlOLEType) shape.OLEType == MS.Excel.XlOLEType.xlOLEEmbed)
                  {
                    string progId;
                    try
                    {
                      progId = shape.progID;
                    }
                    catch (COMException)
                    {
                      // The Dotnet Viz demo addin throws a "Library not registered." exception here
		                  continue;
                    }
                    // Only embeds whose ProgID equals ProgId are touched; any other embedded
                    // object is skipped.
                    if (progId == ProgId)
                    {
                      try
                      {
                        shape.Verb(MS.Excel.XlOLEVerb.xlVerbPrimary);
                        if (refreshData)
                        {
                          shape.Verb((MS.Excel.XlOLEVerb)5);
                          refreshData = false;
                        }
                        else
                        {
                          shape.Verb((MS.Excel.XlOLEVerb)6);
                        }
                        success = true;
                      }
                      catch (Exception)
                      {
                        // Ignore
                      }
                    }
                  }
                }
              }
            }

            // The window is reactivated only if at least one chart was refreshed.
            if (activeWindow != null && success)
            {
                // Activate top app
                activeWindow.Activate();
            }
        }

        /// <summary>
        /// The window view type and current slide are saved first and restored in the finally
        /// block, even when the user stops after an error.
        /// </summary>
        void RefreshPowerPoint()
        {
            MS.PowerPoint.Slides slides = PowerpointApplication.ActivePresentation.Slides;

            if (slides.Count == 0)
            {
                return;
            }

            MS.PowerPoint.PpViewType oldViewType = PowerpointApplication.ActiveWindow.ViewType;
            PowerpointApplication.ActiveWindow.ViewType = MS.PowerPoint.PpViewType.ppViewNormal;

            // The slide index is read after the switch to normal view, where View.Slide is read as
            // the current slide.
            int originalSlideIndex = ((MS.PowerPoint.Slide)PowerpointApplication.ActiveWindow.View.Slide).SlideIndex;
            try
            {
                bool refreshData = true;
                foreach (MS.PowerPoint.Slide slide in slides)
                {
                    if (m_ribbonUI != null)
                    {
                        m_label = $"Slide {slide.SlideIndex}";
                        m_ribbonUI.InvalidateControl("MBRefreshAllChartsButton");
                        // DoEvents lets the ribbon repaint the "Slide n" caption while the loop
                        // keeps running on the UI thread.
                        System.Windows.Forms.Application.DoEvents();
                    }

                    MS.PowerPoint.Shapes shapes = slide.Shapes;
                    // Shape count is read once; if the count falls during the loop, the index runs
                    // past the end and lands in the ArgumentException filter below.
                    int len = shapes.Count;
                    for (int i = 1; i <= len; i++)
                    {
                        try
                        {
                            MS.PowerPoint.Shape shape = shapes[i];
                            if (shape.Type == MsoShapeType.msoEmbeddedOLEObject)
                            {
                                try
                                {
                                    // Reading ObjectVerbs is done only for its side effect and its
                                    // result is discarded; any failure is ignored.
                                    _ = shape.OLEFormat.ObjectVerbs?.Count;
                                }
                                catch (Exception)
                                {
                                }

                                if (shape.OLEFormat.ProgID == ProgId)
                                {
                                    // Verb 3 goes to the first chart in the presentation and verb
                                    // 4 to every later one, so data is refreshed once.
                                    if (refreshData)
                                    {
                                        DoVerbWithRetry(slide, shape, 3);
                                        refreshData = false;
                                    }
                                    else
                                    {
                                        DoVerbWithRetry(slide, shape, 4);
                                    }
                                }
                            }
                        }
                        catch (ArgumentException e) when (e.HResult == -2147024809)
                        {
                            // ignore System.ArgumentException: 'The "i" parameter is out of range.'
                        }
                        catch (Exception ex)
                        {
                            // Choosing No ends the whole refresh; the finally block still restores
                            // the view and the label.
                            if (System.Windows.Forms.MessageBox.Show($"There was an error when updating a chart on slide {slide.SlideIndex}\nDo you want to continue?\n\n" + ex.Message, "Error updating slide", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error) != System.Windows.Forms.DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            finally
            {
                PowerpointApplication.ActiveWindow.View.GotoSlide(originalSlideIndex);
                PowerpointApplication.ActiveWindow.ViewType = oldViewType;
                m_label = null;
                m_ribbonUI?.InvalidateControl("MBRefreshAllChartsButton");
            }
        }

        /// <summary>
        /// The slide is shown and selected before DoVerb. A COMException with the filtered HResult
        /// is retried once; any other error, or a second failure, reaches the caller.
        /// </summary>
        static void DoVerbWithRetry(MS.PowerPoint.Slide slide, MS.PowerPoint.Shape shape, int verb)
        {
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    PowerpointApplication.ActiveWindow.View.GotoSlide(slide.SlideIndex);
                    slide.Select();
                    shape.OLEFormat.DoVerb(verb);
                    break;
                }
                catch (COMException e) when (e.HResult == -2147188160 && i == 0)
                {
                    // Can fail on first attempt.
                }
            }
        }

        /// <summary>
        /// Floating shapes and inline shapes share one refreshData flag, so across both lists only
        /// the first chart gets verb 2 and all later ones get verb 3.
        /// </summary>
        static void RefreshWord()
        {
            bool refreshData = true;

            IEnumerable shapes = WordApplication.ActiveDocument.Shapes;
            if (shapes != null)
            {
                foreach (MS.Word.Shape shape in shapes)
                {
                    if (shape.Type == MsoShapeType.msoEmbeddedOLEObject)
                    {
                        try
                        {
                            if (shape.OLEFormat.ProgID == ProgId)
                            {
                                object verb;
                                if (refreshData)
                                {
                                    // Only first needs to refresh data
                                    verb = 2;
                                    refreshData = false;
                                }
                                else
                                {
                                    verb = 3;
                                }

                                // DoVerb takes the verb by ref as an object, which is why it is
                                // boxed in a local.
                                shape.OLEFormat.DoVerb(ref verb);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            shapes = WordApplication.ActiveDocument.InlineShapes as IEnumerable;
            if (shapes != null)
            {
                foreach (MS.Word.InlineShape shape in shapes)
                {
                    if (shape.Type == MS.Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
                    {
                        try
                        {
                            if (shape.OLEFormat.ProgID == ProgId)
                            {
                                object verb;
                                if (refreshData)
                                {
                                    // Only first needs to refresh data
                                    verb = 2;
                                    refreshData = false;
                                }
                                else
                                {
                                    verb = 3;
                                }

                                shape.OLEFormat.DoVerb(ref verb);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
