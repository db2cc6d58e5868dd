using System;

namespace MelviTra.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Applies selector to value, or gives the result type's default when value is null.
        /// </summary>
        public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> selector) where T : class =>
            value == null ? default : selector(value);
    }
}
