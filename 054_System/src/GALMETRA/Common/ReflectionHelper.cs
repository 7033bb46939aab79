/*
 * Gets the member name from a lambda such as () => Size, so names need not be typed as strings.
 */
using System;
using System.Linq.Expressions;

namespace GALMETRA.Common {
  public static class ReflectionHelper {
    public static string GetPropertyName<T>(Expression<Func<T>> expression) {
      var body = (MemberExpression)expression.Body;
      return body.Member.Name;
    }
  }
}
