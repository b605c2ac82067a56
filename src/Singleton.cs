/*
 * Gives one shared instance of a plain class: the first GetSingleton call makes it and every
 * later call returns that same object (ViewManager, PlayerInfo, ModuleManager, ...).
 */
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
