/*
 * Wraps changes to a property's custom value in a single undo transaction so that they are undone
 * as one step. Each helper checks the same conditions first: with no undo source, or while the
 * source is updating from a calculation result, it applies the change directly with no
 * transaction. Otherwise it opens a transaction labelled "Change of " plus the property's
 * description, makes its changes and then commits.
 */
using System;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Helper class used by the source generator.
    /// </summary>
    public sealed class ActualPropertyHelper
    {
        /// <summary>
        /// Set custom property in an undo transaction
        /// </summary>
        public static void ChangeCustomProperty(PropertyChangedBase properties, IUndoTransactionSource undoTransactionSource, string propertyName, bool useCustomValue, Action setCustomValue, Action setUseCustom)
        {
            // Already using the custom value means the flag is unchanged, so only the value is
            // written and no undo entry is made.
            if (undoTransactionSource == null || undoTransactionSource.IsUpdatingFromCalculationResult || useCustomValue)
            {
                setCustomValue();
            }
            else
            {
                var propertyDescription = ManuscriptPropertiesBase.GetPropertyDescription(properties, propertyName);
                using (var undo = undoTransactionSource.BeginUndoTransaction("Change of " + propertyDescription))
                {
                    // Turns the use-custom flag on before writing the value. Both changes fall
                    // inside one transaction, so undoing restores the template value and clears
                    // the flag together.
                    setUseCustom();
                    setCustomValue();
                    undo.Commit();
                }
            }
        }

        /// <summary>
        /// Undo for applying the template property if flag is no longer set.
        /// </summary>
        public static void ApplyTemplateProperties(PropertyChangedBase properties, IUndoTransactionSource undoTransactionSource, string propertyName, bool useCustomValue, Action applyTemplateValues, Action<string> notifyPropertyChanged)
        {
            // When the custom value is not in use, nothing is reapplied from the template, so the
            // helper only raises the change notification.
            if (undoTransactionSource == null || undoTransactionSource.IsUpdatingFromCalculationResult || !useCustomValue)
            {
                notifyPropertyChanged(propertyName);
            }
            else
            {
                var propertyDescription = ManuscriptPropertiesBase.GetPropertyDescription(properties, propertyName);
                using (var undo = undoTransactionSource.BeginUndoTransaction("Change of " + propertyDescription))
                {
                    notifyPropertyChanged(propertyName);
                    applyTemplateValues();
                    undo.Commit();
                }
            }
        }
    }
}
