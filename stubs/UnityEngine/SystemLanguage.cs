// Stand-in for UnityEngine.SystemLanguage (part of the plain Unity engine stand-in, see README): the languages
// the game's catalogs and settings name.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        Spanish
    }
}
