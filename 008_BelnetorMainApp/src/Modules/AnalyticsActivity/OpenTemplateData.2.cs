/*
 * Immutable record bundling a template reference, entity identifiers and a boolean flag.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;


namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
  /// <summary>
  /// Record equality compares Entities by reference, not by the items it yields.
  /// </summary>
  public record OpenTemplateData(Mri Template, IEnumerable<IEntityIdentifier> Entities, bool UseNewEntities);
}
