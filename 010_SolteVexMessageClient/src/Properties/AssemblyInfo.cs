using System.Runtime.CompilerServices;

// The tests build and read messages through the channel's internal classes.
[assembly: InternalsVisibleTo("SolteVex.Tests")]
