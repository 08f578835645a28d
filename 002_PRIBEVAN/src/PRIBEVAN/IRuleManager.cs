using System;
using System.Collections;
using System.Collections.Generic;
using Model;

namespace PRIBEVAN
{
    /// <summary>
    /// Loads rule data by type and caches it.
    /// </summary>
    public interface IRuleManager : IInitialise
    {
        /// <summary>
        /// Loading a type that was not loaded before adds it to GetLoadedTypes.
        /// </summary>
        IEnumerable LoadRulesFromCache( Type type );

        /// <summary>
        /// Gets a list of all types currently loaded by this rules manager. If you
        /// call <see cref="LoadRulesFromCache"/> using a type not in this collection
        /// then it will be added to this collection.
        /// </summary>
        /// <returns>The loaded types.</returns>
        IEnumerable<Type> GetLoadedTypes();

        /// <summary>
        /// True once rules have been loaded.
        /// </summary>
        bool HasLoadedRules { get; }

        /// <summary>
        /// Lists all names of Classes which implment the IRule interface.
        /// </summary>
        /// <returns></returns>
        string[] GetLoadedNames( Type type );

        /// <summary>
        /// Loads all rules for Classes which implment the IRule interface.
        /// </summary>
        /// <returns></returns>
        bool LoadAllRules();
    }
}
