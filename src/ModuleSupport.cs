// The module's runtime support types: the start's progress, its error message holder, the
// exceptions a failed start throws, and the list of handlers run when the domain unloads.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal struct IPostProcessingQueue
{
    internal struct CJob
    {
        internal enum eStates
        {
            Running,
            Finished
        }
    }
}

internal struct IRunningOperation
{
    internal enum EOperationState
    {
    }
}

namespace CrtImplementationDetails
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    /// <summary>The message handle: a GCHandle to the text a failed start reports.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct LanguageSupport { }

    internal class ThisModule
    {
    }

    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal Exception NestedException { get; }
    }

    /// <summary>Runs the added handlers, last first, when the domain unloads or the process exits.</summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly List<EventHandler> handlers = new List<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Uninitialize;
            AppDomain.CurrentDomain.ProcessExit += Uninitialize;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        private void Uninitialize(object sender, EventArgs e)
        {
            EventHandler[] registered;
            lock (handlers)
            {
                registered = handlers.ToArray();
                handlers.Clear();
            }

            for (int index = registered.Length - 1; index >= 0; index--)
            {
                registered[index](sender, e);
            }
        }
    }
}
