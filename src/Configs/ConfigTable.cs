using System.Collections.Generic;

/// <summary>
/// Shared static table of one config class, keyed by each row's Id.
/// </summary>
public abstract class ConfigTable<T> where T : ConfigTable<T>
{
    private static Dictionary<int, T> _table = new Dictionary<int, T>();

    public int Id;

    /// <summary>
    /// Replaces the table with the given rows; the Deserializer calls it.
    /// </summary>
    public static void Fill(IEnumerable<T> rows)
    {
        _table = new Dictionary<int, T>();
        foreach (T row in rows)
        {
            _table.Add(row.Id, row);
        }
    }

    public static T Get(int id)
    {
        return _table[id];
    }

    public static Dictionary<int, T> GetDictionary()
    {
        return _table;
    }

    public static int[] GetKeys()
    {
        int[] keys = new int[_table.Count];
        _table.Keys.CopyTo(keys, 0);
        return keys;
    }

    public static Dictionary<int, T>.ValueCollection GetValues()
    {
        return _table.Values;
    }
}
