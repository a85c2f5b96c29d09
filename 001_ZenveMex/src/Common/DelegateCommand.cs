/*
 * Command that runs caller-supplied delegates, passing the command parameter straight to them.
 */
using System;
using ZenveMex.Common.Extensions;

namespace ZenveMex.Common {
  public class DelegateCommand : Command {
    private readonly Predicate<Object> _canExecute;
    private readonly Action<Object> _execute;

    public DelegateCommand(Action<Object> execute)
      : this(execute, (Predicate<Object>)null) {
    }

    public DelegateCommand(Action<Object> execute, Predicate<Object> canExecute) {
      execute.AssertNotNull("execute");

      this._execute = execute;
      this._canExecute = canExecute;
    }

    public override Boolean CanExecute(Object parameter) {
      // With no predicate the command is always executable; the predicate is consulted only when
      // one was supplied.
      return this._canExecute != null ? this._canExecute(parameter) : true;
    }

    public override void Execute(Object parameter) {
      this._execute(parameter);
    }
  }
}
