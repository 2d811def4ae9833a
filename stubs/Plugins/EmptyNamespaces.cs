// Stand-in for the Tapjoy, Kakera (Unimgpicker) and SimpleJSON plug-ins: src imports their namespaces but uses no type of them.
namespace Tapjoy
{
}

namespace Kakera
{
}

namespace SimpleJSON
{
}
