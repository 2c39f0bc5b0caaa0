// A plain console stand-in for Xamarin.Mac's Foundation and CoreGraphics namespaces (macOS can't run
// here): only the types and members the program calls. Not a rebuilt Foundation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppKit;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }

    public class NSObject : IDisposable
    {
        public NSObject()
        {
        }

        /// <summary>
        /// The handle is ignored in this stub; in Xamarin.Mac it binds the object to an existing
        /// native one.
        /// </summary>
        public NSObject(IntPtr handle)
        {
        }

        public virtual void AwakeFromNib()
        {
        }

        // Queues the action for the main thread: the host runs it between commands.
        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.Post(action);
        }

        /// <summary>
        /// Empty here, while Xamarin.Mac releases the native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class NSIndexSet : NSObject, IEnumerable<nuint>
    {
        private readonly List<nuint> indexes;

        public NSIndexSet(IEnumerable<int> rows)
        {
            indexes = rows.Distinct().OrderBy(i => i).Select(i => (nuint)i).ToList();
        }

        public nuint Count
        {
            get { return (nuint)indexes.Count; }
        }

        public IEnumerator<nuint> GetEnumerator()
        {
            return indexes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }
}
