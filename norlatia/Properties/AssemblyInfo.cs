using System.Reflection;

// General information about the assembly. IodManager.AboutDialog shows the product, company,
// copyright, file version and description.
[assembly: AssemblyTitle("norlatia")]
[assembly: AssemblyDescription("CANopen master IO driver")]
[assembly: AssemblyCompany("norlatia developers")]
[assembly: AssemblyProduct("norlatia")]
[assembly: AssemblyCopyright("Copyright (c) norlatia developers")]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
