// Stand-in for Smooth.Pools.Pool<T>: Borrow reuses a released item or creates one; Release resets the item and keeps it.
using System;
using System.Collections.Generic;

namespace Smooth.Pools
{
    public class Pool<T>
    {
        private readonly Stack<T> values = new Stack<T>();
        private readonly Func<T> create;
        private readonly Action<T> reset;

        public Pool(Func<T> create, Action<T> reset)
        {
            this.create = create;
            this.reset = reset;
        }

        public T Borrow()
        {
            return values.Count > 0 ? values.Pop() : create();
        }

        public void Release(T value)
        {
            reset(value);
            values.Push(value);
        }
    }
}
