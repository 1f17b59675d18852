// Stand-in for the Transitions library (animates a property of a control): Transition.run and
// the transition types the callers use. A WinForms Timer changes the property in steps from its
// current value to the destination over the transition's time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Transitions
{
    /// <summary>How far along (0..1) the value is after a fraction (0..1) of the time.</summary>
    public interface ITransitionType
    {
        int TransitionTime { get; }
        double Progress(double elapsedFraction);
    }

    /// <summary>Starts slowly, speeds up, and slows down again at the end.</summary>
    public class TransitionType_EaseInEaseOut : ITransitionType
    {
        public TransitionType_EaseInEaseOut(int iTransitionTime)
        {
            if (iTransitionTime <= 0) throw new ArgumentOutOfRangeException(nameof(iTransitionTime), "The transition time must be positive.");
            TransitionTime = iTransitionTime;
        }

        public int TransitionTime { get; }

        public double Progress(double f)
        {
            return f < 0.5 ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f);
        }
    }

    /// <summary>Animates one numeric property of an object.</summary>
    public class Transition
    {
        private static readonly Dictionary<Tuple<object, string>, Transition> active = new Dictionary<Tuple<object, string>, Transition>();

        private readonly object target;
        private readonly PropertyInfo property;
        private readonly double from;
        private readonly double to;
        private readonly ITransitionType type;
        private readonly Stopwatch clock = new Stopwatch();
        /// <summary>
        /// A WinForms Timer ticks only through the message loop of the thread that called run; the
        /// Transitions library steps from its own timer thread and invokes each change on the
        /// control's thread.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 15 };

        private Transition(object target, PropertyInfo property, double from, double to, ITransitionType type)
        {
            this.target = target;
            this.property = property;
            this.from = from;
            this.to = to;
            this.type = type;
            timer.Tick += (s, e) => Step();
        }

        /// <summary>
        /// Moves target.strPropertyName from its current value to destinationValue over the
        /// transition type's time. A new run on the same property replaces one still going.
        /// </summary>
        public static void run(object target, string strPropertyName, object destinationValue, ITransitionType transitionMethod)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (transitionMethod == null) throw new ArgumentNullException(nameof(transitionMethod));
            PropertyInfo property = target.GetType().GetProperty(strPropertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanRead || !property.CanWrite)
                throw new ArgumentException("No readable and writable property " + strPropertyName + " on " + target.GetType().Name + ".");
            // Only Int16, Int32, Int64, Single, Double and Decimal properties are accepted here;
            // the Transitions library also animates Color and string properties, which this stub
            // rejects with NotSupportedException.
            if (!IsNumeric(property.PropertyType))
                throw new NotSupportedException("Transitions of " + property.PropertyType.Name + " properties are not supported.");

            var key = Tuple.Create(target, strPropertyName);
            Transition running;
            if (active.TryGetValue(key, out running)) running.Finish();

            double from = Convert.ToDouble(property.GetValue(target, null));
            double to = Convert.ToDouble(destinationValue);
            var transition = new Transition(target, property, from, to, transitionMethod);
            active[key] = transition;
            transition.clock.Start();
            transition.timer.Start();
        }

        private static bool IsNumeric(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Int16: case TypeCode.Int32: case TypeCode.Int64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        private void Step()
        {
            var control = target as Control;
            if (control != null && control.IsDisposed)
            {
                Finish();
                return;
            }
            double f = Math.Min(1.0, clock.Elapsed.TotalMilliseconds / type.TransitionTime);
            Set(f >= 1.0 ? to : from + (to - from) * type.Progress(f));
            if (f >= 1.0) Finish();
        }

        private void Set(double value)
        {
            Type t = property.PropertyType;
            object v = Type.GetTypeCode(t) == TypeCode.Single || Type.GetTypeCode(t) == TypeCode.Double || Type.GetTypeCode(t) == TypeCode.Decimal
                ? Convert.ChangeType(value, t)
                : Convert.ChangeType(Math.Round(value), t);
            property.SetValue(target, v, null);
        }

        private void Finish()
        {
            timer.Stop();
            timer.Dispose();
            clock.Stop();
            var key = Tuple.Create(target, property.Name);
            Transition current;
            if (active.TryGetValue(key, out current) && current == this) active.Remove(key);
        }
    }
}
