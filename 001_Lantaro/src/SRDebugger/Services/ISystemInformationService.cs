using System;
using System.Collections.Generic;
namespace SRDebugger.Services
{
    /// <summary>
    /// Service for retrieving system information - available within the System Information panel of SRDebugger
    /// </summary>
    public interface ISystemInformationService
    {
        /// <summary>
        /// Gets all information categories.
        /// </summary>
        IEnumerable<string> GetCategories();

        /// <summary>
        /// Gets info entries by category.
        /// </summary>
        IList<InfoEntry> GetInfo(string category);

        /// <summary>
        /// Adds information to the system information panel.
        /// </summary>
        void Add(InfoEntry info, string category = "Default");

        /// <summary>
        /// Adds an info filler function, executed to update 
        /// </summary>
        void AddSystemInfoFiller(Action<bool> infoFiller, string category);

        /// <summary>
        /// Refreshes all of the system information.
        /// </summary>
        void RefreshSystemInfoFillers();

        /// <summary>
        /// Removes a category and all its entries from the System Information panel.
        /// </summary>
        /// <param name="category">Category.</param>
        void RemoveCategory(string category);

        /// <summary>
        /// Creates and returns a report from the current System Infomration.
        /// </summary>
        /// <returns>The report.</returns>
        /// <param name="includePrivate">If set to <c>true</c> include private.</param>
        Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false);
    }
}
