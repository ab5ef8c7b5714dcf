/*
 * Stores objects in PlayerPrefs as Base64 text of BinaryFormatter output and reads them back
 * through a binder that resolves only allowed types.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

internal static class PlayerPrefsSerializer {
    private static readonly BinaryFormatter formatter = new BinaryFormatter { Binder = new RestrictedBinder() };
    internal static void Save(string key, object item) {
        using (var stream = new MemoryStream()) {
            formatter.Serialize(stream, item);
            byte[] bytes = stream.ToArray();
            string itemSer = Convert.ToBase64String(bytes);
            PlayerPrefs.SetString(key, itemSer);
        }
    }

    /// <summary>
    /// A missing key yields default(T); data of another type fails at the cast.
    /// </summary>
    internal static T Load<T>(string key) {
        if (!PlayerPrefs.HasKey(key)) {
            return default(T);
        }
        string itemSer = PlayerPrefs.GetString(key);
        byte[] bytes = Convert.FromBase64String(itemSer);
        T item;
        using (var stream = new MemoryStream(bytes)) {
            item = (T)formatter.Deserialize(stream);
        }
        return item;
    }

    private sealed class RestrictedBinder : SerializationBinder {
        /// <summary>
        /// A type name that cannot be resolved or is not allowed raises SerializationException,
        /// which stops deserialization.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type)) {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Arrays are judged by element type and generics by each argument, and delegates are
        /// refused. Other types must come from the core library, the assembly holding System.Linq,
        /// or this program's assembly. For example, List&lt;int&gt; passes, but a list of Vector3
        /// fails on its argument.
        /// </summary>
        private static bool IsAllowed(Type type) {
            if (type.IsArray) {
                return IsAllowed(type.GetElementType());
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder") {
                return false;
            }
            if (type.Assembly != typeof(object).Assembly && type.Assembly != typeof(System.Linq.Enumerable).Assembly
                && type.Assembly != typeof(PlayerPrefsSerializer).Assembly) {
                return false;
            }
            if (type.IsGenericType) {
                foreach (Type argument in type.GetGenericArguments()) {
                    if (!IsAllowed(argument)) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
