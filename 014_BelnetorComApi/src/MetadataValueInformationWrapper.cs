/*
 * Presents one dictionary attribute value to COM callers as IMetadataValueInformation, exposing
 * its value, description and comment read-only; MetadataInformationWrapper creates these for
 * single lookups and full listings.
 */
using System;
using System.Runtime.InteropServices;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;

namespace Belnetor.ComApi
{
    [Guid("910F1233-B02D-4CD6-BCEF-03E714F5F81E")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IMetadataValueInformation))]
    public sealed class MetadataValueInformationWrapper : IMetadataValueInformation
    {
        private readonly DictionaryAttributeValue m_attributeValue;

        public MetadataValueInformationWrapper(DictionaryAttributeValue attributeValue)
        {
            m_attributeValue = attributeValue;
        }

        /// <summary>
        /// Explicit interface members, reachable only through IMetadataValueInformation; each reads
        /// straight from the wrapped value on every call.
        /// </summary>
        object IMetadataValueInformation.Value
        {
            get
            {
                return m_attributeValue.Value;
            }
        }


        string IMetadataValueInformation.Description
        {
            get
            {
                return m_attributeValue.Description;
            }
        }

        string IMetadataValueInformation.Comment
        {
            get
            {
                return m_attributeValue.Comment;
            }
        }
    }
}
