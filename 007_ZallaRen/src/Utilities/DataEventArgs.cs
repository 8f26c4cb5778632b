using System;

namespace ZallaRen.Utilities
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
