using System;

namespace GameLibrary.Core.Utils
{
    /// A Guid written as 22 URL-safe base64 characters (ids of users and save slots).
    [Serializable]
    public struct ShortGuid
    {
        public readonly Guid Guid;
        public readonly string Value;

        public ShortGuid(Guid _guid)
        {
            Guid = _guid;
            Value = Convert.ToBase64String(_guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
