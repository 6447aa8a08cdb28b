using System.Reflection;

namespace Tests
{
    /// <summary>
    /// Reaches the private handlers and fields of the forms, as a click or the designer would.
    /// </summary>
    static class Priv
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        internal static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, All).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// A click on a control whose Click the designer wires to this handler of the form.
        /// </summary>
        internal static void Click(object form, string handler)
        {
            Call(form, handler, form, System.EventArgs.Empty);
        }

        internal static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, All).GetValue(target);
        }
    }
}
