// Stand-in for the plug-ins that files import and take no type from (PigeonCoopToolkit, SimpleJSON).
// An empty namespace only exists inside one compilation, so Game.csproj compiles this file itself.
namespace PigeonCoopToolkit { }
namespace SimpleJSON { }
