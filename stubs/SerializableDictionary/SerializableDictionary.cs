// Stand-in for the SerializableDictionary helper: a Dictionary marked for saving; nothing here saves
// assets, so it needs no key/value lists.
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
