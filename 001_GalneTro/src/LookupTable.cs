/*
 * A single static string-to-int map shared process-wide, null until assigned.
 */
using System.Runtime.CompilerServices;using System;using System.Reflection;using System.Collections.Generic;
using System.Collections.Generic;

internal class LookupTable
{
    internal static Dictionary<string, int> Entries;
}
