/*
 * Immutable pair of a name array and an include flag; ToString joins the names with spaces and
 * appends the flag after a comma.
 */
namespace Belnetor.ComApi
{
    public class EntityQuery
    {
        public EntityQuery(string[] names, bool include)
        {
            Names = names;
            Include = include;
        }

        public string[] Names { get; }

        public bool Include { get; }

        public override string ToString()
        {
            return string.Format("{0}, {1}", string.Join(" ", Names), Include);
        }
    }
}
