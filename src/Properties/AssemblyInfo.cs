using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("VidTri")]
[assembly: AssemblyDescription("Analyse, colour and export video clips")]
[assembly: AssemblyCompany("melveLia GmbH")]
[assembly: AssemblyProduct("VidTri")]
[assembly: AssemblyCopyright("Copyright 2012 by melveLia GmbH")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
