/*
 * Shows the Windows directory object picker through its COM interface and copies the user's choice
 * into managed objects. SetScope and MultiSelect are read only when Show runs, so they must be set
 * before it. Show places one scope description in unmanaged memory, then initializes and opens the
 * dialog. On success, ReadSelection walks the selection list that the dialog returns in a global
 * memory handle. SelectedObject is replaced on every Show and stays empty when nothing is chosen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace ElreVan.DirectoryService
{
    /// <summary>
    /// The Windows directory object picker (COM class DsObjectPicker, objsel.h): Show opens the
    /// dialog, and SelectedObject then holds what the user chose.
    /// </summary>
    public class DSObjectPicker
    {
        /// <summary>Uplevel (Active Directory) filter flags: which objects the scope offers.</summary>
        public enum ScopeFilter : uint
        {
            /// <summary>The domain's user accounts (DSOP_FILTER_USERS).</summary>
            Domain = 0x2
        }

        /// <summary>One chosen object.</summary>
        public class DSObject
        {
            public string Name;
            public string ADsPath;
        }

        /// <summary>
        /// Read only inside Show, where true adds DSOP_FLAG_MULTISELECT to the init options; false
        /// allows a single object.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Null until the first Show, then a fresh list on each Show, filled only by ReadSelection.
        /// </summary>
        public List<DSObject> SelectedObject { get; private set; }

        private uint scopeType = DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN;
        private ScopeFilter filter = ScopeFilter.Domain;

        /// <summary>scopeType is a DSOP_SCOPE_TYPE_* value (2: the domain this machine is joined to).</summary>
        public void SetScope(int scopeType, ScopeFilter filter)
        {
            this.scopeType = (uint)scopeType;
            this.filter = filter;
        }

        /// <summary>Shows the picker as a modal dialog of owner; SelectedObject is empty when it is cancelled.</summary>
        public void Show(IntPtr owner)
        {
            SelectedObject = new List<DSObject>();
            // GetTypeFromCLSID with throwOnError true throws when the picker class is not
            // registered, before any unmanaged memory is taken.
            var picker = (IDsObjectPicker)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_DsObjectPicker, true));
            IntPtr scopes = IntPtr.Zero;
            try
            {
                var scope = new DSOP_SCOPE_INIT_INFO
                {
                    cbSize = (uint)Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)),
                    flType = scopeType,
                    flScope = DSOP_SCOPE_FLAG_STARTING_SCOPE | DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS,
                    flBothModes = (uint)filter,
                };
                // The picker reads the scope array through aDsScopeInfos, so the struct is copied
                // to unmanaged memory that stays alive until the finally block frees it after the
                // dialog closes.
                scopes = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)));
                Marshal.StructureToPtr(scope, scopes, false);
                // cDsScopeInfos 1 matches the single struct at scopes; the attribute fields stay
                // zero, so no extra attributes are fetched.
                var init = new DSOP_INIT_INFO
                {
                    cbSize = (uint)Marshal.SizeOf(typeof(DSOP_INIT_INFO)),
                    cDsScopeInfos = 1,
                    aDsScopeInfos = scopes,
                    flOptions = MultiSelect ? DSOP_FLAG_MULTISELECT : 0,
                };
                Marshal.ThrowExceptionForHR(picker.Initialize(ref init));
                ComTypes.IDataObject data;
                // The result is kept because ThrowExceptionForHR throws only for failure codes. A
                // cancel returns a success code other than S_OK, which passes the throw and is
                // stopped by the S_OK check.
                int hr = picker.InvokeDialog(owner, out data);
                Marshal.ThrowExceptionForHR(hr);
                if (hr == S_OK && data != null)
                    ReadSelection(data);
            }
            finally
            {
                if (scopes != IntPtr.Zero)
                    Marshal.FreeHGlobal(scopes);
                Marshal.ReleaseComObject(picker);
            }
        }

        private void ReadSelection(ComTypes.IDataObject data)
        {
            // The selection arrives in the clipboard format registered under the name
            // CFSTR_DSOP_DS_SELECTION_LIST, as a global memory handle; lindex -1 asks for all of
            // the data.
            var format = new ComTypes.FORMATETC
            {
                cfFormat = (short)RegisterClipboardFormat("CFSTR_DSOP_DS_SELECTION_LIST"),
                dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT,
                lindex = -1,
                tymed = ComTypes.TYMED.TYMED_HGLOBAL
            };
            ComTypes.STGMEDIUM medium;
            data.GetData(ref format, out medium);
            // GlobalLock turns the handle into a pointer to the list: two 32-bit counts followed
            // by the DS_SELECTION array.
            IntPtr list = GlobalLock(medium.unionmember);
            try
            {
                int count = Marshal.ReadInt32(list);
                int offset = 8; // cItems, cFetchedAttributes
                // The array stride is the marshalled struct size. In a 64-bit process, five 8-byte
                // fields plus the uint padded to 8 give 48, so item 2 starts at 8 + 2*48 = 104
                // bytes.
                int size = Marshal.SizeOf(typeof(DS_SELECTION));
                for (int i = 0; i < count; i++)
                {
                    // PtrToStructure copies the strings into managed ones, so Name and ADsPath
                    // stay valid after the medium is released below.
                    var item = (DS_SELECTION)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + offset + i * size), typeof(DS_SELECTION));
                    SelectedObject.Add(new DSObject { Name = item.pwzName, ADsPath = item.pwzADsPath });
                }
            }
            finally
            {
                // The pointer is unlocked before ReleaseStgMedium frees the medium the picker
                // handed over.
                GlobalUnlock(medium.unionmember);
                ReleaseStgMedium(ref medium);
            }
        }

        private static readonly Guid CLSID_DsObjectPicker = new Guid("17D6CCD8-3B7B-11D2-B9E0-00C04FD8DBF7");
        private const int S_OK = 0;
        private const uint DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN = 0x2;
        private const uint DSOP_SCOPE_FLAG_STARTING_SCOPE = 0x1;
        private const uint DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS = 0x40;
        private const uint DSOP_FLAG_MULTISELECT = 0x1;

        /// <summary>
        /// The methods are declared in the interface's vtable order; reordering them or inserting
        /// one would call the wrong slot.
        /// </summary>
        [ComImport, Guid("0C87E64E-3B7A-11D2-B9E0-00C04FD8DBF7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IDsObjectPicker
        {
            [PreserveSig] int Initialize(ref DSOP_INIT_INFO pInitInfo);
            [PreserveSig] int InvokeDialog(IntPtr hwndParent, out ComTypes.IDataObject lpDataObject);
        }

        /// <summary>
        /// Field order and CharSet.Unicode mirror the native structs, whose strings are wide;
        /// cbSize tells the picker which layout it was given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DSOP_INIT_INFO
        {
            public uint cbSize;
            public string pwzTargetComputer;
            public uint cDsScopeInfos;
            public IntPtr aDsScopeInfos;
            public uint flOptions;
            public uint cAttributesToFetch;
            public IntPtr apwzAttributeNames;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DSOP_SCOPE_INIT_INFO
        {
            public uint cbSize;
            public uint flType;
            public uint flScope;
            public uint flBothModes;
            public uint flMixedModeOnly;
            public uint flNativeModeOnly;
            public uint flDownlevel;
            public string pwzDcName;
            public string pwzADsPath;
            public int hr;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DS_SELECTION
        {
            public string pwzName;
            public string pwzADsPath;
            public string pwzClass;
            public string pwzUPN;
            public IntPtr pvarFetchedAttributes;
            public uint flScopeType;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterClipboardFormat(string format);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM medium);
    }
}
