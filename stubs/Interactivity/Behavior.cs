// Stand-in for System.Windows.Interactivity (Blend SDK, not served by NuGet): Behavior and Behavior<T>.
// A behavior is a Freezable so that, inside Interaction.Behaviors, its bindings get the element's DataContext.
using System;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// 要素に付加される動作の基底クラス。Attach で要素に結び付け、Detach で外す。
    /// </summary>
    public abstract class Behavior : Freezable
    {
        private readonly Type associatedType;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        /// <summary>結び付いている要素</summary>
        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>要素に結び付ける</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }

            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }

            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(string.Format("{0} can only be attached to {1}, not to {2}.", GetType().Name, associatedType.Name, dependencyObject.GetType().Name));
            }

            WritePreamble();
            AssociatedObject = dependencyObject;
            WritePostscript();
            // The Blend SDK Behavior raises an AssociatedObjectChanged event after setting the
            // element, in both Attach and Detach; this stub has no such event, so OnAttached and
            // OnDetaching are the only notifications.
            OnAttached();
        }

        /// <summary>要素から外す</summary>
        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            OnDetaching();
            WritePreamble();
            AssociatedObject = null;
            WritePostscript();
        }

        /// <summary>要素に結び付いた後に呼ばれる</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>要素から外れる前に呼ばれる</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// 型 T の要素に付加される動作。
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        /// <summary>結び付いている要素</summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
