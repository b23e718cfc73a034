// Stand-in for Java.Lang: the base of the Android objects, which nothing here needs to free.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose() { }
    }
}
