/*
 * An observable collection that queues each change and property notification to the application
 * dispatcher instead of raising it at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace ZenveMex.Common.Collections
{    
    public class DispatchedObservableCollection<Titem> : ObservableCollection<Titem>
    {
        public DispatchedObservableCollection()
        {
        }

        public DispatchedObservableCollection(List<Titem> list) : base(list)
        {
        }

        public DispatchedObservableCollection(Dispatcher dispatcher)
        {
        }

        /// <summary>
        /// Calls the base raiser directly, bypassing the override below, so the queued call raises
        /// the event instead of queueing itself again.
        /// </summary>
        protected void RaiseOnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
        }

        protected void RaiseOnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// BeginInvoke returns at once, so handlers run later on the dispatcher thread and may see
        /// the collection already changed further; Application.Current must be set.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {            
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal, new Action(
                    () => { RaiseOnCollectionChanged(e); }
                )
            );
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal, new Action(
                    () => { RaiseOnPropertyChanged(e); }));
        }
    }
}
