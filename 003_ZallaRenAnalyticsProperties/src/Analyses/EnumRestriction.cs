/*
 * Restricts an enum-typed variable to a chosen subset of the enum's values. The constructor builds
 * one enabled entry per enum value. Toggling an entry's Enabled flag raises change notifications
 * for Header and AvailableValues, and AddUpdateCallback ties callers to Header changes. Validate
 * checks a variable's current value against the enabled entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public abstract partial class EnumRestriction<T> : VariableRestriction, IJsonOnDeserializing where T : struct, Enum
    {
        public EnumRestriction()
        {
            this.Entries = new ObservableNestedItems<EnumEntry<T>>();
            this.Entries.Items.ItemChanged += this.ItemsChanged;
            // One entry per enum value, each with a fresh channel id and enabled, so a new
            // restriction allows every value.
            this.Entries.Items.AddRange(EnumPoly.GetValues<T>().Select(v => new EnumEntry<T> { ChannelId = Manuscript.CreateChannelId(), Value = v, Enabled = true }));
        }

        private void ItemsChanged(object? sender, NotifyCollectionItemChangedEventArgs<EnumEntry<T>> e)
        {
            // Only Enabled affects the count in Header and the filter in AvailableValues.
            if (e.PropertyName != nameof(EnumEntry<T>.Enabled))
                return;
            this.OnPropertyChanged(nameof(Header));
            this.OnPropertyChanged(nameof(AvailableValues));
        }

        /// <summary>
        /// All values with status
        /// </summary>
        [ManuscriptNestedProperty]
        public ObservableNestedItems<EnumEntry<T>> Entries { get; }

        /// <summary>
        /// All possible values of the variable
        /// </summary>
        [JsonIgnore]
        public IEnumerable<EnumEntry<T>> AvailableValues => this.Enabled ? Entries.Items.Where(e => e.Enabled): Entries.Items;


        /// <summary>
        /// Header text to be displayed in list(s)
        /// </summary>
        [JsonIgnore]
        public String Header
        {
            // Counts enabled entries: three enabled gives "3 values selected", none gives "0
            // values selected", and exactly one uses the singular text.
            get
            {
                int count = 0;
                foreach (var e in this.Entries.Items)
                {
                    if (e.Enabled)
                        count++;
                }
                    
                return (count != 1) ? $"{count} values selected" : "1 value selected";
            }
        }

        /// <summary>
        /// Returns an empty string when the value passes, otherwise a message.
        /// </summary>
        public override string Validate(DocumentVariable variable)
        {
            if (variable is not EnumVariable<T> var)
                return "Restriction is not compatible with variable type";

            // This checks the variable's own restriction flag, not this object's Enabled; when it
            // is off, any value passes.
            if (!variable.Restriction.Enabled)
                return string.Empty;

            // The value passes only if it equals an entry that is enabled.
            if (Entries.Items.Any(e => Equals(e.Value, var.Value) && e.Enabled) == false)
                return "Value is not allowed";

            return string.Empty;
        }

        public override void AddUpdateCallback(Action action)
        {
            // Header is re-raised on every Enabled toggle, so the callback runs on each selection
            // change.
            this.Observe(nameof(this.Header), action);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Toggling Enabled switches AvailableValues between the filtered entries and all
            // entries.
            if (e.PropertyName == nameof(this.Enabled))
                this.OnPropertyChanged(nameof(AvailableValues));
        }

        void IJsonOnDeserializing.OnDeserializing()
        {
            // Drops the entries the constructor created before the JSON data is read into this
            // object.
            this.Entries.Items.Clear();
        }
    }
}
