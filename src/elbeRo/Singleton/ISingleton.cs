namespace elbeRo.Singleton
{
    /// <summary>
    /// Marks a class that exists once, behind a static Instance.
    /// </summary>
    public interface ISingleton
    {
    }
}
