/*
 * Each time a promise is made, updates the PromiseRatio global property to kept promises divided
 * by all promises made, including the current one.
 */
using Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    public class Promise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
    {
        protected override bool InvokeInternal()
        {
            Log.ErrorIf("Promises", GameEventService.Get<IPromiseEvent>(typeof(BrokenPromise)) == null, "No entry for " + typeof(BrokenPromise).Name);
            Log.ErrorIf("Promises", GameEventService.Get<IPromiseEvent>(typeof(KeptPromise)) == null, "No entry for " + typeof(KeptPromise).Name);

            int promisesBroken = GameEventService.Get<IPromiseEvent>(typeof(BrokenPromise)).InvocationCount;
            int promisesKept = GameEventService.Get<IPromiseEvent>(typeof(KeptPromise)).InvocationCount;

            //The current invocation is not counted yet, so the total is the invocation count + 1.
            int totalPromises = this.InvocationCount + 1;

            // Guards the division, so a zero or negative total leaves PromiseRatio unchanged.
            if (totalPromises <= 0)
            {
                return true;
            }

            // Example: 3 kept promises and an InvocationCount of 5 give 3 / 6 = 0.5.
            float promiseRatio = (float)promisesKept / (float)totalPromises;

            GlobalProperties.Instance["PromiseRatio"].Set<float>(promiseRatio);
            return true;
        }
    }
}
