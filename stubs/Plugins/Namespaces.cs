// Stands in for DOTween (DG.Tweening) and the GM_WorldAudio audio plugin: the game imports both
// namespaces and calls nothing in them, so each only has to exist.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}

namespace GM_WorldAudio
{
    internal static class WorldAudio
    {
    }
}
