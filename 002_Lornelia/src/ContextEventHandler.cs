/*
 * Declares serializable void delegates that pass two, three or four typed context values to a
 * handler.
 */
using System;

[Serializable]
public delegate void ContextEventHandler<C1, C2>(C1 context1, C2 context2);

[Serializable]
public delegate void ContextEventHandler<C1, C2, C3>(C1 context1, C2 context2, C3 context3);

[Serializable]
public delegate void ContextEventHandler<C1, C2, C3, C4>(C1 context1, C2 context2, C3 context3, C4 context4);
