// Stand-in for System.Windows.Interactivity (Blend SDK, not served by NuGet): Interaction.Behaviors and BehaviorCollection.
// XAML "<i:Interaction.Behaviors>" calls GetBehaviors, which creates the element's collection; behaviors added to it are attached to the element.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// 要素に付加された Behavior の一覧を持つ添付プロパティ。
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnBehaviorsChanged));

        /// <summary>要素の Behavior の一覧 (無ければ作る)</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }

        private static void OnBehaviorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as BehaviorCollection)?.Detach();
            (e.NewValue as BehaviorCollection)?.Attach(obj);
        }
    }

    /// <summary>
    /// 一つの要素に付加された Behavior の一覧。追加された Behavior を要素に結び付け、取り除かれたものを外す。
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        /// <summary>結び付いている要素</summary>
        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject obj)
        {
            if (AssociatedObject != null)
            {
                // Unlike the Blend SDK, which lets a collection be attached again to the element
                // it already holds, this stub throws whenever any element is already set, even if
                // it is the same one.
                throw new InvalidOperationException("The behaviors are already attached to another element.");
            }

            AssociatedObject = obj;
            foreach (var behavior in this)
            {
                AttachOne(behavior);
            }
        }

        internal void Detach()
        {
            foreach (var behavior in attached.ToList())
            {
                DetachOne(behavior);
            }

            AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // 一覧から消えたものを外し、新しく入ったものを結び付ける
            foreach (var behavior in attached.Where(b => !Contains(b)).ToList())
            {
                DetachOne(behavior);
            }

            foreach (var behavior in this.Where(b => !attached.Contains(b)).ToList())
            {
                AttachOne(behavior);
            }
        }

        private void AttachOne(Behavior behavior)
        {
            behavior.Attach(AssociatedObject);
            attached.Add(behavior);
        }

        private void DetachOne(Behavior behavior)
        {
            behavior.Detach();
            attached.Remove(behavior);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }
}
