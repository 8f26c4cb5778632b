using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// The meta attributes of an entity as the parameters of a relative reference: each attribute
    /// with the text of its first value.
    /// </summary>
    internal sealed class MetaAttributeWrapperDictionary : Dictionary<string, string?>
    {
        public MetaAttributeWrapperDictionary(MetaAttributeCollection metaAttributes)
        {
            foreach (var name in metaAttributes.Keys.Distinct())
            {
                this[name] = metaAttributes.TryGetFirstValue(name, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
            }
        }
    }
}
