using System;
using System.Linq.Expressions;

namespace GALMETRA.Common
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// Gets the name of property from the expression.
        /// <example>Usage: Name property = ReflectionHelper.GetPropertyName(() => SomeObject.PropertyName);</example>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression">The expression.</param>
        /// <returns>The property name</returns>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            // The body must be a member access. A method call, or a value-type property boxed when
            // T is object, throws InvalidCastException.
            return ((MemberExpression)expression.Body).Member.Name;
        }
    }
}
