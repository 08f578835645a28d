/*
 * A named load step whose Size weights it in progress calculations. GetTotalSize sums the sizes
 * but counts any size of zero or less as 1 and logs an error, so sizes 3, 0 and -2 total 5.
 */
using System.Collections.Generic;

namespace PRIBEVAN
{
    public class LoadTask : Storage.INamed
    {
        public LoadTask(string name, int size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; set; }
        public int Size { get; set; }

        public static int GetTotalSize(IEnumerable<LoadTask> tasks)
        {
            var size = 0;
            foreach (var task in tasks)
            {
                var taskSize = task.Size;
                if (taskSize <=0)
                {
                    Log.Error("Loading", $"Task size was not 1 or more: {task.Name}");
                    taskSize = 1;
                }
                size += taskSize;
            }

            return size;
        }
    }
}
