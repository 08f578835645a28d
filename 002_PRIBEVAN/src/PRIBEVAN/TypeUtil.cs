/*
 * Reflection helpers for finding types by name, by base type or by attribute, and for finding
 * components that implement an interface. Most type searches walk every assembly loaded in the
 * current AppDomain and test each type in turn, so they cost time linear in the number of loaded
 * types, and name lookups return the first match in assembly order. GetCachedDerivedTypes builds
 * on GetTypesAssignableFrom and fills caches owned by the caller. The interface helpers scan the
 * MonoBehaviour components of GameObjects and cast the matching ones to T. The Find variants first
 * gather every active GameObject through FindObjectsOfType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace PRIBEVAN
{
	public static class TypeUtil
	{

		/// <summary>
		/// Strips everything up to and including the last dot of the ToString form, e.g.
		/// "System.Collections.ArrayList" becomes "ArrayList".
		/// </summary>
		public static string GetUnqualifiedTypeName<Type>() where Type : class
		{
			string pureType = typeof(Type).ToString();

			if (pureType.Contains("."))
				return pureType.Remove(0, pureType.LastIndexOf(".") + 1);

			return pureType;
		}

		/// <summary>
		/// Applies the same last-dot rule to a Type instance; a type with no dot in its name comes
		/// back unchanged.
		/// </summary>
		public static string GetUnqualifiedTypeName(Type type)
		{
			string pureType = type.ToString();

			if (pureType.Contains("."))
				return pureType.Remove(0, pureType.LastIndexOf(".") + 1);

			return pureType;
		}

		/// <summary>
		/// Works on any string: "A.B.C" gives "C", and a string with no dot is returned as is. A
		/// null string throws at Contains.
		/// </summary>
		public static string GetUnqualifiedTypeName(string qualifiedType)
		{
			if (qualifiedType.Contains("."))
				return qualifiedType.Remove(0, qualifiedType.LastIndexOf(".") + 1);

			return qualifiedType;
		}

		/// <summary>
		/// Fills the two ref caches lazily: typesCache is rebuilt only when IsNullOrEmpty holds for
		/// it, and namesCache likewise, so a caller must clear both to force a rescan. Each type in
		/// excludingSpecificTypes must be assignable to type; the first one that is not logs an
		/// error and leaves both caches as empty arrays. Example: with base Animal and derived Dog
		/// and Cat, excluding Cat yields typesCache [Dog] and namesCache ["Dog"].
		/// </summary>
		public static void GetCachedDerivedTypes(Type type, ref string[] namesCache, 
			ref Type[] typesCache,  ExcludeType excludingTypesOf = ExcludeType.None, 
			params Type[] excludingSpecificTypes)
		{
			foreach (Type specificType in excludingSpecificTypes)
			{
				if (!type.IsAssignableFrom(specificType))
				{
					Log.Error("Utils", "Type '" + specificType + "' was not a derived type of: '" + type + "'!");
					namesCache = new string[0];
					typesCache = new Type[0];
					return;
				}
			}

			if (typesCache.IsNullOrEmpty())
			{
				var filtered = GetTypesAssignableFrom(type, excludingTypesOf).ToList();

				if (filtered.Count == 0)
				{
					namesCache = new string[0];
					typesCache = new Type[0];
					return;
				}

				// Exclusions are removed after the empty check, so excluding every candidate
				// leaves an empty typesCache and, below, an empty namesCache.
				foreach (Type specificType in excludingSpecificTypes)
					filtered.Remove(specificType);

				filtered.Remove(type);
				typesCache = filtered.ToArray();
			}

			// Names are short Type.Name values, matched to typesCache index by index.
			if (namesCache.IsNullOrEmpty())
			{
				namesCache = new string[typesCache.Length];
				for (int i = 0; i < typesCache.Length; i++)
					namesCache[i] = typesCache[i].Name;
			}
		}

		/// <summary>
		/// Resolves through the assembly-qualified name found by the search below, so it inherits
		/// that method's suffix matching.
		/// </summary>
		public static Type GetTypeFromAssemblies(string unqualifiedTypename)
		{
			return Type.GetType(GetQualifiedTypeNameFromAssemblies(unqualifiedTypename));
		}

		/// <summary>
		/// Builds the result eagerly from every loaded assembly, keeping the types for which
		/// Attribute.IsDefined reports T.
		/// </summary>
		public static IEnumerable<Type> GetTypesWithAttribute<T>() where T : Attribute
		{
			List<Type> result = new List<Type>();
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var res = from type in assembly.GetTypes() where Attribute.IsDefined(type, typeof(T)) select type;
				result.AddRange(res);
			}
			return result;
		}

		/// <summary>
		/// Matches by suffix through EndsWith, so "Manager" also matches "AudioManager". The first
		/// hit among loaded assemblies wins. Only after that are the .dll files under the Plugins
		/// folder of Application.dataPath loaded, and their exported types checked. An empty string
		/// means nothing matched.
		/// </summary>
		public static string GetQualifiedTypeNameFromAssemblies(string unqualifiedTypename)
		{
			//first search in the current assemblies that are loaded
			foreach (var assemb in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (var tp in assemb.GetTypes())
					if (tp.Name.EndsWith(unqualifiedTypename))
						return tp.AssemblyQualifiedName;
			}

			//now check the plugin directory
			string path = Application.dataPath + "/Plugins";
			List<string> assemblyFilesInDirectory = FileSystemUtilities.FindFilesInDirectories(path, ".dll", false, SearchOption.AllDirectories);
			foreach (var file in assemblyFilesInDirectory)
			{
				Assembly assembly = null;
				// A file that is not a valid assembly throws BadImageFormatException; the file is
				// skipped and the search goes on.
				try { assembly = Assembly.LoadFile(file); } catch (BadImageFormatException) { }

				if (assembly == null)
					continue;

				Type[] typesInAssembly = assembly.GetExportedTypes();
				foreach (Type type in typesInAssembly)
					if (type.Name.EndsWith(unqualifiedTypename))
						return type.AssemblyQualifiedName;
			}

			return string.Empty;
		}

		public static T[] FindInterfacesFromAllGameObjects<T>(GameObject gObj, params string[] ignoreTags)
		{
			GameObject[] obj = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
			List<T> finalList = new List<T>();

			foreach (GameObject a in obj)
			{
				bool isReserved = false;
				// A GameObject whose tag equals any entry in ignoreTags contributes nothing.
				foreach (string tagChk in ignoreTags)
				{
					if (a.CompareTag(tagChk))
					{
						isReserved = true;
						break;
					}
				}

				if (isReserved)
					continue;

				T[] interfaces = GetInterfaces<T>(a);
				foreach (var b in interfaces)
				{
					// Contains keeps each component only once, at a cost that grows quadratically
					// with the number of results.
					if (!finalList.Contains(b))
						finalList.Add(b);
				}
			}

			return finalList.ToArray();
		}

		/// <summary>
		/// Same collection as the overload above, with no tag filter.
		/// </summary>
		public static T[] FindInterfacesFromAllGameObjects<T>()
		{
			GameObject[] obj = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
			List<T> finalList = new List<T>();

			foreach (GameObject a in obj)
			{
				T[] interfaces = GetInterfaces<T>(a);
				foreach (var b in interfaces)
				{
					if (!finalList.Contains(b))
						finalList.Add(b);
				}
			}

			return finalList.ToArray();
		}

		/// <summary>
		/// Returns each GameObject that has at least one MonoBehaviour implementing T. The test
		/// compares the first match against default(T), which is null for an interface.
		/// </summary>
		public static GameObject[] FindUniqueGameObjectsWithInterface<T>(GameObject gObj)
		{
			GameObject[] obj = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
			List<GameObject> finalList = new List<GameObject>();

			foreach (GameObject a in obj)
			{
				var component = GetInterface<T>(a);
				if (!Equals(component, default(T)))
				{
					if (!finalList.Contains(a))
					{
						finalList.Add(a);
					}
				}
			}
			return finalList.ToArray();
		}

		/// <summary>
		/// Throws SystemException unless T is an interface. Type.GetInterfaces lists every
		/// interface of the runtime type, including those inherited from base classes, so a
		/// subclass of an implementer also matches.
		/// </summary>
		public static T[] GetInterfaces<T>(GameObject gObj)
		{
			if (!typeof (T).IsInterface)
				throw new SystemException("Specified type is not an interface!");

			var mObjs = gObj.GetComponents<MonoBehaviour>();
			var finalList = new List<T>();

			foreach (var a in mObjs)
			{
				// A component slot that reads as null, such as a missing script, is logged with
				// gObj as context and then skipped.
				if (a == null)
				{
					Debug.LogError(gObj + " has a null monobehavior component",gObj);
				}
				else if (a.GetType().GetInterfaces().Any(k => k == typeof(T)))
				{
					finalList.Add((T) (a as object));
				}
			}
			return finalList.ToArray();
		}

		/// <summary>
		/// Returns the first implementing component in GetComponents order, or null when none
		/// implements T.
		/// </summary>
		public static T GetInterface<T>(GameObject gObj)
		{
			if (!typeof (T).IsInterface)
				throw new SystemException("Specified type is not an interface!");
			return GetInterfaces<T>(gObj).FirstOrDefault();
		}

		public static T GetInterfaceInChildren<T>(GameObject gObj)
		{
			if (!typeof(T).IsInterface)
				throw new SystemException("Specified type is not an interface!");
			return GetInterfacesInChildren<T>(gObj).FirstOrDefault();
		}

		/// <summary>
		/// Searches gObj and its children; GetComponentsInChildren without arguments skips inactive
		/// children. Null components are dropped silently here instead of logged.
		/// </summary>
		public static T[] GetInterfacesInChildren<T>(GameObject gObj)
		{
			if (!typeof (T).IsInterface)
				throw new SystemException("Specified type is not an interface!");

			var mObjs = gObj.GetComponentsInChildren<MonoBehaviour>();

			return mObjs.Where(a => a != null && a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T) (a as object)).ToArray();
		}

		#region accessing types

		/// <summary>
		/// Yields matches lazily, walking the assemblies only as the caller iterates, so stopping
		/// early avoids scanning the rest.
		/// </summary>
		public static IEnumerable<Type> GetTypes(Func<Type, bool> predicate)
		{
			foreach (var assemb in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (var tp in assemb.GetTypes())
				{
					if (predicate(tp))
						yield return tp;
				}
			}
		}

		/// <summary>
		/// ExcludeType is tested bit by bit: each set flag (Interface, Generic, Abstract) drops
		/// that kind of type, and rootType itself is never yielded. Reflection reports interfaces
		/// as abstract, so the Abstract flag alone also drops them. Example: rootType Stream with
		/// Abstract set skips abstract subclasses but keeps FileStream.
		/// </summary>
		public static IEnumerable<Type> GetTypesAssignableFrom(Type rootType, ExcludeType excludeTypes = ExcludeType.None)
		{
			foreach (var assemb in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (var tp in assemb.GetTypes())
				{
					if (rootType.IsAssignableFrom(tp) && rootType != tp)
					{
						if ((excludeTypes & ExcludeType.Interface) == ExcludeType.Interface)
						{
							if (tp.IsInterface)
								continue;
						}

						if ((excludeTypes & ExcludeType.Generic) == ExcludeType.Generic)
						{
							if (tp.IsGenericType)
								continue;
						}

						if ((excludeTypes & ExcludeType.Abstract) == ExcludeType.Abstract)
						{
							if (tp.IsAbstract)
								continue;
						}

						yield return tp;
					}
				}
			}
		}

		/// <summary>
		/// Applies the same filtering, limited to one assembly.
		/// </summary>
		public static IEnumerable<Type> GetTypesAssignableFrom(Assembly assemb, Type rootType, ExcludeType excludeTypes = ExcludeType.None)
		{
			foreach (Type tp in assemb.GetTypes())
			{
				if (rootType.IsAssignableFrom(tp) && rootType != tp)
				{
					if ((excludeTypes & ExcludeType.Interface) == ExcludeType.Interface)
					{
						if (tp.IsInterface)
							continue;
					}

					if ((excludeTypes & ExcludeType.Generic) == ExcludeType.Generic)
					{
						if (tp.IsGenericType)
							continue;
					}

					if ((excludeTypes & ExcludeType.Abstract) == ExcludeType.Abstract)
					{
						if (tp.IsAbstract)
							continue;
					}

					yield return tp;
				}
			}
		}

		public static bool IsType(Type tp, Type assignableType)
		{
			return assignableType.IsAssignableFrom(tp);
		}

		/// <summary>
		/// True as soon as tp is assignable to any listed type; an empty list gives false.
		/// </summary>
		public static bool IsType(Type tp, params Type[] assignableTypes)
		{
			foreach (Type type in assignableTypes)
			{
				if (type.IsAssignableFrom(tp))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the run-time counterpart of default(T): a boxed zeroed instance for a value
		/// type, or null for a reference type.
		/// </summary>
		public static object GetDefaultValue(this Type tp)
		{
			if (tp == null)
				throw new ArgumentNullException("tp");
			if (tp.IsValueType)
				return Activator.CreateInstance(tp);
			return null;
		}

		public static Type ParseType(string assembName, string typeName)
		{
			// assembName may be the simple name or the full display name, while typeName must
			// equal FullName. The method returns null when either lookup fails.
			Assembly assemb = AppDomain.CurrentDomain.GetAssemblies().Where(	a => a.GetName().Name == assembName || a.FullName == assembName).FirstOrDefault();
			if (assemb != null)
				return assemb.GetTypes().Where(t => t.FullName == typeName).FirstOrDefault();
			return null;
		}

		/// <summary>
		/// Find type by name.
		/// </summary>
		/// <param name="typeName">Short name (useFullName=false) or full name (useFullName=true).</param>
		/// <param name="useFullName">Whether to use short or full names for comparison.</param>
		/// <returns>If type not found - null.</returns>
		public static Type FindType(string typeName, bool useFullName = false, bool ignoreCase = false)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;
			// Compares with the current culture rather than ordinally.
			StringComparison comparison = ignoreCase? StringComparison.CurrentCultureIgnoreCase: StringComparison.CurrentCulture;
			if (useFullName)
			{
				foreach (Assembly assemb in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (Type tp in assemb.GetTypes())
					{
						if (string.Equals(tp.FullName, typeName, comparison))
							return tp;
					}
				}
			}
			else
			{
				// first try to find by Type.Name
				foreach (Assembly assemb in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (Type tp in assemb.GetTypes())
					{
						// In short-name mode the full name is accepted as well, so "System.String"
						// still matches.
						if (string.Equals(tp.Name, typeName, comparison) || string.Equals(tp.FullName, typeName, comparison))
							return tp;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Find type derived from baseType by name.
		/// </summary>
		/// <param name="typeName">Short name (useFullName=false) or full name (useFullName=true).</param>
		/// <param name="baseType">Basic type.</param>
		/// <param name="useFullName">Whether to use short or full names for comparison.</param>
		/// <returns>If type not found - null.</returns>
		public static Type FindType(string typeName, Type baseType, bool useFullName = false, bool ignoreCase = false)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;
			if (baseType == null)
				throw new ArgumentNullException("baseType");
			StringComparison comparison = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
			if (useFullName)
			{
				foreach (Assembly assemb in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (Type tp in assemb.GetTypes())
					{
						// Skips types not assignable to baseType before any name test, so a
						// same-named unrelated type cannot be returned.
						if (!baseType.IsAssignableFrom(tp))
							continue;
						if (string.Equals(tp.FullName, typeName, comparison))
							return tp;
					}
				}
			}
			else
			{
				// first try to find by Type.Name
				foreach (Assembly assemb in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (Type tp in assemb.GetTypes())
					{
						if (!baseType.IsAssignableFrom(tp))
							continue;
						if (string.Equals(tp.Name, typeName, comparison) || string.Equals(tp.FullName, typeName, comparison))
							return tp;
					}
				}
			}
			return null;
		}

		public static bool IsListType(this Type tp)
		{
			if (tp == null)
				return false;
			// Arrays count only when one-dimensional, so int[,] gives false. Other types count
			// when their interfaces include the non-generic IList, as List<T> does.
			if (tp.IsArray)
				return tp.GetArrayRank() == 1;
			var interf = tp.GetInterfaces();
			if (interf.Contains(typeof(IList)) || interf.Contains(typeof(IList<>)))
				return true;
			return false;
		}

		/// <param name="ignoreAsInterface">Does not consider interface but instead concrete type blueprint (List only)!</param>
		public static bool IsListType(this Type tp, bool ignoreAsInterface)
		{
			if (tp == null)
				return false;
			if (tp.IsArray)
				return tp.GetArrayRank() == 1;
			// With ignoreAsInterface set, only one-dimensional arrays and closed List<> types
			// pass, so ArrayList gives false.
			if(ignoreAsInterface)
			{
				//just check if it's the list type
				if(tp.IsGenericType && tp.GetGenericTypeDefinition() == typeof(List<>))
					return true;
			}
			else
			{
				var interf = tp.GetInterfaces();
				if (interf.Contains(typeof(IList)) || interf.Contains(typeof(IList<>)))
					return true;
			}
			
			return false;
		}

		public static Type GetElementTypeOfListType(this Type tp)
		{
			if (tp == null)
				return null;
			// Arrays of any rank give their element type. IList types give their first generic
			// argument, or object when they are not generic. Anything else gives null.
			if (tp.IsArray)
				return tp.GetElementType();
			var interf = tp.GetInterfaces();
			if (interf.Contains(typeof(IList)) || interf.Contains(typeof(IList<>)))
			{
				if (tp.IsGenericType)
					return tp.GetGenericArguments()[0];
				else
					return typeof(object);
			}
			return null;
		}

		public static List<Type> GetAllDerivedClasses(this Type type)
		{
			// Calls the overload below with no excluded assemblies.
			return GetAllDerivedClasses(type, new string[0]);
		}

		public static List<Type> GetAllDerivedClasses(this Type type, string[] excludeAssemblies)
		{
			List<Type> types = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				bool skipAssembly = false;
				// Skips an assembly when its full name starts with any entry in excludeAssemblies.
				foreach (string exAssembly in excludeAssemblies)
				{
					if (assembly.GetName().FullName.StartsWith(exAssembly))
					{
						skipAssembly = true;
						break;
					}
				}

				if (skipAssembly)
					continue;

				// IsSubclassOf never holds for an interface, so interfaces are matched through
				// GetInterfaces instead. That branch also adds derived interfaces and abstract
				// implementers. Only exported types are considered.
				if (type.IsInterface)
				{
					foreach (Type tp in assembly.GetExportedTypes())
					{
						foreach (Type item in tp.GetInterfaces())
						{
							if (type == item)
							{
								types.Add(tp);
								break;
							}
						}
					}
				}
				else
				{
					foreach (Type tp in assembly.GetExportedTypes())
					{
						if (tp.IsSubclassOf(type))
							types.Add(tp);
					}
				}
			}
			return types;
		}

		#endregion
	}
}
