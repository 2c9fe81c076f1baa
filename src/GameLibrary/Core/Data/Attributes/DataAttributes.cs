/*
 * Declares the attributes that mark which DataContainer classes and members get saved.
 * DataClassAttribute gives a class its description and data version, DataAttribute marks a saved
 * value with its key, default and introducing version, and ChildAttribute marks a nested container
 * or collection. DataMember reads the two member attributes by reflection, and
 * DataContainerFactory.VersionOf reads DataClassAttribute.Version to decide which upgrade steps
 * run.
 */
using System;

namespace GameLibrary.Core.Data.Attributes
{
    /// Marks a DataContainer class: its description and the version of its data.
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DataClassAttribute : Attribute
    {
        public string Description { get; private set; }
        public uint BaseVersion { get; private set; }
        /// <summary>
        /// VersionOf looks this up with inherit set to false, and the attribute is not inherited,
        /// so a subclass without its own DataClass attribute counts as version 0.
        /// </summary>
        public uint Version { get; set; }

        public DataClassAttribute(string _desc, uint _baseVersion = 0u, uint _version = 0u)
        {
            Description = _desc;
            BaseVersion = _baseVersion;
            Version = _version;
        }
    }

    /// A saved value of a DataContainer: its key, the class version that brought it and its default value.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DataAttribute : Attribute
    {
        public string Key { get; private set; }
        public object DefaultValue { get; private set; }
        /// <summary>
        /// A member is read back only when this is not greater than the version stored with its
        /// container. The default is 0, so such a member is read from data of any version.
        /// </summary>
        public uint Version { get; set; }
        /// <summary>
        /// Obsolete members are left out when writing, but they are still read from stored data.
        /// </summary>
        public bool IsObsolete { get; private set; }
        public bool ApplyCensorship { get; set; }
        public int DeclarationOrdering { get; private set; }

        public DataAttribute(string _key, object _defaultValue = null)
        {
            Key = _key;
            DefaultValue = _defaultValue;
        }

        /// <summary>
        /// This overload leaves DefaultValue null and Version 0.
        /// </summary>
        public DataAttribute(int _declarationOrdering, string _key)
        {
            Key = _key;
            DeclarationOrdering = _declarationOrdering;
        }

        public DataAttribute(string _key, uint _version, object _defaultValue, bool _isObsolete = false, object _obsoleteValue = null,
            bool _isReadOnly = false, bool _isHidden = false, string _description = "")
        {
            Key = _key;
            Version = _version;
            DefaultValue = _defaultValue;
            IsObsolete = _isObsolete;
        }
    }

    /// A child container or collection of a DataContainer, saved under its key.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ChildAttribute : Attribute
    {
        public string Key { get; private set; }
        public uint Version { get; private set; }

        public ChildAttribute(string _key, uint _version = 0u)
        {
            Key = _key;
            Version = _version;
        }
    }
}
