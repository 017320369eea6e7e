namespace Assets.Scripts.General
{
    /// <summary>
    /// One shared instance of a plain class, made on first use.
    /// </summary>
    public class SingletonObject<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get { return _instance ?? (_instance = new T()); }
        }
    }
}
