using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenveMex.Common {
  /// <summary>
  /// A view model that is also a FrameworkElement, for dependency properties beside plain ones.
  /// </summary>
  public abstract class BaseFrameworkElementViewModel : FrameworkElement, INotifyPropertyChanged {
    public event PropertyChangedEventHandler PropertyChanged;

    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null) {
      if (Equals(storage, value)) {
        return false;
      }

      storage = value;
      this.OnPropertyChanged(propertyName);

      return true;
    }

    protected void OnPropertyChanged(string name) {
      var temp = PropertyChanged;

      if (temp != null) {
        temp(this, new PropertyChangedEventArgs(name));
      }
    }
  }
}
