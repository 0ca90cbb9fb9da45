/*
 * Serializable sender-and-arguments delegate whose argument type must derive from EventArgs.
 */
using System;

[Serializable]
public delegate void EventHandler<TSender, TEventArgs>(TSender sender, TEventArgs e) where TEventArgs : EventArgs;
