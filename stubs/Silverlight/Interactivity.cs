// Stand-in for Blend's System.Windows.Interactivity: behaviours and triggers attached to an
// element, and the actions a trigger invokes.
using System;
using System.Collections.Generic;

namespace System.Windows.Interactivity
{
    /// <summary>What behaviours and triggers share: the element they are attached to.</summary>
    public abstract class AttachedObject<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : AttachedObject<T> where T : DependencyObject
    {
    }

    public abstract class TriggerAction : DependencyObject
    {
        public abstract void Invoke(object parameter);
    }

    public abstract class TriggerBase<T> : AttachedObject<T> where T : DependencyObject
    {
        public List<TriggerAction> Actions { get; } = new List<TriggerAction>();

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
                action.Invoke(parameter);
        }
    }
}
