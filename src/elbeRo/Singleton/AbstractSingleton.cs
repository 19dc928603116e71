namespace elbeRo.Singleton
{
    /// <summary>
    /// A plain C# singleton, created on first use.
    /// </summary>
    public abstract class AbstractSingleton<T> : ISingleton where T : class, new()
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new T();
                }
                return s_instance;
            }
        }
    }
}
