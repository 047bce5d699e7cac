/*
 * A minimal publish-subscribe list: Dispatch calls each subscribed handler with the data, in
 * subscription order.
 */
using System.Collections.Generic;

namespace Util
{
    public class Observer<T>
    {
        public delegate void GenericEventHandler(T data);

        private readonly List<GenericEventHandler> handlers = new List<GenericEventHandler>();
        public Observer() { }

        /// <summary>
        /// Duplicates are kept, so a handler added twice runs twice; Unsubscribe removes one
        /// occurrence per call.
        /// </summary>
        public void Subscribe(GenericEventHandler eventHandler)
        {
            handlers.Add(eventHandler);
        }

        public void Unsubscribe(GenericEventHandler eventHandler)
        {
            handlers.Remove(eventHandler);
        }

        public void Dispatch(T data)
        {
            // Handlers must not subscribe or unsubscribe during dispatch, because changing the
            // list mid-enumeration throws InvalidOperationException.
            foreach (GenericEventHandler d in handlers)
            {
                d(data);
            }
        }
    }
}
