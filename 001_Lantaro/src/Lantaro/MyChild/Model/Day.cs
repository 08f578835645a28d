/*
 * A named day record whose pre-process, process and post-process hooks do nothing unless
 * overridden.
 */
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    public class Day : IDay, IStorage, INamed, IProcess
    {
        public string Name { get; set; }

        public virtual void PreProcess()
        {
        }

        public virtual void Process()
        {
        }

        public virtual void PostProcess()
        {
        }
    }
}
