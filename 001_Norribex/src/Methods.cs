/*
 * Reflection helpers that find a method by delegate signature and build delegates bound to one
 * object but aimed at a chosen base-class body. The CreateBase methods resolve a public method or
 * property accessor on base_type and take its raw function pointer. They then build the delegate
 * through its (object, IntPtr) constructor, so a call runs that exact body instead of dispatching
 * to an override. The EmptyMethod overloads are no-op targets for delegates of zero to three
 * arguments.
 */
using System;
using System.Reflection;

namespace Norribex {
    public static class Methods {
        public static void EmptyMethod() { }
        public static void EmptyMethod<A0>(A0 a0) { }
        public static void EmptyMethod<A0, A1>(A0 a0, A1 a1) { }
        public static void EmptyMethod<A0, A1, A2>(A0 a0, A1 a1, A2 a2) { }

        /// <summary>
        /// Reads parameter and return types from the delegate's Invoke method, e.g. Func&lt;int,
        /// string&gt; asks for method_name(int) returning string. A match that is not static, or
        /// whose return type differs, gives null.
        /// </summary>
        public static MethodInfo GetMethod(this Type class_type, string method_name, Type delegate_type) {
            var info       = delegate_type.GetMethod("Invoke");
            var parameters = info.GetParameters();
            var args       = new Type[parameters.Length];
            for (int i = 0; i < parameters.Length; i++) {
                args[i] = parameters[i].ParameterType;
            }
            MethodInfo method = class_type.GetMethod(method_name, args);
            if (method == null)
                return null;
            if (method.IsStatic == false)
                return null;
            if (info.ReturnType != method.ReturnType)
                return null;
            return method;
        }

        /// <summary>
        /// Returns null for a missing or abstract method, and for an inherited one when
        /// allow_ancestor is false. T must be a delegate type whose signature fits the method;
        /// this_object becomes the bound instance.
        /// </summary>
        public static T CreateBaseMethod<T>(object this_object, Type base_type, string method_name, bool allow_ancestor) where T : class {
            MethodInfo  base_method   = base_type.GetMethod(method_name);
            if (base_method == null || base_method.IsAbstract)
                return null;
            if (allow_ancestor == false && base_method.DeclaringType != base_type)
                return null;
            IntPtr      base_ptr      = base_method.MethodHandle.GetFunctionPointer();
            T           base_delegate = (T)Activator.CreateInstance(typeof(T), this_object, base_ptr);
            return base_delegate;
        }

        public static Func<T> CreateBasePropertyGet<T>(object this_object, Type base_type, string property_name, bool allow_ancestor) {
            PropertyInfo property = base_type.GetProperty(property_name);
            if (property == null)
                return null;
            // GetGetMethod returns only a public getter, so a property with a non-public getter or
            // none gives null.
            MethodInfo  base_method   = property.GetGetMethod();
            if (base_method == null || base_method.IsAbstract)
                return null;
            if (allow_ancestor == false && base_method.DeclaringType != base_type)
                return null;
            IntPtr      base_ptr      = base_method.MethodHandle.GetFunctionPointer();
            Func<T>     base_delegate = (Func<T>)Activator.CreateInstance(typeof(Func<T>), this_object, base_ptr);
            return base_delegate;
        }

        public static Action<T> CreateBasePropertySet<T>(object this_object, Type base_type, string property_name, bool allow_ancestor) {
            PropertyInfo property = base_type.GetProperty(property_name);
            if (property == null)
                return null;
            // Likewise only a public setter is found.
            MethodInfo  base_method   = property.GetSetMethod();
            if (base_method == null || base_method.IsAbstract)
                return null;
            if (allow_ancestor == false && base_method.DeclaringType != base_type)
                return null;
            IntPtr      base_ptr      = base_method.MethodHandle.GetFunctionPointer();
            Action<T>   base_delegate = (Action<T>)Activator.CreateInstance(typeof(Action<T>), this_object, base_ptr);
            return base_delegate;
        }
    }
}
