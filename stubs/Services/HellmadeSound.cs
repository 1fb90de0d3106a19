// Stand-in for Hellmade.Sound (Eazy Sound Manager): src only imports the namespace and calls nothing,
// so this empty type only makes the namespace exist.
namespace Hellmade.Sound
{
    public static class SoundStandIn
    {
    }
}
