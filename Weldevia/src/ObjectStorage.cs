/*
 * Caches objects keyed by their type plus caller-given identity values, and saves them to files
 * through a FileSystem with DataContractSerializer. Put stores in the cache only; Pull looks in
 * the cache first and, on a miss, loads the file or creates a new instance. Flush writes every
 * cached object to its file, and Dispose and ClearCache call Flush, so changes reach the file
 * system only through those calls.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

using Wintellect.PowerCollections;

namespace Weldevia
{
    public class ObjectStorage : IDisposable
    {
        /// <summary>
        /// Keys are lists of identities followed by the type's full name, compared element by
        /// element through EqualityComparer.
        /// </summary>
        private Dictionary<IEnumerable, object> cache;
        private FileSystem fileSystem;

        public ObjectStorage(FileSystem fileSystem)
        {
            Contract.CheckNotNull(fileSystem);

            this.fileSystem = fileSystem;
            this.cache = new Dictionary<IEnumerable, object>(new EqualityComparer());
        }

        /// <summary>
        /// The finalizer does not flush: the file system may already be finalized by then.
        /// </summary>
        ~ObjectStorage()
        {
            Dispose(false);
        }        

        public void Dispose()
        {
            // This object stores only managed resources, 
            // so only Dispose flushes them; the finalizer leaves them alone.

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Flush everything so it will be safe to throw away current instance
            if (disposing)
            {
                Flush();
            }
        }

        public void Put(object obj, params object[] identities)
        {
            Contract.CheckNotNull(obj);
            Contract.CheckNoNullElements(identities);

            // Keyed by the runtime type of obj, while Pull keys by T, so an object put as a
            // derived type is found only by pulling that exact type.
            IEnumerable cacheKey = GetCacheKey(obj.GetType(), identities);

            // Replaces any object already stored under the same key.
            cache[cacheKey] = obj;
        }

        public T Pull<T>(params object[] identities)
        {
            Contract.CheckNoNullElements(identities);

            IEnumerable cacheKey = GetCacheKey(typeof(T), identities);

            if (!cache.ContainsKey(cacheKey))
            {
                // The file name comes from T, which matches the name Flush builds from the stored
                // object's type when that type is exactly T.
                string fileName = GetFileName(typeof(T), cacheKey);
                
                object entity = DeserializeObject(typeof(T), fileName);                
                // The loaded or new instance is cached, so later Pulls with the same key return
                // the same object.
                cache.Add(cacheKey, entity);
            }

            return (T)cache[cacheKey];
        }

        // This method saves all objects stored in cache to files
        public void Flush()
        {
            foreach (KeyValuePair<IEnumerable, object> pair in cache)
            {
                Type type = pair.Value.GetType();

                // One serializer per object, built for its runtime type.
                DataContractSerializer serializer = new DataContractSerializer(type);
                string fileName = GetFileName(type, pair.Key);

                // Passing true creates a missing file; an existing file is emptied by OpenWrite
                // before writing, so no old bytes remain.
                using (Stream stream = fileSystem.OpenWrite(fileName, true))
                {
                    serializer.WriteObject(stream, pair.Value);                    
                }
            }
        }

        public void ClearCache()
        {
            // Flushing first keeps cached changes from being lost when the entries are dropped.
            Flush();
            cache.Clear();
        }

        private object DeserializeObject(Type type, string fileName)
        {
            if (!fileSystem.FileExists(fileName))
            {
                // A missing file yields a fresh instance from the type's parameterless
                // constructor.
                return Activator.CreateInstance(type);
            }

            DataContractSerializer serializer = new DataContractSerializer(type);

            try
            {
                using (Stream stream = fileSystem.OpenRead(fileName))
                {
                    object obj = serializer.ReadObject(stream);

                    // A null result, or one of an unrelated type, is treated like a missing file.
                    if (obj == null || !type.IsAssignableFrom(obj.GetType()))
                    {
                        return Activator.CreateInstance(type);
                    }

                    return obj;
                }
            }
            catch (SerializationException)
            {
                // In case of any serialization problems just recreate instance
                return Activator.CreateInstance(type);                
            }
        }

        private static IEnumerable GetCacheKey(Type type, object[] identities)
        {
            // The collection initializer appends the type name after the identities: Put(obj, "a",
            // 1) for a Foo gives ["a", 1, Foo's full name].
            return new List<object>(identities) { type.FullName };
        }

        private static string GetFileName(Type type, IEnumerable cacheKey)
        {
            // Each element's hash is mixed with those before it, so order counts and equal pairs
            // do not cancel out. A key of the type name alone keeps that name's hash.
            int hashCode = 0;
            foreach (object item in cacheKey)
            {
                hashCode = unchecked(hashCode * 31 + item.GetHashCode());
            }

            return string.Format(CultureInfo.InvariantCulture,
                "{0}.{1}.bin", type.Name, hashCode);
        }

        private class EqualityComparer : IEqualityComparer<IEnumerable>
        {
            #region IEqualityComparer<IEnumerable> Members

            /// <summary>
            /// Two keys are equal only when they hold equal elements in the same order.
            /// </summary>
            public bool Equals(IEnumerable x, IEnumerable y)
            {
                return Algorithms.EqualCollections(Algorithms.TypedAs<object>(x),
                    Algorithms.TypedAs<object>(y));
            }

            public int GetHashCode(IEnumerable obj)
            {
                int code = 0;
                
                foreach (object item in obj)
                {
                    // XOR ignores order, so keys that differ only in order share a hash code, but
                    // Equals still keeps them apart.
                    code ^= item.GetHashCode();
                }

                return code;
            }

            #endregion
        }
    }
}
