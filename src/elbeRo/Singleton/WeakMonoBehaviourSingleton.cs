namespace elbeRo.Singleton
{
    /// <summary>
    /// A singleton that belongs to its scene: the newest one takes the place, and it is not
    /// kept across scene loads (a level's dolphin, its camera).
    /// </summary>
    public abstract class WeakMonoBehaviourSingleton<T> : MonoBehaviourSingleton<T> where T : UnityEngine.MonoBehaviour, ISingleton
    {
        protected override bool DoNotDestroyOnLoad
        {
            get { return false; }
        }

        protected override bool ReplacesExistingInstance
        {
            get { return true; }
        }
    }
}
