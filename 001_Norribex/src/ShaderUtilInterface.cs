/*
 * Reaches the static methods of a type named ShaderUtil by reflection and uses them to list, read
 * and write a material's shader properties by index. The static constructor fills the Methods
 * table once. Call looks a method up by name and invokes it with no instance. The Material
 * extensions pass material.shader to Call, then use the returned property name and kind to pick
 * the matching typed getter or setter on the Material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Norribex {
    public static class ShaderUtilInterface {
        /// <summary>
        /// Cast directly from the integer ShaderUtil returns, so the member order must match those
        /// values (Color is 0, TexEnv is 4).
        /// </summary>
        public enum ShaderPropertyType {
            Color,
            Vector,
            Float,
            Range,
            TexEnv
        }

        public static readonly Dictionary<string, MethodInfo> Methods;

        /// <summary>
        /// Takes the first loaded assembly containing a type with that simple name. If none is
        /// found, the table stays empty and every Call throws KeyNotFoundException.
        /// </summary>
        static ShaderUtilInterface() {
            Methods = new Dictionary<string, MethodInfo>();
            var shaderUtilAssembly =
                AppDomain.CurrentDomain.GetAssemblies()
                         .FirstOrDefault(a => GetLoadableTypes(a)
                                               .Any(t => t.Name == "ShaderUtil"));
            if (shaderUtilAssembly == null)
                return;
            var shaderUtil =
                GetLoadableTypes(shaderUtilAssembly)
                                  .FirstOrDefault(t => t.Name == "ShaderUtil");
            if (shaderUtil == null)
                return;
            MethodInfo[] methodInfos =
                shaderUtil.GetMethods(BindingFlags.NonPublic |
                                      BindingFlags.Public | BindingFlags.Static);
            // Keyed by name only, so among overloads the last one listed replaces the earlier
            // ones.
            for (int i = 0; i < methodInfos.Length; i++) {
                MethodInfo methodInfo = methodInfos[i];
                Methods[methodInfo.Name] = methodInfo;
            }
        }

        /// <summary>
        /// When some types fail to load, keeps the ones that did, so one broken assembly does not
        /// abort the search.
        /// </summary>
        private static Type[] GetLoadableTypes(Assembly assembly) {
            try {
                return assembly.GetTypes();
            } catch (ReflectionTypeLoadException e) {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>
        /// Collects one entry per texture property, in property order; an unassigned slot adds
        /// null.
        /// </summary>
        public static List<Texture> GetTextures(this Material shader) {
            var list = new List<Texture>();
            int count = shader.GetPropertyCount();
            for (int i = 0; i < count; i++) {
                if (shader.GetPropertyType(i) == ShaderPropertyType.TexEnv) {
                    list.Add((Texture)shader.GetProperty(i));
                }
            }
            return list;
        }

        public static int GetPropertyCount(this Material shader) {
            return Call<int>("GetPropertyCount", shader.shader);
        }

        public static ShaderPropertyType GetPropertyType(this Material shader, int index) {
            return
                (ShaderPropertyType)
                Call<int>("GetPropertyType", shader.shader, index);
        }

        public static string GetPropertyName(this Material shader, int index) {
            return Call<string>("GetPropertyName", shader.shader, index);
        }

        /// <summary>
        /// value is unboxed to the exact type for the property kind, so a boxed double for a Float
        /// or Range property throws InvalidCastException. A kind outside the enum is ignored.
        /// </summary>
        public static void SetProperty(this Material material, int index, object value) {
            string name = GetPropertyName(material, index);
            switch (GetPropertyType(material, index)) {
                case ShaderPropertyType.Color:
                    material.SetColor(name, (Color)value);
                    break;
                case ShaderPropertyType.Vector:
                    material.SetVector(name, (Vector4)value);
                    break;
                case ShaderPropertyType.Float:
                case ShaderPropertyType.Range:
                    material.SetFloat(name, (float)value);
                    break;
                case ShaderPropertyType.TexEnv:
                    material.SetTexture(name, (Texture)value);
                    break;
            }
        }

        /// <summary>
        /// Returns the value boxed, or null for a kind outside the enum.
        /// </summary>
        public static object GetProperty(this Material material, int index) {
            string name = GetPropertyName(material, index);
            switch (GetPropertyType(material, index)) {
                case ShaderPropertyType.Color:
                    return material.GetColor(name);
                case ShaderPropertyType.Vector:
                    return material.GetVector(name);
                case ShaderPropertyType.Float:
                case ShaderPropertyType.Range:
                    return material.GetFloat(name);
                case ShaderPropertyType.TexEnv:
                    return material.GetTexture(name);
            }
            return null;
        }

        /// <summary>
        /// The parameters must match the reflected signature in count and type, or Invoke throws.
        /// </summary>
        public static T Call<T>(string name, params object[] parameters) {
            return (T)Methods[name].Invoke(null, parameters);
        }
    }
}
