using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ElreVan.Utilities
{
    /// <summary>
    /// Writes a trace file: method entry and exit with their values, messages and exceptions.
    /// Nothing is written before InitializeTracing names the file, and no call ever throws.
    /// </summary>
    public static class Tracer
    {
        private static readonly object sync = new object();
        private static string traceFile;

        /// <summary>Names the trace file; a relative name lies beside the program.</summary>
        public static void InitializeTracing(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                    fileName += ".log";
                traceFile = Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            }
            catch
            {
                traceFile = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogEntrace(params object[] args)
        {
            Write("Enter " + Caller() + Join(args));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogExit(params object[] args)
        {
            Write("Exit " + Caller() + Join(args));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(string format, params object[] args)
        {
            string text;
            try
            {
                text = args == null || args.Length == 0 ? format : string.Format(format, args);
                if (args != null && args.Length > 0 && format != null && !format.Contains("{"))
                    text += Join(args);
            }
            catch (FormatException)
            {
                text = format + Join(args);
            }
            Write(Caller() + ": " + text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogException(Exception e)
        {
            Write("Exception in " + Caller() + ": " + e);
        }

        private static string Caller()
        {
            try
            {
                var method = new StackFrame(2, false).GetMethod();
                return method == null ? "?" : method.DeclaringType?.Name + "." + method.Name;
            }
            catch
            {
                return "?";
            }
        }

        private static string Join(object[] args)
        {
            if (args == null || args.Length == 0)
                return string.Empty;
            return " (" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
        }

        private static void Write(string line)
        {
            if (traceFile == null)
                return;
            try
            {
                lock (sync)
                    File.AppendAllText(traceFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + System.Threading.Thread.CurrentThread.ManagedThreadId + "] " + line + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
