/*
 * Lets a Word add-in replace embedded objects of one OLE ProgID with tiny locked placeholder
 * objects instead of removing them outright, then later purge those placeholders, and lock or
 * unlock the real objects on demand. Inline shapes and floating shapes are handled on parallel
 * paths. Inline placeholders are locked by a rich-text content control around their own character.
 * Floating ones are locked by a control around a space inserted at the anchor, and shape and
 * control share a GUID tag. Placeholders are recognised only by their alternative text, so every
 * step that finds them depends on SafeDeleteMarker staying unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace Belnetor.Office
{
    internal static class CoAuthoringHelper
    {

        /// <summary>
        /// Alternative text written onto every placeholder; the cleanup and repair routines select
        /// placeholders by comparing against this exact string.
        /// </summary>
        internal const string SafeDeleteMarker = "Mbnd.SafeDelete";
        /// <summary>
        /// ProgID that IsMbndObject compares against the OLE object's ProgID.
        /// </summary>
        internal const string ProgId = "Mbnd.mbnd";
        /// <summary>
        /// Integer values of Word's wdContentControlRichText type and wdContentControlHidden
        /// appearance, passed through late-bound calls in LockObjectRange.
        /// </summary>
        private const int WdContentControlRichText = 0;
        private const int WdContentControlHidden = 2;

        public static void SafeDelete(Word.Application wordApplication)
        {
            try
            {
                // Validation happens before anything is changed, so an invalid selection leaves
                // the document untouched.
                Word.Document doc = wordApplication.ActiveDocument;
                Word.InlineShapes selectedShapes = wordApplication.Selection.InlineShapes;
                Word.ShapeRange floatingRange = null;
                // Reading ShapeRange can raise a COMException for some selections; that case is
                // treated as zero floating shapes rather than an error.
                try { floatingRange = wordApplication.Selection.ShapeRange; } catch (System.Runtime.InteropServices.COMException) { }
                int floatingCount = floatingRange != null ? floatingRange.Count : 0;

                if (selectedShapes.Count == 0 && floatingCount == 0)
                {
                    MessageBox.Show(
                        "Select one or more Mbnd.mbnd embedded objects first.",
                        "Safe Delete",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                var inlineList = new List<Word.InlineShape>();
                // A single object whose type or ProgID does not match aborts the whole operation,
                // so the result is all-or-nothing at the check stage.
                foreach (Word.InlineShape ish in selectedShapes)
                {
                    if (!IsMbndObject(ish))
                    {
                        MessageBox.Show(
                            "Selection contains an object that is not a Quanovel object. Aborting.",
                            "Safe Delete",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                    inlineList.Add(ish);
                }

                var floatingList = new List<Word.Shape>();
                if (floatingRange != null)
                {
                    foreach (Word.Shape shp in floatingRange)
                    {
                        if (!IsMbndObject(shp))
                        {
                            MessageBox.Show(
                                "Selection contains an object that is not a Quanovel object. Aborting.",
                                "Safe Delete",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return;
                        }
                        floatingList.Add(shp);
                    }
                }

                // Unprotect is called with a missing password, which only removes protection that
                // has none; if it throws, the outer handler reports it and nothing has been
                // deleted yet.
                if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
                {
                    object password = Type.Missing;
                    doc.Unprotect(ref password);
                }

                // Processing runs from the last item to the first, so edits at later positions
                // (deletion plus the extra space a placeholder adds) do not move the start of
                // items still waiting.
                for (int i = inlineList.Count - 1; i >= 0; i--)
                    SafeDeleteSingle(doc, inlineList[i]);

                for (int i = floatingList.Count - 1; i >= 0; i--)
                    SafeDeleteFloatingSingle(doc, floatingList[i]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Error: " + ex.Message,
                    "Safe Delete",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes one inline object and puts a placeholder at the same spot. Any failure is
        /// swallowed, so other selected objects are still processed.
        /// </summary>
        private static void SafeDeleteSingle(Word.Document doc, Word.InlineShape ish)
        {
            try
            {
                dynamic contentControl = null;
                // A control may enclose the object if it was locked earlier; its locks must be
                // cleared first, because Word refuses to delete locked contents.
                try { contentControl = ((dynamic)ish.Range).ParentContentControl; } catch (Exception) { }

                if (contentControl != null)
                {
                    contentControl.LockContentControl = false;
                    contentControl.LockContents = false;
                }

                Word.Range rangeBeforeDelete = ish.Range;
                // After Delete the same Range object collapses to the deletion point, and that
                // collapsed range becomes the insertion point for the placeholder.
                rangeBeforeDelete.Delete();

                CreateSafeDeletePlaceholder(doc, rangeBeforeDelete);
            }
            catch (Exception)
            {
            }
        }

        private static void SafeDeleteFloatingSingle(Word.Document doc, Word.Shape shape)
        {
            try
            {
                // The locking control of a floating shape sits around its anchor, not the shape,
                // so it is found by the shape's name tag instead of ParentContentControl.
                dynamic contentControl = GetAnchorContentControl(doc, shape);
                if (contentControl != null)
                {
                    contentControl.LockContentControl = false;
                    contentControl.LockContents = false;
                }

                // Anchor, left and top are read before Delete because the shape object is no
                // longer usable afterwards; they let the placeholder occupy the same anchor and
                // position.
                Word.Range anchorRange = shape.Anchor;
                float left = shape.Left;
                float top = shape.Top;

                shape.Delete();

                CreateSafeDeleteFloatingPlaceholder(doc, anchorRange, left, top);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the temp file that serves as the OLE payload for a SafeDelete placeholder.
        /// Returns the full path to the file.
        /// </summary>
        private static string CreateSafeDeleteTempFile(int uniqueId)
        {
            // The unique id is the range start, so placeholders made within the same second at
            // different positions get different names, for example start 120 gives a name ending
            // in "_120.bin" after the yyyyMMddHHmmss timestamp.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), 
                "ReplaceObj_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "_" + uniqueId + ".bin");
            File.WriteAllText(path, "Mbnd.DummyFile");
            return path;
        }

        private static Word.InlineShape CreateSafeDeletePlaceholder(Word.Document doc, Word.Range rng)
        {
            // Create a temporary file and use it as the OLE payload. Word copies the
            // file content into the document at insert time, so the temp file can be
            // deleted immediately afterwards.
            string tempPath = CreateSafeDeleteTempFile(rng.Start);

            Word.InlineShape inlineShape;
            try
            {
                // The placeholder is embedded rather than linked and shown as an icon taken from
                // the system shell32.dll, with an empty label.
                inlineShape = doc.InlineShapes.AddOLEObject(
                    Type.Missing,       // ClassType
                    tempPath,           // FileName (payload)
                    false,              // LinkToFile
                    true,               // DisplayAsIcon
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "shell32.dll"), // IconFileName
                    27,                 // IconIndex
                    string.Empty,       // IconLabel
                    rng);               // Range
            }
            finally
            {
                // Removal happens in finally, so the temp file is cleaned up even when insertion
                // throws; a failed delete is ignored.
                try { File.Delete(tempPath); } catch (Exception) { }
            }

            // Keep it small and clearly marked as deleted.
            inlineShape.Width = 5;
            // Width and height are in points, so the placeholder shows as a 5×5 point icon.
            inlineShape.Height = 5;
            inlineShape.AlternativeText = SafeDeleteMarker;

            // A space is added right after the placeholder. The locked range below spans only the
            // placeholder's own character, from its start to start + 1, so this space remains
            // outside the control; DeleteAllSafeDeletedObjects later removes one such trailing
            // space.
            int pos = inlineShape.Range.End;
            doc.Range(pos, pos).InsertAfter(" ");
            Word.Range deletedRange = doc.Range(inlineShape.Range.Start, inlineShape.Range.Start + 1);
            LockObjectRange(doc, deletedRange);
            return inlineShape;
        }

        /// <summary>
        /// Floating counterpart of CreateSafeDeletePlaceholder: it embeds the same temp-file
        /// payload as a 5×5 shape at the saved left/top on the saved anchor, then marks it and
        /// locks its anchor.
        /// </summary>
        private static Word.Shape CreateSafeDeleteFloatingPlaceholder(Word.Document doc, Word.Range anchorRange, float left, float top)
        {
            string tempPath = CreateSafeDeleteTempFile(anchorRange.Start);

            Word.Shape shape;
            try
            {
                shape = doc.Shapes.AddOLEObject(
                    Type.Missing,
                    tempPath,                              // FileName (payload)
                    false,                                 // LinkToFile
                    true,                                  // DisplayAsIcon
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "shell32.dll"),
                    27,
                    string.Empty,
                    left,
                    top,
                    5,
                    5,
                    anchorRange);
            }
            finally
            {
                try { File.Delete(tempPath); } catch (Exception) { }
            }

            shape.AlternativeText = SafeDeleteMarker;
            LockFloatingShapeAnchor(doc, shape);

            return shape;
        }

        /// <summary>
        /// Word's InsertBefore extends the range to cover the inserted text, so anchorRange ends up
        /// spanning one new space at the anchor. A second space is added just after it, and only
        /// the first space is wrapped in the locked control. The control's tag and the shape's Name
        /// get the same value, "MbndAnchor_" followed by 32 hex digits from the GUID, which is how
        /// GetAnchorContentControl pairs them later.
        /// </summary>
        private static void LockFloatingShapeAnchor(Word.Document doc, Word.Shape shape)
        {
            Word.Range anchorRange = doc.Range(shape.Anchor.Start, shape.Anchor.Start);
            anchorRange.InsertBefore(" ");
            doc.Range(anchorRange.End, anchorRange.End).InsertBefore(" ");

            string tag = "MbndAnchor_" + Guid.NewGuid().ToString("N");
            shape.Name = tag;

            LockObjectRange(doc, anchorRange, tag);
        }

        /// <summary>
        /// Finds the content control created by LockObjectRange for this shape, 
        /// identified by its shape name tag. Returns null if none exists.
        /// </summary>
        private static object GetAnchorContentControl(Word.Document doc, Word.Shape shape)
        {
            string tag;
            // Reading Name can fail on a shape that is no longer valid; that is treated as "no
            // control".
            try { tag = shape.Name; }
            catch (Exception) { return null; }

            if (string.IsNullOrEmpty(tag)) return null;

            // Linear scan over every content control in the document; the first control whose Tag
            // equals the shape name is returned.
            dynamic ccs = ((dynamic)doc).ContentControls;
            foreach (dynamic cc in ccs)
            {
                string ccTag = cc.Tag;
                if (ccTag == tag) return cc;
            }
            return null;
        }

        /// <summary>
        /// Adds a rich-text content control over the range that can be neither deleted nor edited,
        /// with hidden appearance so no border or tags show. The optional tag is set only for
        /// floating anchors.
        /// </summary>
        private static void LockObjectRange(Word.Document doc, Word.Range protectedRange, string tag = null)
        {
            dynamic cc = ((dynamic)doc).ContentControls.Add(WdContentControlRichText, protectedRange);
            cc.LockContentControl = true;
            cc.LockContents = true;
            cc.Appearance = WdContentControlHidden;
            if (tag != null) cc.Tag = tag;
        }

        /// <summary>
        /// True only for an embedded OLE inline shape whose ProgID equals ProgId; null, other shape
        /// types, or an OLEFormat that throws all give false.
        /// </summary>
        private static bool IsMbndObject(Word.InlineShape ish)
        {
            if (ish == null)
                return false;

            if (ish.Type != Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject)
                return false;

            try
            {
                return ish.OLEFormat.ProgID == ProgId;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same test for floating shapes, using the Office shape-type enum instead of the inline
        /// one.
        /// </summary>
        private static bool IsMbndObject(Word.Shape shape)
        {
            if (shape == null)
                return false;

            if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject)
                return false;

            try
            {
                return shape.OLEFormat.ProgID == ProgId;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Finds placeholders (marker text present) whose OLE ProgID still equals ProgId and
        /// rebuilds each one: unlock, delete, and create a fresh placeholder at the same position.
        /// Nothing changes and protection stays on when no such placeholders exist.
        /// </summary>
        public static void FixMismatchedObjectsCore(Word.Document doc)
        {
            var inlineCandidates = new List<Word.InlineShape>();
            foreach (Word.InlineShape ish in doc.InlineShapes)
            {
                if (ish.Type == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject &&
                    ish.AlternativeText == SafeDeleteMarker &&
                    IsMbndObject(ish))
                {
                    inlineCandidates.Add(ish);
                }
            }

            var floatingCandidates = new List<Word.Shape>();
            foreach (Word.Shape shape in doc.Shapes)
            {
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject &&
                    shape.AlternativeText == SafeDeleteMarker &&
                    IsMbndObject(shape))
                {
                    floatingCandidates.Add(shape);
                }
            }

            if (inlineCandidates.Count == 0 && floatingCandidates.Count == 0)
                return;

            // remove protected locked area:
            if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
            {
                object password = Type.Missing;
                doc.Unprotect(ref password);
            }

            for (int i = inlineCandidates.Count - 1; i >= 0; i--)
            {
                var ish = inlineCandidates[i];
                try
                {
                    dynamic contentControl = null;
                    try { contentControl = ((dynamic)ish.Range).ParentContentControl; } catch (Exception) { }
                    if (contentControl != null)
                    {
                        contentControl.LockContentControl = false;
                        contentControl.LockContents = false;
                    }
                    var rng = ish.Range;
                    object missing = Type.Missing;
                    // Passing Type.Missing for unit and count deletes the whole range, and rng
                    // collapses to where the old object was.
                    rng.Delete(ref missing, ref missing);

                    CreateSafeDeletePlaceholder(doc, rng);
                }
                catch (Exception)
                {
                }
            }

            // Floating candidates get the same unlock, delete and recreate sequence as in
            // SafeDeleteFloatingSingle, from last to first, with failures per shape swallowed.
            for (int i = floatingCandidates.Count - 1; i >= 0; i--)
            {
                var shape = floatingCandidates[i];
                try
                {
                    dynamic contentControl = GetAnchorContentControl(doc, shape);
                    if (contentControl != null)
                    {
                        contentControl.LockContentControl = false;
                        contentControl.LockContents = false;
                    }
                    Word.Range anchorRange = shape.Anchor;
                    float left = shape.Left;
                    float top = shape.Top;
                    shape.Delete();
                    CreateSafeDeleteFloatingPlaceholder(doc, anchorRange, left, top);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Permanently removes every placeholder after two gates: auto-protect must be off, and the
        /// user must confirm. Candidates are chosen by type and marker text only, with no ProgID
        /// check. The loops have no catch, so a COM failure stops the operation and propagates to
        /// the caller.
        /// </summary>
        public static void DeleteAllSafeDeletedObjects(Word.Application wordApplication, bool autoProtectEnabled)
        {
            if (autoProtectEnabled)
            {
                MessageBox.Show(
                    "Auto-protect is currently on. Please disable auto-protect before permanently deleting objects.",
                    "Delete all safe-deleted objects",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            DialogResult result = MessageBox.Show(
                "This will permanently remove all safe-deleted placeholder objects.\n\n" +
                "This operation should not be run while co-authoring with others. Continue?",
                "Delete all safe-deleted objects",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            if (result != DialogResult.Yes)
            {
                return;
            }

            Word.Document doc = wordApplication.ActiveDocument;

            var inlineCandidates = new List<Word.InlineShape>();
            foreach (Word.InlineShape ish in doc.InlineShapes)
            {
                if (ish.Type == Word.WdInlineShapeType.wdInlineShapeEmbeddedOLEObject &&
                    ish.AlternativeText == SafeDeleteMarker)
                {
                    inlineCandidates.Add(ish);
                }
            }

            var floatingCandidates = new List<Word.Shape>();
            foreach (Word.Shape shape in doc.Shapes)
            {
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject &&
                    shape.AlternativeText == SafeDeleteMarker)
                {
                    floatingCandidates.Add(shape);
                }
            }

            if (inlineCandidates.Count == 0 && floatingCandidates.Count == 0)
            {
                MessageBox.Show(
                    "No deleted-marker objects found.",
                    "Delete all safe-deleted objects",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            if (doc.ProtectionType != Word.WdProtectionType.wdNoProtection)
            {
                object password = Type.Missing;
                doc.Unprotect(ref password);
            }

            for (int i = inlineCandidates.Count - 1; i >= 0; i--)
            {
                var ish = inlineCandidates[i];
                dynamic contentControl = null;
                try { contentControl = ((dynamic)ish.Range).ParentContentControl; } catch (Exception) { }
                if (contentControl != null)
                {
                    contentControl.LockContentControl = false;
                    contentControl.LockContents = false;
                    // Delete(false) removes the control but keeps what it wraps, so the
                    // placeholder can then be removed on its own.
                    contentControl.Delete(false);
                }

                // Checks the single character after the placeholder and deletes it only when it is
                // the space CreateSafeDeletePlaceholder added; any other character is left alone.
                Word.Range rng = doc.Range(ish.Range.End, ish.Range.End + 1);
                if (rng.Text == " ")
                {
                    object missing = Type.Missing;
                    rng.Delete(ref missing, ref missing);
                }
                
                ish.Delete();
            }

            for (int i = floatingCandidates.Count - 1; i >= 0; i--)
            {
                var shape = floatingCandidates[i];
                // For floating placeholders the tagged anchor control is removed, keeping its
                // contents, and then the shape is deleted.
                dynamic contentControl = GetAnchorContentControl(doc, shape);
                if (contentControl != null)
                {
                    contentControl.LockContentControl = false;
                    contentControl.LockContents = false;
                    contentControl.Delete(false);
                }
                shape.Delete();
            }

            // The count is the number of candidates found.
            int totalDeleted = inlineCandidates.Count + floatingCandidates.Count;
            MessageBox.Show(
                totalDeleted + " object(s) permanently removed.",
                "Delete all safe-deleted objects",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Puts a locked hidden control around every matching object not yet protected and returns
        /// how many were newly locked. For example, three inline objects of which one already sits
        /// in a content control give a count of 2.
        /// </summary>
        public static int ProtectAllMbndObjectsCore(Word.Document doc) 
        { 
            int count = 0; 
            foreach (Word.InlineShape ish in doc.InlineShapes) 
            { 
                if (IsMbndObject(ish)) 
                {
                    object existing = null;
                    // Any enclosing content control, not only one made here, counts as existing
                    // protection, and the object is skipped.
                    try { existing = ((dynamic)ish.Range).ParentContentControl; } catch (Exception) { } 
                    if (existing == null)
                    {
                        // Inline objects are locked over their whole range, with no extra space,
                        // unlike placeholders, which get a one-character range plus a trailing
                        // space.
                        LockObjectRange(doc, ish.Range, null); 
                        count++;
                    }
                }
            } 
            foreach (Word.Shape shape in doc.Shapes) 
            { 
                if (IsMbndObject(shape)) 
                { 
                    // Floating objects count as protected only if a control tagged with their
                    // current shape name exists.
                    dynamic existing = GetAnchorContentControl(doc, shape);
                    if (existing == null)
                    {
                        LockFloatingShapeAnchor(doc, shape);
                        count++;
                    }
                } 
            } 
            return count; 
        } 

        /// <summary>
        /// Decides whether a content control guards a matching object. In the inline case the range
        /// must hold exactly one inline shape and it must match. In the floating case it is enough
        /// for a matching shape's anchor start to fall between the control's start and end, both
        /// inclusive, so a control spanning 40–41 accepts an anchor at 41.
        /// </summary>
        private static bool ContainsMbndObject(Word.Document doc, dynamic cc) 
        { 
            Word.Range ccRange = cc.Range;

            // Inline shapes inside the range
            if (ccRange.InlineShapes.Count == 1 && IsMbndObject(ccRange.InlineShapes[1]))
                return true;

            // Floating shapes anchored inside the range
            foreach (Word.Shape shape in doc.Shapes)
            { 
                try 
                { 
                    // Shapes whose anchor cannot be read are skipped instead of ending the scan.
                    Word.Range anchor = shape.Anchor; 
                    if (anchor.Start >= ccRange.Start && anchor.Start <= ccRange.End && IsMbndObject(shape))
                        return true;
                } 
                catch (Exception) { } 
            } 
            return false; 
        } 

        /// <summary>
        /// Removes every content control that ContainsMbndObject accepts, keeping the wrapped
        /// content, and returns how many were removed. Document protection is not changed here.
        /// </summary>
        public static int UnprotectAllMbndObjectsCore(Word.Document doc) 
        { 
            // Collect target content controls first to avoid modifying the collection during enumeration.
            var targets = new List<dynamic>();
            foreach (dynamic cc in ((dynamic)doc).ContentControls)
            {
                if (ContainsMbndObject(doc, cc))
                {
                    targets.Add(cc);
                }
            }

            int count = 0;
            // Deletion runs from the last collected control to the first, each unlocked first
            // because a control with LockContentControl set cannot be deleted.
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                dynamic cc = targets[i];
                cc.LockContentControl = false;
                cc.LockContents = false;
                cc.Delete(false);
                count++;
            }
            return count;
        }
    }
}
