using System.Runtime.CompilerServices;

// The tests reach internal helpers such as _FtpC.
[assembly: InternalsVisibleTo("SolteVex.Tests")]
