using System.Runtime.CompilerServices;

// The RTD requests are internal to the add-in; the tests reach them.
[assembly: InternalsVisibleTo("Belnetor.Tests")]
