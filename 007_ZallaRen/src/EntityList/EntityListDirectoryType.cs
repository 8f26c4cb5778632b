/*
 * Kinds of entity list directory entries, with fixed numeric values 0 to 4.
 */
namespace ZallaRen.EntityList
{
    public enum EntityListDirectoryType
    {
        AttributeSearch = 0,
        AttributeList = 1,
        SpecifiedAttribute = 2,
        SpecifiedEntities = 3,
        EntityTypes = 4,
    }
}
