namespace utilities
{
    /// <summary>
    /// One shared instance of T per process, made on first use.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
