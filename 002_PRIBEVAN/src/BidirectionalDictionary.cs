using System.Collections.Generic;

/// <summary>
/// A one-to-one map that can be read from either side.
/// </summary>
public class BidirectionalDictionary<TFirst, TSecond>
{
    private readonly Dictionary<TFirst, TSecond> _firstToSecond = new Dictionary<TFirst, TSecond>();
    private readonly Dictionary<TSecond, TFirst> _secondToFirst = new Dictionary<TSecond, TFirst>();

    public IEnumerable<TFirst> Keys
    {
        get { return _firstToSecond.Keys; }
    }

    public IEnumerable<TSecond> Values
    {
        get { return _firstToSecond.Values; }
    }

    /// <summary>
    /// Adds a pair; throws when either side is already mapped.
    /// </summary>
    public void Add(TFirst first, TSecond second)
    {
        if (_secondToFirst.ContainsKey(second))
        {
            throw new System.ArgumentException("Duplicate second value: " + second);
        }
        _firstToSecond.Add(first, second);
        _secondToFirst.Add(second, first);
    }

    /// <summary>
    /// Maps first to second, replacing any pair that held either of them.
    /// </summary>
    public void AddOrUpdate(TFirst first, TSecond second)
    {
        TSecond oldSecond;
        if (_firstToSecond.TryGetValue(first, out oldSecond))
        {
            _secondToFirst.Remove(oldSecond);
        }
        TFirst oldFirst;
        if (_secondToFirst.TryGetValue(second, out oldFirst))
        {
            _firstToSecond.Remove(oldFirst);
        }
        _firstToSecond[first] = second;
        _secondToFirst[second] = first;
    }

    public bool TryGetByFirst(TFirst first, out TSecond second)
    {
        return _firstToSecond.TryGetValue(first, out second);
    }

    public bool TryGetBySecond(TSecond second, out TFirst first)
    {
        return _secondToFirst.TryGetValue(second, out first);
    }

    public void Clear()
    {
        _firstToSecond.Clear();
        _secondToFirst.Clear();
    }

    /// <summary>
    /// A copy of the first-to-second map.
    /// </summary>
    public Dictionary<TFirst, TSecond> GetCopy()
    {
        return new Dictionary<TFirst, TSecond>(_firstToSecond);
    }
}
