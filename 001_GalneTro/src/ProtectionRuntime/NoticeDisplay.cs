/*
 * Shows one message box at most once per run, guarded by a static flag.
 */
using System.Runtime.CompilerServices;using System;using System.Reflection;using System.Windows.Forms;
using System.Windows.Forms;

namespace ProtectionRuntime
{
    class NoticeDisplay
    {
        static bool shown;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static internal void ShowNotice()
        {
            if (shown) return;
            // The flag is set before the box opens, so any later call returns early.
            shown = true;
            MessageBox.Show(aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(42044));
        }
    }
}
