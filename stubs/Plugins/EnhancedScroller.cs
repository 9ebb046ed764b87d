// Stand-in for the EnhancedScroller plug-in: src/ names its namespace but uses nothing of it. A
// namespace reaches other assemblies only through a type in it, hence the empty class.
namespace EnhancedUI.EnhancedScroller
{
    internal static class Namespace { }
}
