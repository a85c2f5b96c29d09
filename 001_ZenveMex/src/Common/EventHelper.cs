/*
 * Helpers for raising events that tolerate null handlers. Each Raise overload invokes the handler
 * only when it is non-null. Each BeginRaise overload hands the matching Raise to the thread pool
 * through a delegate's BeginInvoke, passing the callback and state along. Callers pass the event's
 * delegate value, so the invocation list is fixed at the moment of the call.
 */
using System;
using System.Diagnostics;
using ZenveMex.Common.Extensions;

namespace ZenveMex.Common {
  public static class EventHelper {
    #region Delegates

    /// <summary>
    /// Factory used so the event arguments are built only when there is a handler to receive them.
    /// </summary>
    public delegate T CreateEventArguments<T>() where T : EventArgs;

    /// <summary>
    /// Each private delegate type mirrors one Raise overload's signature. The method group
    /// conversion then picks that overload, and BeginInvoke gets a matching parameter list.
    /// </summary>
    private delegate void Raise_EventHandler_Object_Handler(EventHandler hander, Object sender);

    private delegate void Raise_GenericEventHandler_Object_EventArgs_Handler<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs;

    private delegate void Raise_GenericEventHandler_Object_GenericCreateEventArguments_Handler<T>(EventHandler<T> handler, object sender, CreateEventArguments<T> createEventArguments) where T : EventArgs;

    private delegate void Raise_Delegate_Object_EventArgs_Handler(Delegate handler, object sender, EventArgs e);

    #endregion
    #region Methods

    [DebuggerHidden]
    public static void BeginRaise(EventHandler handler, Object sender, AsyncCallback callback, Object asyncState) {
      if (handler != null) {
        new Raise_EventHandler_Object_Handler(Raise).BeginInvoke(handler, sender, callback, asyncState);
      }
    }

    [DebuggerHidden]
    public static void BeginRaise(Delegate handler, Object sender, EventArgs e, AsyncCallback callback, Object asyncState) {
      if (handler != null) {
        new Raise_Delegate_Object_EventArgs_Handler(Raise).BeginInvoke(handler, sender, e, callback, asyncState);
      }
    }

    [DebuggerHidden]
    public static void BeginRaise<T>(EventHandler<T> handler, Object sender, CreateEventArguments<T> createEventArguments, AsyncCallback callback, Object asyncState) where T : EventArgs {
      // The factory argument is checked before the handler, so it is asserted even when nobody is
      // subscribed.
      createEventArguments.AssertNotNull("createEventArguments");

      if (handler != null) {
        new Raise_GenericEventHandler_Object_GenericCreateEventArguments_Handler<T>(Raise).BeginInvoke(handler, sender, createEventArguments, callback, asyncState);
      }
    }

    [DebuggerHidden]
    public static void BeginRaise<T>(EventHandler<T> handler, Object sender, T e, AsyncCallback callback, Object asyncState) where T : EventArgs {
      if (handler != null) {
        new Raise_GenericEventHandler_Object_EventArgs_Handler<T>(Raise).BeginInvoke(handler, sender, e, callback, asyncState);
      }
    }

    [DebuggerHidden]
    public static void Raise(EventHandler handler, Object sender) {
      if (handler != null) {
        // Handlers receive the shared EventArgs.Empty rather than a new instance.
        handler(sender, EventArgs.Empty);
      }
    }

    [DebuggerHidden]
    public static void Raise<T>(EventHandler<T> handler, Object sender, T e) where T : EventArgs {
      if (handler != null) {
        handler(sender, e);
      }
    }

    [DebuggerHidden]
    public static void Raise(Delegate handler, Object sender, EventArgs e) {
      if (handler != null) {
        // DynamicInvoke binds the arguments by reflection, so the handler's signature is checked
        // only at run time.
        handler.DynamicInvoke(sender, e);
      }
    }

    [DebuggerHidden]
    public static void Raise<T>(EventHandler<T> handler, Object sender, CreateEventArguments<T> createEventArguments) where T : EventArgs {
      createEventArguments.AssertNotNull("createEventArguments");

      if (handler != null) {
        handler(sender, createEventArguments());
      }
    }

    #endregion
  }
}
