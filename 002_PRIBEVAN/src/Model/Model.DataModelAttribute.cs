/*
 * A reusable attribute that stores a data model version, a mode, an optional category name and a
 * list of dependency types. The shorter constructors chain to the full one, with version 0,
 * DataModelMode.Default and a null category as defaults. Dependencies is filtered so that it holds
 * only types implementing IStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using Random = System.Random;

namespace Model
{
    /// <summary>
    /// This would ideally use Attribute inheritance.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class DataModelAttribute : PropertyAttribute, ICategory
	{
		public DataModelAttribute(int dataModelVersion, DataModelMode mode, string subsetCategory = null, params Type[] requires)
		{
            DataModelVersion = dataModelVersion;
            Mode = mode;
            Category = subsetCategory;

            // Dependencies is never null. It is an empty list when no types are passed.
            Dependencies = Dependencies = new List<Type>();
            // A type is kept only if IStorage is among its interfaces. Others are skipped without
            // error, so requires {typeof(string), S} with S : IStorage yields [S].
            foreach (Type type in requires)
            {
                if (!type.GetInterfaces().Contains(typeof(IStorage)))
                {
                    continue;
                }
                Dependencies.Add(type);
            }
        }

        public DataModelAttribute(params Type[] requires) : this(0, DataModelMode.Default, null, requires)
        {
        }

        public DataModelAttribute(int dataModelVersion) : this(dataModelVersion, DataModelMode.Default)
        {
        }

        public DataModelAttribute(DataModelMode mode) : this(0, mode)
        {
        }

        public int DataModelVersion { get; private set; }
        public DataModelMode Mode { get; private set; }
        public string Category { get; private set; }
        public List<Type> Dependencies { get; private set; }
    }
}
