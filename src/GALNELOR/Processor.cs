/*
 * A registry of items keyed by TKey that belongs to one owner. GetProcessor returns the owner's
 * processor of type T, creating it the first time; RemoveProcessor forgets it.
 */
using System.Collections.Generic;

namespace GALNELOR
{
    public class Processor<TKey, TValue>
    {
        private static readonly Dictionary<BaseObject, Processor<TKey, TValue>> processors_ =
            new Dictionary<BaseObject, Processor<TKey, TValue>>();

        protected BaseObject owner;
        protected readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public static T GetProcessor<T>(BaseObject owner) where T : Processor<TKey, TValue>, new()
        {
            Processor<TKey, TValue> processor;
            if (!processors_.TryGetValue(owner, out processor))
            {
                processor = new T();
                processor.owner = owner;
                processors_.Add(owner, processor);
            }
            return processor as T;
        }

        public static void RemoveProcessor(BaseObject owner)
        {
            processors_.Remove(owner);
        }
    }
}
