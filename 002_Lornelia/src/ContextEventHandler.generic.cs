/*
 * Declares the one-context form of the serializable ContextEventHandler delegate.
 */
using System;

[Serializable]
public delegate void ContextEventHandler<C1>(C1 context);
