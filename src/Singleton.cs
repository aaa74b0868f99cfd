/// <summary>
/// Creates a T on the first read of instance and returns that same object on later reads.
/// </summary>
public class Singleton<T> where T : new()
{
	protected Singleton()
    {

    }

    private static T _g_instance;

    public static T instance
    {
        get
        {
            if (null == _g_instance)
            {
                _g_instance = new T();
            }
            return _g_instance;
        }
    }

}
