using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// ViewProperties for table copyright strip
    /// </summary>
    public sealed class CopyrightViewProperties : CopyrightProperties, ISelectionInformation, IEditableDynamicTextItem, ITextViewProperties, IDeletable
    {
        #region Private members

        private static readonly Guid ElementIdentifier = Guid.NewGuid();

        private readonly CopyrightTemplateProperties m_template;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="barChartView">ViewProperties instance to which this copyright belongs</param>
        /// <param name="copyrightTemplate">Template used for default property values</param>
        public CopyrightViewProperties(BarChartViewProperties barChartView, CopyrightTemplateProperties copyrightTemplate)
            : base(new CustomFontTemplateViewProperties(FontWeights.Regular, barChartView, copyrightTemplate.Font))
        {
            CommandBars = new[]
            {
                new SelectionCommandBar(ElementIdentifier, "PresentationBar", "Copyright properties", "Copyright", this)
            };

            BarChartView = barChartView;
            m_template = copyrightTemplate;

            // Subscribing lets edits to the template's TextAlignment or TextMode reach this
            // strip's Actual properties.
            if (m_template != null)
                m_template.PropertyChanged += HandleTemplatePropertyChanged;
        }

        #endregion

        #region ISelectionInformation Members

        /// <summary>List of command bars to show for this ViewProperties when selected</summary>
        public IEnumerable<ICommandBar> CommandBars { get; }

        #endregion

        #region Public members

        /// <summary>Font properties</summary>
        public FontViewPropertiesBase FontView => (FontViewPropertiesBase)(object)Font;

        /// <summary>
        /// ViewProperties instance to which this copyright belongs
        /// </summary>
        public BarChartViewProperties BarChartView { get; }

        /// <summary>
        /// Template used for default property values
        /// </summary>
        public CopyrightTemplateProperties Template => m_template;

        private void HandleTemplatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(TextAlignment):
                case nameof(TextMode):
                    // The template name gets an Actual prefix and is raised through this class's
                    // override. A template TextMode change therefore raises ActualTextMode and
                    // then, through the override's switch, IsVisible as well.
                    OnPropertyChanged($"Actual{e.PropertyName}");
                    break;
            }
        }

        #endregion

        #region Actual properties

        /// <summary>Indicates whether copyright is visible</summary>
        public bool IsVisible => ActualTextMode != TextMode.None;

        /// <summary>Actual text mode</summary>
        [ActualProperty]
        public TextMode ActualTextMode
        {
            // Inherit is the fallback marker here instead of a UseCustom flag. For example, a
            // local Inherit with a template mode of None gives None, which makes IsVisible false.
            get => TextMode == TextMode.Inherit
                ? Template.TextMode
                : TextMode;
            set
            {
                if (ActualTextMode != value)
                {
                    // TextMode is written directly, so any value other than Inherit stops the
                    // template's mode from being used.
                    TextMode = value;
                    OnPropertyChanged(nameof(ActualTextMode));
                }
            }
        }

        /// <summary>Actual horizontal text alignment</summary>
        [ActualProperty]
        public TextAlignment ActualTextAlignment
        {
            get => UseCustomTextAlignment
                ? TextAlignment
                : Template.TextAlignment;
            set
            {
                if (ActualTextAlignment != value)
                {
                    // The helper receives both the local write and the action that sets
                    // UseCustomTextAlignment, so it can store the value and turn the custom flag
                    // on.
                    PropertiesBaseUtilities.ChangeCustomProperty(
                        this,
                        BarChartView,
                        nameof(TextAlignment),
                        UseCustomTextAlignment,
                        () => { TextAlignment = value; },
                        () => { UseCustomTextAlignment = true; });
                }
            }
        }

        #endregion

        #region Notify property changed

        /// <summary>Property changed</summary>
        /// <param name="propertyName">Property name</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(UseCustomTextAlignment))
            {
                // A UseCustomTextAlignment change goes through ApplyTemplateProperties. It passes
                // an action that copies the template alignment into TextAlignment, and uses the
                // base raiser as the notifier.
                PropertiesBaseUtilities.ApplyTemplateProperties(
                    this,
                    BarChartView,
                    propertyName,
                    UseCustomTextAlignment,
                    () => { TextAlignment = Template.TextAlignment; },
                    base.OnPropertyChanged);
            }
            else
            {
                base.OnPropertyChanged(propertyName);
            }

            // Local TextAlignment and TextMode are echoed under their Actual names. A local
            // TextMode change therefore raises TextMode, ActualTextMode and IsVisible, in that
            // order. IsVisible matches no case, so the recursion stops there.
            switch (propertyName)
            {
                case nameof(TextAlignment):
                case nameof(TextMode):
                    OnPropertyChanged($"Actual{propertyName}");
                    break;

                case nameof(UseCustomTextAlignment):
                    // The notice is raised on the base directly because the resolved alignment
                    // needs only a notice and no further cascade.
                    base.OnPropertyChanged($"Actual{nameof(TextAlignment)}");
                    break;

                case nameof(ActualTextMode):
                    OnPropertyChanged(nameof(IsVisible));
                    break;
            }
        }

        #endregion

        #region IEditableDynamicTextItem Members

        string IEditableDynamicTextItem.Description => "copyright";

        [UsedImplicitly]
        string IEditableDynamicTextItem.UserText
        {
            get
            {
                // An empty local Text under Inherit shows TextOutput rather than an empty string.
                if (string.IsNullOrEmpty(Text) && TextMode == TextMode.Inherit)
                    return TextOutput;

                return BarChartView.ConvertDynamicText(Text);
            }
            set
            {
                Text = BarChartView.ConvertDynamicTextBack(value);
                TextMode = TextMode.Custom;
            }
        }

        #endregion

        #region IDeletable implementation 

        bool IDeletable.CanDelete => true;

        /// <summary>
        /// Deleting keeps the text and only sets TextMode to None, which hides the strip through
        /// IsVisible.
        /// </summary>
        void IDeletable.Delete() => TextMode = TextMode.None;

        #endregion
    }
}
