/*
 * Base name strings for new documents of each kind. Analytics and Browse share an identical value,
 * and four of the six names end in a space.
 */
using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    public static class WellKnownDocumentBaseNames
    {
        public const string Analytics = "Document ";
        public const string Browse = "Document ";
        public const string Macro = "Macro";
        public const string StyleSheet = "New style sheet ";
        public const string List = "list";
        public const string Templates = "New template ";
    }
}
