using System.Reflection;
using System.Windows;

[assembly: AssemblyTrademark("")]
[assembly: AssemblyCopyright("Copyright (c) Ralvalix")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("RalvalixBank")]
[assembly: AssemblyCompany("Ralvalix")]
[assembly: AssemblyCulture("")]
