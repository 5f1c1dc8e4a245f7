// Stand-in for Rhino Mocks (not served) and the maker's MockTestClass: strict record-and-replay mocks of
// classes over Castle DynamicProxy. Recording, each call on a mock is expected once; replaying, a call that
// was not expected throws, and VerifyAll throws for an expected call that did not come. Members that are not
// virtual run their own code.
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using NUnit.Framework;
using Rhino.Mocks;

namespace Rhino.Mocks
{
    public class Expectation
    {
        private readonly IInvocation call;

        public Expectation(IInvocation call)
        {
            this.call = call;
            var returnType = call.Method.ReturnType;
            // A value-returning call recorded without Return replays here as the type's default,
            // zero or null, whereas Rhino Mocks throws that the previous method requires a return
            // value or an exception to throw.
            ReturnValue = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
        }

        public object ReturnValue { get; private set; }

        public bool Met { get; set; }

        public void Return(object value)
        {
            ReturnValue = value;
        }

        public bool Matches(IInvocation other)
        {
            return other.Proxy == call.Proxy && other.Method == call.Method && other.Arguments.SequenceEqual(call.Arguments);
        }

        public override string ToString()
        {
            return call.Method.DeclaringType.Name + "." + call.Method.Name + "(" + string.Join(", ", call.Arguments) + ")";
        }
    }

    public class MockRepository : IInterceptor
    {
        private static readonly ProxyGenerator generator = new ProxyGenerator();
        private readonly List<Expectation> expectations = new List<Expectation>();
        private bool replaying;

        internal static Expectation LastCall { get; private set; }

        public T CreateMock<T>(params object[] constructorArguments) where T : class
        {
            return (T)generator.CreateClassProxy(typeof(T), constructorArguments, this);
        }

        public void ReplayAll()
        {
            replaying = true;
        }

        public void VerifyAll()
        {
            var missing = expectations.FirstOrDefault(expectation => !expectation.Met);
            if (missing != null)
            {
                throw new InvalidOperationException("Expected call did not come: " + missing);
            }
        }

        public void Intercept(IInvocation invocation)
        {
            if (!replaying)
            {
                LastCall = new Expectation(invocation);
                expectations.Add(LastCall);
                invocation.ReturnValue = LastCall.ReturnValue;
                return;
            }
            var expected = expectations.FirstOrDefault(expectation => !expectation.Met && expectation.Matches(invocation));
            if (expected == null)
            {
                // This failure, like the one in VerifyAll, is an InvalidOperationException here,
                // whereas Rhino Mocks throws ExpectationViolationException.
                throw new InvalidOperationException("Unexpected call: " + new Expectation(invocation));
            }
            expected.Met = true;
            invocation.ReturnValue = expected.ReturnValue;
        }
    }

    public static class Expect
    {
        public static Expectation Call<T>(T value)
        {
            return MockRepository.LastCall;
        }
    }
}

namespace AlraLio.Utility.Rhino
{
    public abstract class MockTestClass
    {
        protected MockRepository Mocks { get; private set; }

        [SetUp]
        public void SetUp()
        {
            Mocks = new MockRepository();
            SetupImpl();
        }

        protected abstract void SetupImpl();

        protected void ReplayAndVerify(Action action)
        {
            Mocks.ReplayAll();
            action();
            Mocks.VerifyAll();
        }
    }
}
