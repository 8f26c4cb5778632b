/*
 * Immutable DictionaryData message that pairs an integer server id with a comment string, both
 * fixed at construction.
 */
using ZallaRen.Collection;

namespace ZallaRen.Communication.Entity;

public sealed class DictionaryDefinitionCommentData : DictionaryData
{
    public DictionaryDefinitionCommentData(int serverId, string comment)
    {
        ServerId = serverId;
        Comment  = comment;
    }

    public int ServerId
    {
        get;
    }
    public string Comment
    {
        get;
    }
}
