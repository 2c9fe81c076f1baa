/*
 * Generic base of every serializer backend. It holds the shared parameters and capability set, the
 * backend addon looked up by its token, and the named contexts it has created. SetParameters,
 * reached through IDataSerializerImpl, fills the parameters, capabilities and addon before the
 * subclass hook runs; it should come before CreateContext so that the merged parameters include
 * the stored ones. CreateContext merges those parameters with per-call ones, has the subclass
 * build a context, and caches it by name. The class implements both the reader and writer
 * interfaces, and their explicit members cast the generic context to the concrete type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.Addons;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization.Interfaces;

namespace GameLibrary.Core.Data.Serialization.Implementation
{
    internal interface IDataSerializerImpl
    {
        string SerializerName { get; }
        void SetParameters(Dictionary<string, object> _parameters, DataSerializerCapa _capa);
    }

    /// The base of a serializer: its parameters and capabilities, its backend addon, and its contexts.
    /// It is a DataSerializerReader when T is DataContextReader and a DataSerializerWriter when T is DataContextWriter.
    public abstract class DataSerializerImpl<T> : IDataSerializerImpl, DataSerializerReader, DataSerializerWriter where T : IDataContext
    {
        public const string CONTEXT_TOKEN = "Context";

        protected Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        protected BackendAddon m_backendAddon;
        /// <summary>
        /// Contexts by name. CreateContext replaces an existing entry of the same name without
        /// closing the old context.
        /// </summary>
        private readonly Dictionary<string, T> m_contexts = new Dictionary<string, T>();

        public DataSerializerCapa CAPA { get; private set; }

        public virtual bool CanResolveConflict
        {
            get { return false; }
        }

        protected abstract string GetBackendAddonToken { get; }

        string IDataSerializerImpl.SerializerName
        {
            get { return GetBackendAddonToken; }
        }

        protected void SetCAPA(DataSerializerCapa _capa)
        {
            CAPA = _capa;
        }

        /// <summary>
        /// Copies the dictionary so later changes by the caller do not leak in; a null dictionary
        /// gives an empty set. A null capability set keeps the current CAPA. The addon is looked up
        /// only while a GameApp instance is valid; otherwise m_backendAddon keeps its old value.
        /// SetParametersImpl runs last so an override sees all three.
        /// </summary>
        void IDataSerializerImpl.SetParameters(Dictionary<string, object> _parameters, DataSerializerCapa _capa)
        {
            m_parameters = _parameters != null ? new Dictionary<string, object>(_parameters) : new Dictionary<string, object>();
            if (_capa != null)
            {
                SetCAPA(_capa);
            }
            if (GameApp.IsInstanceValid)
            {
                m_backendAddon = GameApp.Instance.GetAddon<BackendAddon>(GetBackendAddonToken);
            }
            SetParametersImpl();
        }

        protected virtual void SetParametersImpl()
        {
        }

        protected abstract List<string> GetValidCreateContextParametersImpl();
        protected abstract T CreateContextImpl(Dictionary<string, object> _parameters, int _nestedChilds);
        protected abstract bool DeleteContextImpl(Dictionary<string, object> _parameters);

        public bool HasContext(string _context)
        {
            return m_contexts.ContainsKey(_context);
        }

        /// <summary>
        /// Serializer parameters come first and per-call ones after. Keys not in the valid list are
        /// dropped, and GroupBy with Last lets a per-call value win. Example: stored {Path: a},
        /// given {Path: b, X: 1}, valid [Path] gives {Path: b}, then Context is set to the name.
        /// Context is added after filtering, so it is present even though it is not in the valid
        /// list. Top-level contexts get nesting 0.
        /// </summary>
        public T CreateContext(string _context, Dictionary<string, object> _parameters)
        {
            List<string> valid = GetValidCreateContextParametersImpl();
            Dictionary<string, object> parameters = m_parameters.Concat(_parameters ?? new Dictionary<string, object>())
                .Where(p => valid.Contains(p.Key)).GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            parameters[CONTEXT_TOKEN] = _context;
            T context = CreateContextImpl(parameters, 0);
            m_contexts[_context] = context;
            return context;
        }

        /// <summary>
        /// Returns default(T), which is null for these context classes, when the name is unknown.
        /// </summary>
        public T GetContext(string _context)
        {
            T context;
            return m_contexts.TryGetValue(_context, out context) ? context : default(T);
        }

        protected IEnumerable<T> Contexts
        {
            get { return m_contexts.Values; }
        }

        /// <summary>
        /// The enumerator form lets a backend spread its closing over several frames; this default
        /// finishes at once.
        /// </summary>
        public virtual IEnumerator Close()
        {
            yield break;
        }

        #region Reader and writer faces

        /// <summary>
        /// The cast goes through object because T has no static relation to DataContextReader. When
        /// T is a writer type, a non-null context throws InvalidCastException.
        /// </summary>
        DataContextReader DataSerializerReader.CreateContext(string _context, Dictionary<string, object> _parameters)
        {
            return (DataContextReader)(object)CreateContext(_context, _parameters);
        }

        DataContextReader DataSerializerReader.GetContext(string _context)
        {
            return (DataContextReader)(object)GetContext(_context);
        }

        DataContextWriter DataSerializerWriter.CreateContext(string _context, Dictionary<string, object> _parameters)
        {
            return (DataContextWriter)(object)CreateContext(_context, _parameters);
        }

        DataContextWriter DataSerializerWriter.GetContext(string _context)
        {
            return (DataContextWriter)(object)GetContext(_context);
        }

        #endregion
    }
}
