/*
 * Keeps a collection of push bindings tied to a target object and sets up each binding against
 * that target as soon as it is added.
 */
namespace PushBindingExtension
{
    using System;
    using System.Collections.Specialized;
    using System.Linq.Expressions;
    using System.Windows;

    public class PushBindingCollection : FreezableCollection<PushBinding>
    {
        public PushBindingCollection()
        {
        }

        /// <summary>
        /// Only this constructor sets the target and subscribes to changes; the parameterless one
        /// leaves TargetObject null and adds no handler.
        /// </summary>
        public PushBindingCollection(DependencyObject targetObject)
        {
            this.TargetObject = targetObject;
            ((INotifyCollectionChanged)this).CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled, and removed or replaced bindings get no teardown here.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (PushBinding binding in e.NewItems)
                {
                    binding.SetupTargetBinding(this.TargetObject);
                }
            }
        }

        public DependencyObject TargetObject { get; private set; }
    }
}
