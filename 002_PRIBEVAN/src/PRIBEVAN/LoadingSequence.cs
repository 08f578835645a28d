/*
 * Tracks pending and completed load tasks by name and reports weighted progress. Tasks are
 * appended to a pending list, and CompleteTask moves one by name to the completed list. It logs
 * and ignores names already completed, names not pending, and any call made when nothing is
 * pending. The earliest added pending task counts as the current one.
 */
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Keep track of a number (and name) of tasks to be completed.
    /// </summary>
    internal class LoadingSequence
    {
        /// <summary>
        /// Pending tasks in the order they were added; IsLoading is true while this list is
        /// non-empty.
        /// </summary>
        private readonly List<LoadTask> _tasks;
        /// <summary>
        /// Tasks already completed, kept so their sizes count toward progress and so repeated
        /// completions can be detected.
        /// </summary>
        private readonly List<LoadTask> _completedTasks;

        internal LoadingSequence()
        {
            _tasks = new List<LoadTask>();
            _completedTasks = new List<LoadTask>();
        }

        public LoadingSequence(IEnumerable<LoadTask> tasks) : this()
        {
            foreach (var task in tasks)
            {
                AddTask(task);
            }
        }

        public bool IsLoading => _tasks.Count != 0;
        public int RemainingTasks => _tasks.Count;
        public void AddTask(LoadTask task) => _tasks.Add(task);
        public void AddTask(string name, int size) => AddTask(new LoadTask(name, size));
        
        public string[] GetRemainingTasks()
        {
            return NamedUtils.GetNames(_tasks);
        }

        public void CompleteTask(string name)
        {
            // The completed list is checked first, so a repeated name is reported as already
            // completed rather than as unknown.
            if (_completedTasks.FindNamed(name) != null)
            {
                Log.Error("Loading", $"Already completed task: {name}");
                return;
            }
            
            if (_tasks.IsNullOrEmpty())
            {
                Log.Error("Loading", $"There are no tasks to complete. Received task: {name}");
                return;
            }
            
            var task = _tasks.FindNamed(name);
            if (task == null)
            {
                Log.Error("Loading",
                    $"No task exists with the name: {name}'! Remaining tasks are\n:{string.Join("\n", GetRemainingTasks())}");
                return;
            }
            _tasks.Remove(task);
            _completedTasks.Add(task);
        }

        public string GetCurrentTaskName()
        {
            if (_tasks.IsNullOrEmpty())
            {
                return string.Empty;
            }

            return _tasks[0].Name;
        }
        
        public int GetCurrentTaskSize()
        {
            if (_tasks.IsNullOrEmpty())
            {
                return 0;
            }

            return _tasks[0].Size;
        }

        /// <summary>
        /// Fraction of total weight already completed. Completed weight 2 with pending weight 6 gives 2
        /// / 8 = 0.25. It returns 0 before any completion, and 1 once nothing is pending.
        /// </summary>
        public float GetRemainingPercentage()
        {
            var currentSize = LoadTask.GetTotalSize(_completedTasks);
            var taskSize = LoadTask.GetTotalSize(_tasks);
            // No pending weight means the sequence is done, which also covers a sequence that
            // never had any tasks.
            if (taskSize==0)
            {
                return 1;
            }

            var totalSize = currentSize + taskSize;
            // The float cast avoids integer division, which would give 0 for every partial state.
            var progress = currentSize / (float) totalSize;
            return progress;
        }
    }
}
