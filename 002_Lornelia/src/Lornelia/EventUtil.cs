using System;

namespace Lornelia
{
    /// <summary>
    /// Raises events whose handler may be null.
    /// </summary>
    public static class EventUtil
    {
        public static void Raise(Action handler)
        {
            handler?.Invoke();
        }

        public static void Raise<C>(C context, ContextEventHandler<C> handler)
        {
            handler?.Invoke(context);
        }
    }
}
