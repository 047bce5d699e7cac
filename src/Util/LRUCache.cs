/*
 * A least-recently-used cache of bounded size. A dictionary maps each key to its node in a linked
 * list kept in use order, oldest first and newest last, so each lookup, move or eviction touches
 * one node. Every public member takes the monitor lock, and misses can be filled through a
 * factory.
 */
using System.Collections.Generic;
namespace Util
{

    public class LRUCache<K, V>
    {
        /// <summary>
        /// Called on a miss to build the value, which is then stored through Add while the lock is
        /// still held.
        /// </summary>
        public delegate V ItemFactory(K key);
        private int capacity;

        private Dictionary<K, LinkedListNode<Node<K, V>>> cacheMap = new Dictionary<K, LinkedListNode<Node<K, V>>>();
        private LinkedList<Node<K, V>> lruList = new LinkedList<Node<K, V>>();

        private System.Object monitor = new System.Object();

        public LRUCache(int capacity)
        {
            this.capacity = capacity;
        }

        public int Size { get { lock (monitor) { return cacheMap.Count; } } }

        public V Get(K key)
        {
            return Get(key, null);
        }

        public V Get(K key, ItemFactory f)
        {
            lock (monitor)
            {
                if (!cacheMap.ContainsKey(key))
                {
                    // Without a factory, a miss returns default(V) and stores nothing.
                    return f != null ? Add(key, f(key)) : default(V);
                }
                LinkedListNode<Node<K, V>> node = cacheMap[key];
                V val = node.Value.value;
                // Moving the node to the end marks it as the most recently used.
                lruList.Remove(node);
                lruList.AddLast(node);
                return val;
            }
        }

        public V Add(K key, V val)
        {
            lock (monitor)
            {
                LinkedListNode<Node<K, V>> node;
                if (cacheMap.TryGetValue(key, out node))
                {
                    // An existing key keeps its node: it is unlinked here, updated, and relinked
                    // at the end below, without counting against capacity.
                    lruList.Remove(node);
                    node.Value.value = val;
                }
                else
                {
                    // A full cache evicts the list head. Example with capacity 2: add a, add b,
                    // get a, add c; b is now the oldest and is removed.
                    if (cacheMap.Count >= capacity)
                    {
                        LinkedListNode<Node<K, V>> first = lruList.First;
                        lruList.RemoveFirst();
                        cacheMap.Remove(first.Value.key);
                    }
                    Node<K, V> cachedObj = new Node<K, V>(key, val);
                    node = new LinkedListNode<Node<K, V>>(cachedObj);
                    cacheMap.Add(key, node);
                }

                lruList.AddLast(node);
                return node.Value.value;
            }
        }
    }

    /// <summary>
    /// List entry that keeps its key so eviction can remove the matching dictionary entry.
    /// </summary>
    class Node<K, V>
    {
        public K key;
        public V value;

        public Node(K k, V v) { key = k; value = v; }
    }
}
