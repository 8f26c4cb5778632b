using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities; 
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// A cell in a report that represents an entity comments
    /// </summary>
    internal sealed class EntityCommentCell : Cell, IGatherEntityCommentsToResolve, IGatherEntitiesToResolve
    {
        private EntityComment? m_comment;
        private string? m_commentText;

        /// <summary>Creates a new instance of the <see cref="EntityCommentCell"/> class.</summary>
        public EntityCommentCell(IEntityIdentifier entityIdentifier, ReportCellStyle cellStyle, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            CellStyle = cellStyle;
            CellAlignment = alignment;

            EntityIdentifier = entityIdentifier;
        }

        /// <inheritdoc/>
        public override IEntityIdentifier EntityIdentifier { get; }

        /// <inheritdoc/>
        public override ReportCellType CellType => ReportCellType.Text;

        /// <inheritdoc/>
        public override ReportCellAlignment CellAlignment { get; }

        /// <inheritdoc/>
        public override object? Content => m_comment ?? (object?)m_commentText;

        /// <inheritdoc/>
        public override string ToolTip => "Comment";

        /// <inheritdoc/>
        public override object? Value => m_comment is { } ? m_comment.ToString() : m_commentText;

        /// <inheritdoc/>
        public override ReportCellStyle CellStyle { get; }

        /// <inheritdoc/>
        public override bool IsBasedOnEntityData => m_comment != null && m_comment.Comments.Any() || !string.IsNullOrEmpty(m_commentText);

        /// <summary>
        /// Comments are requested only for non-in-house names. In-house names go through
        /// AddEntityRequests instead, so each cell uses exactly one of the two lookups.
        /// </summary>
        void IGatherEntityCommentsToResolve.AddEntityCommentRequests(ICollection<string> entities)
        {
            // We do not want to request unsaved IH assets that do not throw EntityCommentUnavailableExceptions, and are never resolved.
            if (EntityIdentifier.PrimaryName is {} && !Identifier.IsInHouse(EntityIdentifier.PrimaryName))
                entities.Add(EntityIdentifier.PrimaryName);
        }

        void IGatherEntityCommentsToResolve.ResolveEntityCommentRequests(IDictionary<string, DownloadResult<EntityComment>> entityComments)
        {
            // This must match the in-house test in AddEntityRequests, or the dictionary lookup has
            // no key. Like the add step, it also checks for a null name.
            if (EntityIdentifier.PrimaryName is {} && !Identifier.IsInHouse(EntityIdentifier.PrimaryName))  
            {
                var result = entityComments[EntityIdentifier.PrimaryName];
                // Result throws on a failed download, so one missing comment fails the resolve
                // step instead of leaving the cell empty.
                this.m_comment = result.Result("Failed to load comment.");
            }
        }

        void IGatherEntitiesToResolve.AddEntityRequests(ICollection<string> entities)
        {
            if (Identifier.IsInHouse(EntityIdentifier.PrimaryName))
            {
                entities.Add(EntityIdentifier.PrimaryName); // add the inhouse identifier so we can resolve its IHInfo meta atribute to text.
            }
        }

        void IGatherEntitiesToResolve.ResolveEntityRequests(IDictionary<string, DownloadResult<IEntity>> entities)
        {
            if (Identifier.IsInHouse(EntityIdentifier.PrimaryName))
            {
                var inHouseAsset = entities[EntityIdentifier.PrimaryName].Result("Failed to resolve entity " + EntityIdentifier.PrimaryName);

                // Without an IHInfo attribute, the comment text stays null and the cell reports no
                // entity data.
                if (inHouseAsset.MetaAttributes.TryGetFirstValue<string>("IHInfo", out var ihInfo))
                {
                    this.m_commentText = ihInfo;
                }
            }
        }
    }
}
