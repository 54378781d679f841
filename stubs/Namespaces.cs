// The outside namespaces that the scripts' using lines name; nothing in them is called.
namespace FyberLitJson
{
}

namespace EZObjectPools
{
}
