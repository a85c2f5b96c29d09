/*
 * Base for view models that notify bindings of property changes. Setters call SetProperty, which
 * skips equal values; otherwise it raises PropertyChanging, stores the value, then raises
 * PropertyChanged, both with the same property name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenveMex.Common {
  public abstract class BaseViewModel : INotifyPropertyChanged {
    public event PropertyChangedEventHandler PropertyChanged;

    public event PropertyChangedEventHandler PropertyChanging;

    /// <summary>
    /// Equality uses the static object.Equals, so two nulls count as equal; returns true only when
    /// the field was actually changed.
    /// </summary>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null) {
      if (Equals(storage, value)) {
        return false;
      }

      this.OnPropertyChanging(propertyName);
      storage = value;
      this.OnPropertyChanged(propertyName);

      return true;
    }

    protected void OnPropertyChanging(string name) {
      // Copying the delegate first means a handler removed on another thread between the check and
      // the call cannot cause a null invocation.
      var temp = PropertyChanging;

      if (temp != null) {
        temp(this, new PropertyChangedEventArgs(name));
      }
    }

    protected void OnPropertyChanged(string name) {
      var temp = PropertyChanged;

      if (temp != null) {
        temp(this, new PropertyChangedEventArgs(name));
      }
    }
  }
}
