/*
 * Keeps a variable's channel id and a Dummy flag, and registers ApplyToCore with
 * ManuscriptUtilities so that copies of a VariableId run through the virtual ApplyTo.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using System;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public class VariableId : PropertyChangedBase, IChannelItem
    {
        static VariableId()
        {
            ManuscriptUtilities.Register<VariableId>(ApplyToCore);
        }

        string IChannelItem.AnalysisChannelId { get => Id; set => Id = value; }

        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        [ManuscriptProperty("Dummy", Default = false)]
        public bool Dummy { get; set; } = true;
        public virtual void ApplyTo(VariableId target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException("target");
            // A null filter copies Dummy unconditionally; otherwise the filter receives this
            // source and the property name, and Dummy is copied only when it returns true.
            if (filter == null || filter(this, nameof(this.Dummy)))
            {
                target.Dummy = this.Dummy;
            }
        }

        private static void ApplyToCore(VariableId source, VariableId target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // Virtual dispatch makes a derived type's ApplyTo override run here.
            source.ApplyTo(target, recordFactory, filter);
        }
    }
}
