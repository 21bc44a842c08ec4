// Stand-in for Unity's Renderer: materials and bounds, no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] _materials = new Material[0];

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                if (_materials.Length == 0)
                {
                    _materials = new Material[1];
                }
                _materials[0] = value;
            }
        }

        /// <summary>The first material, first copied for this renderer alone if it is still shared.</summary>
        public Material material
        {
            get { return _materials.Length > 0 ? Own(0) : null; }
        }

        /// <summary>All materials, each copied for this renderer alone if still shared.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])_materials.Clone();
            }
        }

        /// <summary>With no meshes here, a point at the transform's position.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        private Material Own(int index)
        {
            Material m = _materials[index];
            if (m != null && m.owner != this)
            {
                m = new Material(m) { name = m.name + " (Instance)" };
                m.owner = this;
                _materials[index] = m;
            }
            return m;
        }
    }
}
