using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace ZenveMex
{
    /// <summary>
    /// Observable collection that raises its collection change notifications on the thread of the given dispatcher.
    /// </summary>
    /// <typeparam name="T">The type of the items in the collection.</typeparam>
    public class DispatcherObservableCollecion<T> : ObservableCollection<T>
    {
        /// <summary>The dispatcher used to raise the notifications.</summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>Initializes a new instance of the <see cref="DispatcherObservableCollecion{T}" /> class.</summary>
        /// <param name="dispatcher">The dispatcher.</param>
        public DispatcherObservableCollecion(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        #region Overrides of ObservableCollection<T>

        /// <summary>Raises the <see cref="E:System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged"/> event with the provided arguments.</summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Notifications raised from another thread would reach WPF bindings off the interface
            // thread, so they are marshalled to the dispatcher's thread.
            if (_dispatcher.CheckAccess())
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                // Invoke blocks the calling thread until the handlers have run at DataBind
                // priority, so listeners see each change before the next one is made. It can
                // deadlock if the interface thread is waiting on the caller.
                _dispatcher.Invoke(DispatcherPriority.DataBind, new OnCollectionChangedHandler(base.OnCollectionChanged), e);
            }
        }

        private delegate void ClearItemsCallback();

        private delegate void InsertItemCallback(int index, T item);

        private delegate void MoveItemCallback(int oldIndex, int newIndex);

        private delegate void OnCollectionChangedHandler(NotifyCollectionChangedEventArgs e);

        private delegate void RemoveItemCallback(int index);

        private delegate void SetItemCallback(int index, T item);

        #endregion
    }
}
