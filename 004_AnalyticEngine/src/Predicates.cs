/*
 * Combines predicates into one: Or is true once any predicate matches and And is false once any
 * fails, and both stop at the first deciding result.
 */
using System;

namespace Analytic.Engine {
    public static class Predicates {
        /// <summary>
        /// An empty list makes Or always false and And always true.
        /// </summary>
        public static Predicate<T> Or<T>(params Predicate<T>[] predicates) {
            return new Predicate<T>(item => {
                foreach (var p in predicates)
                    if (p(item))
                        return true;
                return false;
            });
        }

        public static Predicate<T> And<T>(params Predicate<T>[] predicates) {
            return new Predicate<T>(item => {
                foreach (var p in predicates)
                    if (!p(item))
                        return false;
                return true;
            });
        }
    }
}
