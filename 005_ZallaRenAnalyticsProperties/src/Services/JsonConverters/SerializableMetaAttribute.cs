/*
 * Groups an attribute's type code, name, values and optional separator.
 */
using System.Collections.Generic;
using System;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// Equality compares Values by list reference, not by contents.
/// </summary>
public sealed record SerializableMetaAttribute(TypeCode TypeCode, string AttributeName, List<string> Values, char? ListSeparator, bool UsesValueList);
