// Helper for the stand-ins of XNA's Microsoft.Xna.Framework.GamerServices and
// Microsoft.Xna.Framework.Storage: their Begin.../End... calls have nothing to wait
// for here, so each returns one of these, already complete, holding its answer.
using System;
using System.Threading;

namespace XnaStubs
{
    /// <summary>An IAsyncResult that is complete from the start and carries a value.</summary>
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        private readonly object m_owner;
        private ManualResetEvent m_waitHandle;

        private CompletedAsyncResult(object owner, object value, object asyncState)
        {
            m_owner = owner;
            Value = value;
            AsyncState = asyncState;
        }

        /// <summary>The answer the End... call gives back.</summary>
        public object Value { get; }

        public object AsyncState { get; }

        public bool CompletedSynchronously => true;

        public bool IsCompleted => true;

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (this)
                {
                    return m_waitHandle ??= new ManualResetEvent(true);
                }
            }
        }

        /// <summary>Makes the finished result and hands it to the callback, if any.</summary>
        public static IAsyncResult Complete(object owner, object value, AsyncCallback callback, object asyncState)
        {
            var result = new CompletedAsyncResult(owner, value, asyncState);
            callback?.Invoke(result);
            return result;
        }

        /// <summary>Gets the value of a result made by <paramref name="owner"/>.</summary>
        public static object End(object owner, IAsyncResult result)
        {
            // owner is not checked: any CompletedAsyncResult passes, and any other IAsyncResult
            // throws InvalidCastException.
            return ((CompletedAsyncResult)result).Value;
        }
    }
}
