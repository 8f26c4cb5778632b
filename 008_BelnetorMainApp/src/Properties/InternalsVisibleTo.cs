using System.Runtime.CompilerServices;

// The list converter's writing of the lists is internal to the program; the tests reach it.
[assembly: InternalsVisibleTo("Belnetor.Tests")]
