/*
 * Decides whether protected metadata changes may go ahead, either singly or for a batch of
 * ProtectedMetadataInfo tuples.
 */
using System;
using System.Collections.Generic;

using ProtectedMetadataInfo = System.ValueTuple<string, string, bool, bool>;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IProtectedMetadataAlertController
    {
        bool IsMetaChangeOk(string id, string reason, bool isError, bool isPrompt);
        /// <summary>
        /// Each tuple has the same shape as IsMetaChangeOk's parameters: string, string, bool,
        /// bool.
        /// </summary>
        bool IsMetaChangesOk(IEnumerable<ProtectedMetadataInfo> metadata);
    }
}
