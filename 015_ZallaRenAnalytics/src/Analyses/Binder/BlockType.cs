/*
 * Block kinds in binder text: section, paragraph, list or table.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum BlockType
    {
        Section = 0,
        Paragraph = 1,
        List = 2,
        Table = 3
    }
}
