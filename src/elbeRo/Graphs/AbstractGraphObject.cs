namespace elbeRo.Graphs
{
    using UnityEngine;

    /// <summary>
    /// Base of every graph element (graphs, nodes, transitions, actions and conditions): an
    /// instantiable asset object with a guid that survives cloning, so a clone keeps the guid of
    /// the object it was copied from.
    /// </summary>
    public abstract class AbstractGraphObject : ScriptableObject, IGraphObject
    {
        [SerializeField]
        [HideInInspector]
        private string guid;

        public string Guid
        {
            get { return guid; }
        }

        public int GuidHash
        {
            get { return GraphUtilities.StringToHash(guid); }
        }

        public abstract IGraphController Controller { get; }

        //----------------------------------------------------------------------
        public void InitGuid()
        {
            guid = System.Guid.NewGuid().ToString();
        }

        //----------------------------------------------------------------------
        protected virtual void OnEnable()
        {
            // A fresh object gets its guid here; a clone arrives with the copied one.
            if (string.IsNullOrEmpty(guid))
                InitGuid();
        }
    }
}
