/*
 * Fills an Excel RTD cell with text about an entity: either its generated full title or the
 * presentation text of one named attribute. The attribute comes from the element at index 2 and
 * defaults to "fulltitle". The attribute source and the title generator must be injected through
 * Initialize before SetValue runs, and their tasks are awaited synchronously through Result.
 */
using Belnetor.Excel.Core;
using ZallaRen.Communication.Entity;

namespace Belnetor.Excel.Rtd
{
    using System;

    using Unity;

    internal class TextRtdRequest : RtdRequest
    {

        /// <summary>
        /// Compared case-insensitively in SetValue, so "FullTitle" also selects the generated
        /// title.
        /// </summary>
        private readonly string m_attribute = "fulltitle";

        private IDictionaryAttributeCollectionSource m_attributeSource;

        private ITitleGenerator m_titleGenerator;

        public TextRtdRequest(Array parameters, int topicId, string expression) : base(topicId, expression)
        {
            if (parameters.Length >= 3)
            {
                m_attribute = (string)parameters.GetValue(2);
            }
        }

        /// <summary>
        /// Called when a Unity container builds this object up; without that call, SetValue fails
        /// and the cell shows #VALUE!.
        /// </summary>
        [InjectionMethod]
        public void Initialize(IDictionaryAttributeCollectionSource source, ITitleGenerator titleGenerator)
        {
            m_attributeSource = source;
            m_titleGenerator = titleGenerator;
        }

        public override bool IsText
        {
            get { return true; }
        }

        internal override void SetValue(object entity)
        {
            try
            {
                var entityData = (EntityData)entity;

                var attributeCollection = m_attributeSource.AttributeCollection;

                if (m_attribute.Equals("fulltitle", StringComparison.OrdinalIgnoreCase))
                {
                    // An empty exclusion set and no cancellation are passed, and the call blocks
                    // until the title is ready.
                    Value = m_titleGenerator.GetTitleForEntity(entityData, new System.Collections.Generic.HashSet<string>(), System.Threading.CancellationToken.None).Result;
                }
                else
                {
                    DictionaryAttributeDefinition attributeDefinition;

                    object value;

                    // Value is left unchanged when the attribute is unknown, is hidden from users
                    // or is missing on the entity. Only the first value of the attribute is
                    // presented.
                    if (attributeCollection.TryGetValue(m_attribute, out attributeDefinition) &&
                        !attributeDefinition.IsHiddenFromUser &&
                        entityData.MetaAttributes.TryGetFirstValue(m_attribute, out value))
                        Value = attributeDefinition.GetValuePresentationText(value, System.Threading.CancellationToken.None).Result;
                }
            }
            catch (Exception)
            {
                // Only this cell shows #VALUE!; the other requests of the load keep their values.
                Value = CvErr(CvErrEnum.ErrValue);
            }
        }
    }
}
