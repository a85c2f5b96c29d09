/*
 * Keeps a list of view models in step with a source collection of models, building one view model
 * per model through the factory, first for the initial contents and then for each later change.
 * Source change events go to OnSourceCollectionChanged, which maps each action onto Insert, Move,
 * RemoveAt or Clear on this list. Each of those raises this list's own notification through
 * OnCollectionChanged. The context and thread are captured when the object is built, so it should
 * be built on the thread that consumes its notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;

namespace ZenveMex.Common
{
    public class ObservableViewModelCollection<TViewModel, TModel, TSource> : ObservableCollection<TViewModel>
        where TModel : TSource
    {
        private readonly ObservableCollection<TSource> _source;
        private readonly Func<TModel, TViewModel> _viewModelFactory;
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        // WPF gives each dispatcher operation its own context instance, so the capturing thread is
        // recognised by the thread itself, not by the context.
        private readonly Thread _synchronizationThread = Thread.CurrentThread;

        /// <summary>
        /// Both start signalled so the first WaitOne passes, and each WaitOne is paired with a Set
        /// in a finally block, letting one caller in at a time.
        /// </summary>
        private readonly AutoResetEvent _isCollectionChangedFinished = new AutoResetEvent(true);
        private readonly AutoResetEvent _isRaiseCollectionChangedFinished = new AutoResetEvent(true);

        /// <summary>
        /// Each model is cast from TSource to TModel, so a source item of another type throws
        /// InvalidCastException here or in the Add and Reset cases.
        /// </summary>
        public ObservableViewModelCollection(ObservableCollection<TSource> source, Func<TModel, TViewModel> viewModelFactory)
            : base(source.Select(model => viewModelFactory((TModel)model)))
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (viewModelFactory == null)
                throw new ArgumentNullException("viewModelFactory");

            _source = source;
            _viewModelFactory = viewModelFactory;

            _source.CollectionChanged += OnSourceCollectionChanged;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // On the capturing thread, or when no context was captured, the event is raised before
            // the change call returns; from any other thread it is posted and raised later.
            if (_synchronizationContext == null || Thread.CurrentThread == _synchronizationThread)
            {                
                RaiseCollectionChanged(e);
            }
            else
            {                
                _synchronizationContext.Post(RaiseCollectionChanged, e);
            }
        }

        private void RaiseCollectionChanged(object param)
        {
            // Blocks while another thread is raising, so this collection's handlers never run on
            // two threads at once.
            _isRaiseCollectionChangedFinished.WaitOne();

            try
            {
                base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param);
            }
            catch (Exception)
            {                
            }            
            finally
            {
                _isRaiseCollectionChangedFinished.Set();
            }
        }

        protected virtual TViewModel CreateViewModel(TModel model)
        {
            return _viewModelFactory(model);
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A source change made on another thread is applied on the capturing thread, so this
            // list changes there together with its notification.
            if (_synchronizationContext != null && Thread.CurrentThread != _synchronizationThread)
            {
                _synchronizationContext.Post(_ => OnSourceCollectionChanged(sender, e), null);
                return;
            }

            // When no context was captured, changes from several threads reach this point and are
            // applied one at a time.
            _isCollectionChangedFinished.WaitOne();

            try
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        for (var i = 0; i < e.NewItems.Count; i++)
                        {
                            // Each new model gets a fresh view model at its source index; with
                            // NewStartingIndex 2 and two items, inserts go to 2 and 3.
                            Insert(e.NewStartingIndex + i, CreateViewModel((TModel)e.NewItems[i]));
                        }
                        break;

                    case NotifyCollectionChangedAction.Move:
                        {
                            // Move keeps the same view model instance and raises a single Move
                            // notification.
                            if (e.OldItems.Count == 1)
                            {
                                Move(e.OldStartingIndex, e.NewStartingIndex);
                            }
                            else
                            {
                                // A block move copies the existing view models first so the same
                                // instances are reinserted rather than rebuilt; with
                                // OldStartingIndex 1 and three items, indexes 1 to 3 are copied,
                                // index 1 is removed three times, then the copies go in from
                                // NewStartingIndex.
                                var items = this.Skip(e.OldStartingIndex).Take(e.OldItems.Count).ToList();

                                foreach (var item in e.OldItems)
                                {
                                    RemoveAt(e.OldStartingIndex);
                                }

                                for (var i = 0; i < items.Count; i++)
                                {
                                    Insert(e.NewStartingIndex + i, items[i]);
                                }
                            }
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems)
                        {
                            // Removing at one index per old item works because each removal shifts
                            // the next item down; two items at index 4 means RemoveAt(4) twice.
                            RemoveAt(e.OldStartingIndex);
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        foreach (var item in e.OldItems)
                        {
                            RemoveAt(e.OldStartingIndex);
                        }

                        // Old view models are removed first, then the Add case builds new ones at
                        // NewStartingIndex.
                        goto case NotifyCollectionChangedAction.Add;

                    case NotifyCollectionChangedAction.Reset:
                        Clear();

                        // A Reset raised by ObservableCollection.Clear carries neither list, so
                        // this collection is left empty.
                        var list = e.OldItems ?? e.NewItems;

                        if (list != null)
                        {
                            foreach (TModel item in list)
                            {
                                Add(CreateViewModel(item));
                            }
                        }
                        break;
                }
            }
            finally
            {
                _isCollectionChangedFinished.Set();
            }
        }
    }
}
