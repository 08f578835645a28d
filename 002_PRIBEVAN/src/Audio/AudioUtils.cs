/*
 * Finds public types in every loaded assembly that derive from a class or implement an interface.
 * Assemblies whose full name starts with any of the given prefixes are skipped. Results follow the
 * AppDomain's assembly order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PRIBEVAN;

namespace Audio
{
    public static class AudioUtils
    {
        public static List<Type> GetAllDerivedClasses(this Type type)
        {
            return type.GetAllDerivedClasses(new string[0]);
        }
        public static List<Type> GetAllDerivedClasses(this Type type, string[] excludeAssemblies)
        {
            var derivedTypes = new List<Type>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                bool shouldExclude = false;
                foreach(var excludePath in excludeAssemblies)
                {
                    // Matching is by prefix of the full name, so "UnityEngine" also excludes
                    // "UnityEngine.CoreModule" and similar assemblies.
                    if(a.GetName().FullName.StartsWith(excludePath))
                    {
                        shouldExclude = true;
                        break;
                    }
                }
                if (shouldExclude)
                {
                    continue;
                }

                if (type.IsInterface)
                {
                    foreach (var t in a.GetExportedTypes())
                    {
                        // GetInterfaces includes inherited interfaces, so abstract classes and
                        // interfaces that extend the target also match.
                        foreach (var it in t.GetInterfaces())
                        {
                            if (type == it)
                            {
                                derivedTypes.Add(t);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var t in a.GetExportedTypes())
                    {
                        // IsSubclassOf is strict, so the base type itself is not added, while
                        // abstract subclasses are.
                        if (t.IsSubclassOf(type))
                        {
                            derivedTypes.Add(t);
                        }
                    }
                }
            }
            return derivedTypes;
        }
    }
}
