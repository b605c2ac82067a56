/*
 * Base of the data modules that ModuleManager holds. Each module is registered under GetName (the
 * names in DataNames) and builds its data from the tables once, when it is made, through Load.
 * GameManager makes new modules on every scene load; what a module keeps per world (buy counts,
 * quest states) is read from PlayerPrefs under the current scene's keys, so it is never stale.
 */
using LocalModels;

public abstract class DataModule
{
    protected DataModule()
    {
        Load();
    }

    public abstract string GetName();

    /// <summary>
    /// Builds the module's data from its tables. Runs in the base constructor, after the
    /// subclass's field initialisers.
    /// </summary>
    protected abstract void Load();

    /// <summary>
    /// The shared cache of data tables.
    /// </summary>
    protected static LocalModelManager Tables
    {
        get { return Singleton<LocalModelManager>.GetSingleton(); }
    }
}
