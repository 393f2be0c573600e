/*
 * Base for settings that keep an ordered array of indexed entries, implementing the shared list
 * operations on that array. These include add, copy, remove, move, name lookups and index-based
 * access. Subclasses supply CreateNew to build an entry and the Type used in messages and
 * notifications. Each add, remove and move is reported to DataHelper with that Type, and with the
 * affected index where one applies.
 */
namespace Makinom
{
  /// <summary>
  /// Describes a base list settings.
  /// </summary>
  /// <typeparam name="T">The type.</typeparam>
  public abstract class BaseListSettings<T> : BaseSettings where T : BaseIndexData
  {
    #region Public fields

    /// <summary>
    /// The indexable data.
    /// </summary>
    [EditorInfo(hide = true)]
    public T[] data = new T[0];
    #endregion

    #region Public methods

    /// <summary>
    /// Creates a new object.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Returns the created instance.</returns>
    public abstract T CreateNew(string name);

    #region BaseSettings overrides

    public override void SetRealIDs()
    {
      SetRealIDs(data);
    }

    public override int Count
    {
      get
      {
        return data.Length;
      }
    }

    public override BaseData GetSetting(int index)
    {
      return Get(index);
    }

    public override string GetName(int index)
    {
      if (index >= 0 && index < data.Length)
      {
        return data[index].Name;
      }
      else
      {
        // An out-of-range index returns a readable message instead of throwing. For example, index
        // 5 in a three-entry list gives Type followed by "(5) not found".
        return Type + "(" + index + ") not found";
      }
    }

    public override string[] GetNames(bool addIndex)
    {
      string[] names = new string[data.Length];

      for (int i = 0; i < names.Length; ++i)
      {
        if (addIndex)
        {
          // With addIndex the position is prefixed, e.g. entry 2 named "Boss" becomes "2: Boss".
          names[i] = i + ": " + data[i].Name;
        }
        else
        {
          names[i] = data[i].Name;
        }
      }

      return names;
    }

    public override int Add()
    {
      ArrayHelper.Add(ref data, CreateNew("New"));

      DataHelper.Added(Type);

      // The new entry is appended last, so its index is the new length minus one. For example,
      // adding to a three-entry list returns 3.
      return data.Length - 1;
    }

    public override int Copy(int index)
    {
      // The copy is appended at the end, not inserted after its source.
      ArrayHelper.Add(ref data, GetCopy(index));
      
      DataHelper.Added(Type);

      return data.Length - 1;
    }

    /// <summary>
    /// Gets a copy of the setting at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Returns a copy of the setting.</returns>
    public T GetCopy(int index)
    {
      // An out-of-range index still yields a fresh entry with an empty name instead of failing.
      T copy = CreateNew("");

      if (index >= 0 && index < data.Length)
      {
        // Content is transferred by serializing the source with GetData and loading the result
        // into the new entry. RealID is then set to the source's index.
        copy.SetData(data[index].GetData());
        copy.RealID = index;
      }

      return copy;
    }

    public override void Remove(int index)
    {
      ArrayHelper.RemoveAt(ref data, index);

      DataHelper.Removed(Type, index);
    }

    /// <summary>
    /// Gets the setting at the spceified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Returns the setting.</returns>
    public T Get(int index)
    {
      if (index >= 0 && index < Count)
      {
        return data[index];
      }
      else
      {
        // Any out-of-range index falls back to the first entry. With an empty array this line
        // throws, so the list must hold at least one entry.
        return data[0];
      }
    }

    public override void Move(int index, bool down)
    {
      if (down)
      {
        ArrayHelper.MoveDown(ref data, index);
      }
      else
      {
        ArrayHelper.MoveUp(ref data, index);
      }

      // The notification passes the original index together with the direction, so listeners can
      // work out both positions involved.
      DataHelper.Moved(Type, down, index);
    }

    #endregion
    #endregion
  }
}
