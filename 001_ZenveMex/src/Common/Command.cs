/*
 * Base for WPF commands whose availability follows the framework's global requery.
 * CanExecuteChanged subscriptions are forwarded to CommandManager.RequerySuggested, and
 * OnCanExecuteChanged triggers that requery on the captured dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenveMex.Common {
  public abstract class Command : ICommand {
    private readonly Dispatcher _dispatcher;

    /// <summary>
    /// Prefers the application's dispatcher; without an Application, it falls back to the
    /// dispatcher of the constructing thread.
    /// </summary>
    protected Command() {
      if (Application.Current != null) {
        this._dispatcher = Application.Current.Dispatcher;
      }
      else {
        this._dispatcher = Dispatcher.CurrentDispatcher;
      }
    }

    public abstract bool CanExecute(object parameter);

    public abstract void Execute(object parameter);

    public event EventHandler CanExecuteChanged {
      add {
        CommandManager.RequerySuggested += value;
      }
      remove {
        CommandManager.RequerySuggested -= value;
      }
    }

    protected virtual void OnCanExecuteChanged() {
      if (!this._dispatcher.CheckAccess()) {
        // Re-enters itself synchronously on the dispatcher thread, so the invalidation below
        // always runs there.
        this._dispatcher.Invoke(new ThreadStart(OnCanExecuteChanged), DispatcherPriority.Normal);
        return;
      }

      CommandManager.InvalidateRequerySuggested();
    }
  }
}
