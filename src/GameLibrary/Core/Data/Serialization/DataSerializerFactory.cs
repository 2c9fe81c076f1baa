/*
 * Keeps two registries, one for readers and one for writers, that map a serializer name to an
 * implementation type, and builds configured instances from them. Registering and unregistering
 * create a throwaway instance only to ask for its SerializerName, so each type needs a public
 * parameterless constructor. Create looks up the name under that registry's lock, then builds the
 * instance outside the lock and passes it the parameters and DataSerializerCapa through
 * SetParameters. A created object that does not also implement DataSerializerReader or
 * DataSerializerWriter makes the cast in CreateReader or CreateWriter throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameLibrary.Core.Data.Serialization.Implementation;

namespace GameLibrary.Core.Data.Serialization
{
    /// A serializer that reads contexts.
    public interface DataSerializerReader
    {
        IEnumerator Close();
        bool HasContext(string _context);
        DataContextReader CreateContext(string _context, Dictionary<string, object> _parameters);
        /// <summary>
        /// DataContainerFactory treats a null or invalid context returned here as failure.
        /// </summary>
        DataContextReader GetContext(string _context);
    }

    /// A serializer that writes contexts.
    public interface DataSerializerWriter
    {
        IEnumerator Close();
        bool HasContext(string _context);
        DataContextWriter CreateContext(string _context, Dictionary<string, object> _parameters);
        DataContextWriter GetContext(string _context);
    }

    /// Serializer implementations registered under their serializer name (their backend addon's token).
    public static class DataSerializerFactory
    {
        private static readonly Dictionary<string, Type> s_readers = new Dictionary<string, Type>();
        private static readonly Dictionary<string, Type> s_writers = new Dictionary<string, Type>();

        private static string NameOf(Type _type)
        {
            return ((IDataSerializerImpl)Activator.CreateInstance(_type)).SerializerName;
        }

        public static void RegisterReader(Type _type)
        {
            lock (s_readers)
            {
                // Registering a name again replaces the earlier type, so when two types report the
                // same name the last one wins.
                s_readers[NameOf(_type)] = _type;
            }
        }

        public static void UnRegisterReader(Type _type)
        {
            lock (s_readers)
            {
                // Removal goes by the name the type reports, and it drops whatever type is
                // registered under that name.
                s_readers.Remove(NameOf(_type));
            }
        }

        public static void RegisterWriter(Type _type)
        {
            lock (s_writers)
            {
                s_writers[NameOf(_type)] = _type;
            }
        }

        public static void UnRegisterWriter(Type _type)
        {
            lock (s_writers)
            {
                s_writers.Remove(NameOf(_type));
            }
        }

        public static bool HasReader(string _name)
        {
            lock (s_readers)
            {
                // A null name gives false instead of the dictionary's ArgumentNullException.
                return _name != null && s_readers.ContainsKey(_name);
            }
        }

        public static DataSerializerReader CreateReader(string _name, Dictionary<string, object> _parameters, DataSerializerCapa _capa)
        {
            return (DataSerializerReader)Create(s_readers, _name, _parameters, _capa);
        }

        public static DataSerializerWriter CreateWriter(string _name, Dictionary<string, object> _parameters, DataSerializerCapa _capa)
        {
            return (DataSerializerWriter)Create(s_writers, _name, _parameters, _capa);
        }

        private static IDataSerializerImpl Create(Dictionary<string, Type> _registry, string _name, Dictionary<string, object> _parameters, DataSerializerCapa _capa)
        {
            Type type;
            lock (_registry)
            {
                // A null name and an unknown name both end in ArgumentException, because the null
                // check runs before the lookup.
                if (_name == null || !_registry.TryGetValue(_name, out type))
                {
                    throw new ArgumentException("No serializer registered as " + _name);
                }
            }
            // A new instance is built for each call, so two calls with the same name share no
            // serializer state.
            IDataSerializerImpl serializer = (IDataSerializerImpl)Activator.CreateInstance(type);
            serializer.SetParameters(_parameters, _capa);
            return serializer;
        }
    }
}
