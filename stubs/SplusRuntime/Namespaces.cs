// Stand-in for two namespaces of the host library that 006 names in using directives and calls
// nothing from. An empty namespace is not seen across assemblies, so UserModules.csproj compiles
// this file with the modules.
namespace Crestron.SimplSharp.Reflection { }
namespace Amib.Threading { }
