// Stand-in for SabreCSG (namespace Sabresaurus.SabreCSG): imported by the game, nothing in it is
// used; this type only makes the namespace exist.

namespace Sabresaurus.SabreCSG
{
    public static class SabreCSGNamespace
    {
    }
}
