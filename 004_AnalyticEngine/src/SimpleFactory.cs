/*
 * Wraps a delegate so each Create call runs it and returns its result; a null delegate fails on
 * Create, not at construction.
 */
using System;
using Newtonsoft.Json;

using Microsoft.Extensions.Logging;

namespace Analytic.Engine {
    public class SimpleFactory<T> {

        Func<T> FactoryFunc { get; set; }

        public SimpleFactory(Func<T> factoryFunc) {
            FactoryFunc = factoryFunc;
        }

        public T Create() => FactoryFunc.Invoke();
    }
}
