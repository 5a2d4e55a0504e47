// Stand-in for Wintellect.PowerCollections (no registry serves it): the members that the project
// calls, written from those calls on top of the framework's own collections.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections {
	/// <summary>Unordered collection of distinct items.</summary>
	[Serializable]
	public class Set<T> : ICollection<T> {
		private readonly HashSet<T> items;

		public Set() {
			items = new HashSet<T>();
		}

		public Set(IEnumerable<T> collection) {
			items = new HashSet<T>(collection);
		}

		public int Count {
			get { return items.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public bool Add(T item) {
			return items.Add(item);
		}

		void ICollection<T>.Add(T item) {
			items.Add(item);
		}

		public void AddMany(IEnumerable<T> collection) {
			items.UnionWith(collection);
		}

		public bool Contains(T item) {
			return items.Contains(item);
		}

		public bool Remove(T item) {
			return items.Remove(item);
		}

		public void Clear() {
			items.Clear();
		}

		public IEnumerable<T> FindAll(Predicate<T> predicate) {
			List<T> result = new List<T>();
			foreach (T item in items) {
				if (predicate(item))
					result.Add(item);
			}
			return result;
		}

		public T[] ToArray() {
			T[] result = new T[items.Count];
			items.CopyTo(result);
			return result;
		}

		public void CopyTo(T[] array, int arrayIndex) {
			items.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	/// <summary>Base for lists: a subclass gives Count, the indexer, Insert, RemoveAt and Clear.</summary>
	[Serializable]
	public abstract class ListBase<T> : IList<T> {
		public abstract int Count { get; }
		public abstract T this[int index] { get; set; }
		public abstract void Insert(int index, T item);
		public abstract void RemoveAt(int index);
		public abstract void Clear();

		public bool IsReadOnly {
			get { return false; }
		}

		public virtual void Add(T item) {
			Insert(Count, item);
		}

		public virtual int IndexOf(T item) {
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 0; i < Count; ++i) {
				if (comparer.Equals(this[i], item))
					return i;
			}
			return -1;
		}

		public virtual bool Contains(T item) {
			return IndexOf(item) >= 0;
		}

		public virtual bool Remove(T item) {
			int index = IndexOf(item);
			if (index < 0)
				return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>The first item that matches, or the default value when none does.</summary>
		public virtual T Find(Predicate<T> predicate) {
			foreach (T item in this) {
				if (predicate(item))
					return item;
			}
			return default(T);
		}

		/// <summary>
		/// This stub checks no arguments: once Count is above zero, a null array, a negative index
		/// or too little room ends in NullReferenceException or IndexOutOfRangeException from the
		/// loop, unlike PowerCollections, which checks first and throws ArgumentNullException,
		/// ArgumentOutOfRangeException or ArgumentException.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex) {
			for (int i = 0; i < Count; ++i)
				array[arrayIndex + i] = this[i];
		}

		public virtual IEnumerator<T> GetEnumerator() {
			for (int i = 0; i < Count; ++i)
				yield return this[i];
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	/// <summary>Base for dictionaries: a subclass gives the indexer, TryGetValue, Remove, Clear,
	/// Count and the enumerator.</summary>
	[Serializable]
	public abstract class DictionaryBase<TKey, TValue> : IDictionary<TKey, TValue> {
		public abstract void Clear();
		public abstract bool Remove(TKey key);
		public abstract bool TryGetValue(TKey key, out TValue value);
		public abstract int Count { get; }
		public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

		public virtual TValue this[TKey key] {
			get {
				TValue value;
				if (!TryGetValue(key, out value))
					throw new KeyNotFoundException();
				return value;
			}
			set { throw new NotSupportedException(); }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public virtual void Add(TKey key, TValue value) {
			if (ContainsKey(key))
				throw new ArgumentException("The key was already present in the dictionary.");
			this[key] = value;
		}

		public virtual bool ContainsKey(TKey key) {
			TValue value;
			return TryGetValue(key, out value);
		}

		public ICollection<TKey> Keys {
			get {
				List<TKey> keys = new List<TKey>();
				foreach (KeyValuePair<TKey, TValue> pair in this)
					keys.Add(pair.Key);
				return keys;
			}
		}

		public ICollection<TValue> Values {
			get {
				List<TValue> values = new List<TValue>();
				foreach (KeyValuePair<TKey, TValue> pair in this)
					values.Add(pair.Value);
				return values;
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) {
			Add(item.Key, item.Value);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) {
			TValue value;
			return TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) {
			return ((ICollection<KeyValuePair<TKey, TValue>>)this).Contains(item) && Remove(item.Key);
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
			foreach (KeyValuePair<TKey, TValue> pair in this)
				array[arrayIndex++] = pair;
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	public static class Algorithms {
		/// <summary>True when both hold the same distinct items, in any order.</summary>
		public static bool EqualSets<T>(IEnumerable<T> collection1, IEnumerable<T> collection2) {
			return new HashSet<T>(collection1).SetEquals(collection2);
		}

		/// <summary>True when both hold equal items in the same order.</summary>
		public static bool EqualCollections<T>(IEnumerable<T> collection1, IEnumerable<T> collection2) {
			using (IEnumerator<T> e1 = collection1.GetEnumerator())
			using (IEnumerator<T> e2 = collection2.GetEnumerator()) {
				EqualityComparer<T> comparer = EqualityComparer<T>.Default;
				while (true) {
					bool more1 = e1.MoveNext();
					if (more1 != e2.MoveNext())
						return false;
					if (!more1)
						return true;
					if (!comparer.Equals(e1.Current, e2.Current))
						return false;
				}
			}
		}

		public static T[] ToArray<T>(IEnumerable<T> collection) {
			return new List<T>(collection).ToArray();
		}

		public static IEnumerable<T> TypedAs<T>(IEnumerable untypedCollection) {
			foreach (object item in untypedCollection)
				yield return (T)item;
		}

		public static IEnumerable<TDest> Convert<TSource, TDest>(IEnumerable<TSource> sourceCollection, Converter<TSource, TDest> converter) {
			foreach (TSource item in sourceCollection)
				yield return converter(item);
		}
	}
}
