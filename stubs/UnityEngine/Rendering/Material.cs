// Stand-in for UnityEngine.Material and the Substance ProceduralMaterial (part of the plain Unity engine
// stand-in, see README): materials store the colours and floats set on them; substances have nothing to bake.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [Serializable]
        class Property
        {
            public string Name;
            public Color Color;
            public float Float;
        }

        [SerializeField] List<Property> m_Properties = new List<Property>();

        /// <summary>
        /// This makes a material with no shader, which Unity does not allow: its public
        /// constructors take a Shader or a Material.
        /// </summary>
        public Material()
        {
        }

        public Material(Material _source)
        {
            name = _source.name;
            foreach (Property p in _source.m_Properties)
            {
                m_Properties.Add(new Property { Name = p.Name, Color = p.Color, Float = p.Float });
            }
        }

        Property Find(string _name, bool _create)
        {
            Property p = m_Properties.Find(x => x.Name == _name);
            if (p == null && _create)
            {
                p = new Property { Name = _name, Color = Color.white };
                m_Properties.Add(p);
            }
            return p;
        }

        public void SetColor(string _name, Color _value)
        {
            Find(_name, true).Color = _value;
        }

        public Color GetColor(string _name)
        {
            Property p = Find(_name, false);
            return p != null ? p.Color : Color.white;
        }

        public void SetFloat(string _name, float _value)
        {
            Find(_name, true).Float = _value;
        }

        public float GetFloat(string _name)
        {
            Property p = Find(_name, false);
            return p != null ? p.Float : 0f;
        }
    }

    public enum ProceduralProcessorUsage
    {
        Unsupported,
        One,
        Half,
        All
    }

    public class ProceduralMaterial : Material
    {
        public static ProceduralProcessorUsage substanceProcessorUsage = ProceduralProcessorUsage.One;

        // nothing is cached, and a rebuild finishes at once
        public bool isCachedDataAvailable
        {
            get { return false; }
        }

        public bool isProcessing
        {
            get { return false; }
        }

        public void RebuildTextures()
        {
        }

        /// <summary>
        /// This is always empty in this stub, while Unity returns the textures the substance has
        /// generated.
        /// </summary>
        public Texture[] GetGeneratedTextures()
        {
            return new Texture[0];
        }
    }
}
