using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("QualaRix")]
[assembly: AssemblyDescription("Desktop client for the text-message gateway")]
[assembly: AssemblyProduct("QualaRix")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
