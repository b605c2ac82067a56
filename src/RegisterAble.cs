/*
 * A keyed store of registered values. Registering a key again replaces its value, so the modules
 * that GameManager registers on every scene load replace the ones of the scene before.
 */
using System.Collections.Generic;

public class RegisterAble<K, V>
{
    private readonly Dictionary<K, V> registered = new Dictionary<K, V>();

    public void Register(K key, V value)
    {
        registered[key] = value;
    }

    public void UnRegister(K key)
    {
        registered.Remove(key);
    }

    /// <summary>
    /// The value registered under key, or the type's default (null) when nothing is.
    /// </summary>
    public V GetByKey(K key)
    {
        V value;
        if (registered.TryGetValue(key, out value))
        {
            return value;
        }
        return default(V);
    }
}
