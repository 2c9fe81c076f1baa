// Stand-in for UnityEngine.Assertions (part of the plain Unity engine stand-in, see README): the namespace the
// game imports; it calls none of its members.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
