using System;

using UnityEngine;

namespace AlgoLib
{
    // Struct used to associate a key-value pair in the trie.
    public struct TrieEntry<TValue>
    {
        /// <summary>
        /// Chains to this() so the struct is zeroed before the auto-property setters run, as C#
        /// requires in a struct constructor.
        /// </summary>
        public TrieEntry(string key, TValue value)
            : this()
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }
        public TValue Value { get; private set; }

        public override string ToString()
        {
            return String.Format("[{0}, {1}]", Key, Value);
        }
    }

}
