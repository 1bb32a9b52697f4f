// Part of the headless UnityEngine stand-in (no Unity counterpart): per-type reflection cache of Unity messages and serialized fields.
#pragma warning disable SYSLIB0050 // Unity's rules follow [Serializable]/[NonSerialized]
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class TypeData
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, TypeData> cache = new Dictionary<Type, TypeData>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        public MethodInfo OnApplicationPause, OnApplicationFocus, OnApplicationQuit, OnMouseDown, OnMouseUp;
        public bool Ticks;
        public Type[] Required;
        /// <summary>Public or [SerializeField] instance fields, not readonly nor [NonSerialized], base classes first.</summary>
        public FieldInfo[] Fields;

        public static TypeData Get(Type type)
        {
            if (cache.TryGetValue(type, out TypeData td))
            {
                return td;
            }
            td = new TypeData();
            td.Awake = Find(type, "Awake");
            td.OnEnable = Find(type, "OnEnable");
            td.Start = Find(type, "Start");
            td.Update = Find(type, "Update");
            td.FixedUpdate = Find(type, "FixedUpdate");
            td.LateUpdate = Find(type, "LateUpdate");
            td.OnDisable = Find(type, "OnDisable");
            td.OnDestroy = Find(type, "OnDestroy");
            td.OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
            td.OnApplicationFocus = Find(type, "OnApplicationFocus", typeof(bool));
            td.OnApplicationQuit = Find(type, "OnApplicationQuit");
            td.OnMouseDown = Find(type, "OnMouseDown");
            td.OnMouseUp = Find(type, "OnMouseUp");
            td.Ticks = td.Start != null || td.Update != null || td.FixedUpdate != null || td.LateUpdate != null;

            var required = new List<Type>();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && !required.Contains(rc.m_Type0))
                {
                    required.Add(rc.m_Type0);
                }
            }
            td.Required = required.ToArray();

            var chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            var fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized)
                    {
                        fields.Add(f);
                    }
                }
            }
            td.Fields = fields.ToArray();
            cache[type] = td;
            return td;
        }

        /// <summary>The engine classes whose own members are bookkeeping, not user data or messages.</summary>
        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
        }

        /// <summary>Most-derived declaration wins, whatever its accessibility.</summary>
        private static MethodInfo Find(Type type, string name, params Type[] args)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>SendMessage target: a method with that name taking no or one parameter, the parameterless one first.</summary>
        public static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            MethodInfo best = null;
            for (Type t = type; t != null && !IsEngineBase(t) && best == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != name || n > 1 || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    if (best == null || n == 0)
                    {
                        best = m;
                    }
                }
            }
            messages[(type, name)] = best;
            return best;
        }

        /// <summary>Whether Unity's serializer would store a field of this type.</summary>
        public static bool IsSerializable(Type t)
        {
            if (serializable.TryGetValue(t, out bool ok))
            {
                return ok;
            }
            if (t.IsPrimitive)
            {
                ok = t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            else if (t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
            {
                ok = true;
            }
            else if (t.IsArray)
            {
                Type e = t.GetElementType();
                ok = t.GetArrayRank() == 1 && !IsCollection(e) && IsSerializable(e);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                ok = !IsCollection(e) && IsSerializable(e);
            }
            else
            {
                ok = IsPlainSerializable(t);
            }
            serializable[t] = ok;
            return ok;
        }

        /// <summary>A [Serializable] class or struct of the game or the stand-ins (not a BCL type such as DateTime).</summary>
        public static bool IsPlainSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        }

        private static bool IsCollection(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        public static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
