using System.Collections.Generic;

using Wintellect.PowerCollections;

namespace Weldevia.NAntWizard.Core.ProjectDomain {
	/// <summary>
	/// Keys use Property reference equality, so two Property objects with the same name are stored
	/// as separate entries.
	/// </summary>
	public class PropertyValueDictionary : DictionaryBase<Property, string> {
		private Dictionary<Property, string> map = new Dictionary<Property, string>();

		public override void Clear() {
			map.Clear();
		}

		public override bool Remove(Property key) {
			return map.Remove(key);
		}

		public override bool TryGetValue(Property key, out string value) {
			return map.TryGetValue(key, out value);
		}

		public override int Count {
			get { return map.Count; }
		}

		public override IEnumerator<KeyValuePair<Property, string>> GetEnumerator() {
			return map.GetEnumerator();
		}

		// NOTE: Be careful if you have equal Property keys (with the same name). Indexer without key object will
		//       always work with the first pair that was found. So, if your dictionary have equal keys, pairs with
		//       these keys will be shadowed each other
		public override string this[Property key] {
			get { return map[key]; }
			set { map[key] = value; }
		}

		/// <summary>
		/// The lookup by name is a linear scan. The setter only updates an existing key and throws
		/// KeyNotFoundException instead of adding one.
		/// </summary>
		public string this[string key] {
			get {
				foreach (var pair in map) {
					if (pair.Key.Name == key) {
						return pair.Value;
					}
				}
				throw new KeyNotFoundException();
			}
			set {
				foreach (var pair in map) {
					if (pair.Key.Name == key) {
						map[pair.Key] = value;
						return;
					}
				}
				throw new KeyNotFoundException();
			}
		}

		public override bool Equals(object obj) {
			return Equals(obj as PropertyValueDictionary);
		}

		public bool Equals(PropertyValueDictionary dict) {
			if (dict == null)
				return false;
			// Two dictionaries are equal when they hold the same key/value pairs, in any order.
			return Algorithms.EqualSets(map, dict.map);
		}

		public override int GetHashCode() {
			// This hash code is reference based, so dictionaries that compare equal can still have
			// different hashes.
			return map.GetHashCode();
		}
	}
}
