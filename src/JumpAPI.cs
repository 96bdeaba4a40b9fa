/*
 * Wraps the Windows shell's jump-list COM interfaces so the library can manage the taskbar jump
 * list for an application ID. Each public method creates a fresh COM object through
 * CoCreateInstance and performs one operation for the given app ID. It then releases the object
 * and reports any exception raised inside its try block as false. CreateJumpList also sets the
 * process's explicit AppUserModelID and commits a list holding the shell's Recent category.
 * ClearJumpList and RemoveRecent go through IApplicationDestinations, and RemoveRecent first turns
 * a file path into an IShellItem. No state is kept between calls apart from the static GUID
 * fields.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ControlLibrary
{
    /// <summary>
    /// 任務欄右鍵選單(Win7,10)
    /// </summary>
    public class JumpAPI
    {
        /// <summary>
        /// Flags lets these values be OR'ed together; only _INPROC_SERVER is passed below, which
        /// asks for the in-process server. The composite values work out to _INPROC = 0x1 | 0x2 =
        /// 0x3, _SERVER = 0x1 | 0x4 | 0x10 = 0x15 and _ALL = 0x17.
        /// </summary>
        [System.Flags]
        internal enum CLSCTX : uint
        {
            _INPROC_SERVER = 0x1,
            _INPROC_HANDLER = 0x2,
            _LOCAL_SERVER = 0x4,
            _INPROC_SERVER16 = 0x8,
            _REMOTE_SERVER = 0x10,
            _INPROC_HANDLER16 = 0x20,
            _RESERVED1 = 0x40,
            _RESERVED2 = 0x80,
            _RESERVED3 = 0x100,
            _RESERVED4 = 0x200,
            _NO_CODE_DOWNLOAD = 0x400,
            _RESERVED5 = 0x800,
            _NO_CUSTOM_MARSHAL = 0x1000,
            _ENABLE_CODE_DOWNLOAD = 0x2000,
            _NO_FAILURE_LOG = 0x4000,
            _DISABLE_AAA = 0x8000,
            _ENABLE_AAA = 0x10000,
            _FROM_DEFAULT_CONTEXT = 0x20000,
            _INPROC = _INPROC_SERVER | _INPROC_HANDLER,
            _SERVER = _INPROC_SERVER | _LOCAL_SERVER | _REMOTE_SERVER,
            _ALL = _INPROC_SERVER | _INPROC_HANDLER | _LOCAL_SERVER | _REMOTE_SERVER
        }

        //GUIDs of major interfaces
        private static Guid CLSID_DestinationList = new Guid("{77f10cf0-3db5-4966-b520-b7c54fd35ed6}");
        /// <summary>
        /// Class and interface IDs are passed to CoCreateInstance in pairs: the CLSID picks which
        /// object is created and the IID picks which of its interfaces is returned.
        /// </summary>
        private static Guid IID_ICustomDestinationList = new Guid("{6332debf-87b5-4670-90c0-5e57b408a49e}");
        /// <summary>
        /// This field must stay non-readonly because it is passed by ref to BeginList, and a static
        /// readonly field cannot be passed by ref outside a static constructor.
        /// </summary>
        private static Guid IID_IObjectArray = new Guid("{92CA9DCD-5622-4bba-A805-5E9F541BD8C9}");
        /// <summary>
        /// ClearJumpList and RemoveRecent both create this object and request
        /// IApplicationDestinations through the IID on the next line.
        /// </summary>
        private static Guid CLSID_ApplicationDestinations = new Guid("{86c14003-4d6b-4ef3-a7b4-0506663b2e68}");
        private static Guid IID_ApplicationDestinations = new Guid("{12337d35-94c6-48a0-bce7-6a9c69d4d600}");

        /// <summary>
        /// interface ICustomDestinationList: http://msdn.microsoft.com/en-us/library/dd378447(v=vs.85).aspx
        /// </summary>
        [ComImport]
        [Guid("6332debf-87b5-4670-90c0-5e57b408a49e")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface ICustomDestinationList
        {
            /// <summary>
            /// Members of these ComImport interfaces map to vtable slots in declaration order, so
            /// adding, removing or reordering any of them would call the wrong native method.
            /// </summary>
            void SetAppID([In, MarshalAs(UnmanagedType.LPWStr)] string pszAppID);

            /// <summary>
            /// Without PreserveSig, a failing HRESULT is thrown as an exception and the native out
            /// value becomes the managed return value. Here BeginList returns an array typed by
            /// riid.
            /// </summary>
            [return: MarshalAs(UnmanagedType.Interface)]
            object BeginList(out uint pcMinSlots, [In] ref Guid riid);

            // Method preserves signature because there may not be anything to add
            // and we want the method overload for appending categories.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            void AppendCategory([In, MarshalAs(UnmanagedType.LPWStr)] string pszCategory,
                [In] IObjectArray poa);

            /// <summary>
            /// Appends one of the shell's own categories rather than a custom one; CreateJumpList
            /// passes KDC._RECENT.
            /// </summary>
            void AppendKnownCategory([In] KDC category);

            // Method preserves signature because there may not be anything to add
            // and we want the method overload for appending categories.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            void AddUserTasks([In] IObjectArray poa);

            // In the C++ COM world, commitList "must [be] called after manipulating
            // the destination list." Doing otherwise, apparently, is an error, so
            // there is no need to have the option to not have to commit.
            void CommitList();

            [return: MarshalAs(UnmanagedType.Interface)]
            object GetRemovedDestinations([In] ref Guid riid);

            /// <summary>
            /// DeleteJumpList calls this with the app ID as its argument, without calling SetAppID
            /// first.
            /// </summary>
            void DeleteList([In, MarshalAs(UnmanagedType.LPWStr)] string pszAppID);
            void AbortList();
        }

        /// <summary>
        /// interface IObjectArray: http://msdn.microsoft.com/en-us/library/bb761949%28v=VS.85%29.aspx
        /// </summary>
        [ComImport]
        [Guid("92CA9DCD-5622-4bba-A805-5E9F541BD8C9")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IObjectArray
        {
            uint GetCount();

            [return: MarshalAs(UnmanagedType.IUnknown)]
            object GetAt([In] uint uiIndex, [In] ref Guid riid);
        }

        /// <summary>
        /// interface IApplicationDestinations: http://msdn.microsoft.com/en-us/library/bb774740.aspx
        /// </summary>
        [ComImport]
        [Guid("12337d35-94c6-48a0-bce7-6a9c69d4d600")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IApplicationDestinations
        {
            /// <summary>
            /// Must be called before RemoveDestination or RemoveAllDestinations so that they act on
            /// this app ID's list.
            /// </summary>
            void SetAppID([In, MarshalAs(UnmanagedType.LPWStr)] string pszAppID);
            void RemoveDestination([MarshalAs(UnmanagedType.IUnknown)] object punk);
            void RemoveAllDestinations();
        }

        /// <summary>
        /// These values are passed to AppendKnownCategory; only _RECENT is used in this class.
        /// </summary>
        internal enum KDC
        {
            _FREQUENT = 0x1,
            _RECENT = 0x2
        }

        /// <summary>
        /// Used only as the parameter type of IShellItem.GetDisplayName, which no method here
        /// calls.
        /// </summary>
        internal enum SIGDN : uint
        {
            SIGDN_NORMALDISPLAY,
            SIGDN_PARENTRELATIVEPARSING = 0x80018001,
            SIGDN_DESKTOPABSOLUTEPARSING = 0x80028000,
            SIGDN_PARENTRELATIVEEDITING = 0x80031001,
            SIGDN_DESKTOPABSOLUTEEDITING = 0x8004c000,
            SIGDN_FILESYSPATH = 0x80058000,
            SIGDN_URL = 0x80068000,
            SIGDN_PARENTRELATIVEFORADDRESSBAR = 0x8007c001,
            SIGDN_PARENTRELATIVE = 0x80080001
        }

        /// <summary>
        /// interface IShellItem: http://msdn.microsoft.com/en-us/library/bb761835.aspx
        /// </summary>
        [ComImport]
        [Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IShellItem
        {
            // Not supported: IBindCtx.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint BindToHandler([In, MarshalAs(UnmanagedType.Interface)] IntPtr pbc,
                [In] ref Guid bhid, [In] ref Guid riid, out IntPtr ppv);

            /// <summary>
            /// Because of PreserveSig, these IShellItem methods return raw HRESULTs as uint that a
            /// caller would have to check. Here the item from GetShellItemFromPath is only handed
            /// to RemoveDestination as an opaque object.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint GetParent(
                [MarshalAs(UnmanagedType.Interface)] out IShellItem ppsi);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint GetDisplayName([In] SIGDN sigdnName,
                [MarshalAs(UnmanagedType.LPWStr)] out string ppszName);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint GetAttributes([In] uint sfgaoMask, out uint psfgaoAttribs);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint Compare([In, MarshalAs(UnmanagedType.Interface)] IShellItem psi,
                [In] uint hint, out int piOrder);
        }

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into an exception, which the public methods'
        /// catch blocks convert to false. LPStruct passes each Guid to the native function by
        /// pointer.
        /// </summary>
        [DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        private static extern object CoCreateInstance(
            [MarshalAs(UnmanagedType.LPStruct), In] Guid rclsid,
            [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter,
            CLSCTX dwClsContext,
            [MarshalAs(UnmanagedType.LPStruct), In] Guid riid);

        // Read http://msdn.microsoft.com/en-us/library/dd391569(v=VS.85).aspx carefully
        // in order to understand the requirements for using this method.
        [DllImport("Shell32.dll", PreserveSig = false)]
        private static extern void SetCurrentProcessExplicitAppUserModelID(
            [MarshalAs(UnmanagedType.LPWStr)] string AppID);

        // Get a shell item from a regular path.
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint SHCreateItemFromParsingName(
            string path,
            IntPtr pbc,
            ref Guid riid,
            [MarshalAs(UnmanagedType.Interface)] out IShellItem shellItem);

        // published function for creating the jumplist in the appropriate category
        /// <summary>
        /// 創建Jump
        /// </summary>
        /// <param name="wszAppID"></param>
        /// <returns></returns>
        public static bool CreateJumpList(string wszAppID)
        {
            // A null or empty ID returns false before any native call is made.
            if (string.IsNullOrEmpty(wszAppID))
                return false;
            // set process ID
            SetCurrentProcessExplicitAppUserModelID(wszAppID);

            // The AppUserModelID call above sits outside this try, so a failure there reaches the
            // caller as an exception instead of a false return.
            try
            {
                // create the CustomDestinationList COM object
                ICustomDestinationList customDestinationList = (ICustomDestinationList)
                    CoCreateInstance(CLSID_DestinationList, null, CLSCTX._INPROC_SERVER,
                    IID_ICustomDestinationList);

                // The cast performs a QueryInterface, and a CoCreateInstance failure throws rather
                // than returning null, so this check only covers a null result.
                if (customDestinationList != null)
                {
                    // SetAppID must precede BeginList so the list being built belongs to this app
                    // ID and not to the process default.
                    customDestinationList.SetAppID(wszAppID);

                    uint cMinSlots;
                    // BeginList opens the edit session. The cMinSlots value is received but never
                    // used, and the returned array is only tested for null and then released.
                    var removedList = (IObjectArray)customDestinationList.BeginList(
                        out cMinSlots, ref IID_IObjectArray);

                    // append recent categories, if not empty
                    if (removedList != null)
                    {
                        // Only the Recent known category is appended, so the committed list
                        // contains recent items and no custom tasks.
                        customDestinationList.AppendKnownCategory(KDC._RECENT);

                        // CommitList ends the session that BeginList opened and publishes the
                        // list. When removedList is null, this block is skipped and nothing is
                        // committed.
                        customDestinationList.CommitList();

                        // ReleaseComObject drops the runtime wrapper's reference immediately
                        // instead of waiting for finalization; removedList is released before
                        // customDestinationList.
                        Marshal.ReleaseComObject(removedList);
                    }

                    Marshal.ReleaseComObject(customDestinationList);
                }
            }
            catch (Exception)
            {
                // Any COM failure or cast failure inside the try yields false.
                return false;
            }

            // The method also returns true when CoCreateInstance or BeginList returned null, even
            // though no list was committed in those cases.
            return true;
        }

        /// <summary>
        /// 清空Jump中app分批
        /// </summary>
        /// <param name="wszAppID"></param>
        /// <returns></returns>
        public static bool ClearJumpList(string wszAppID)
        {
            // A null or empty ID returns false before any COM object is created.
            if (string.IsNullOrEmpty(wszAppID))
                return false;
            try
            {
                // A new IApplicationDestinations object is created on every call; none is cached
                // between calls.
                var appDest = (IApplicationDestinations)CoCreateInstance(CLSID_ApplicationDestinations, null,
                    CLSCTX._INPROC_SERVER, IID_ApplicationDestinations);
                if (appDest != null)
                {
                    appDest.SetAppID(wszAppID);
                    // SetAppID selects the application whose destinations this call then clears.
                    appDest.RemoveAllDestinations();

                    Marshal.ReleaseComObject(appDest);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a shell item from a file system path.
        /// </summary>
        /// <param name="path">Required. Full path of the file.</param>
        /// <returns>Shell item for the given path.</returns>
        internal static IShellItem GetShellItemFromPath(string path)
        {
            // Both null and empty input raise ArgumentNullException. When called from
            // RemoveRecent, that exception is caught there and turned into false.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path",
                    "Shell item cannot be generated from null or empty path.");

            IShellItem shellItem;
            // This is the same IID as the Guid attribute on IShellItem, so the out parameter
            // receives that interface.
            Guid shellItemGuid = new Guid("43826D1E-E718-42EE-BC55-A1E261C37BFE");
            // Passing IntPtr.Zero as the second argument supplies no bind context, so the path is
            // parsed with default options.
            uint retCode = SHCreateItemFromParsingName(path, IntPtr.Zero, ref shellItemGuid, out shellItem);

            // Any nonzero HRESULT is converted into the matching .NET exception by
            // Marshal.GetExceptionForHR and thrown.
            if (retCode != 0)
                throw Marshal.GetExceptionForHR((int)retCode);

            return shellItem;
        }

        /// <summary>
        /// 從清單中移除最近的某一項目(指定路徑)
        /// </summary>
        /// <param name="wszAppID"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool RemoveRecent(string wszAppID, string path)
        {
            // Only the app ID is checked here; an empty path is rejected later by
            // GetShellItemFromPath, inside the try.
            if (string.IsNullOrEmpty(wszAppID))
                return false;
            try
            {
                var appDest = (IApplicationDestinations)CoCreateInstance(
                    CLSID_ApplicationDestinations, null, CLSCTX._INPROC_SERVER,
                    IID_ApplicationDestinations);
                if (appDest != null)
                {
                    appDest.SetAppID(wszAppID);
                    // The shell item is marshaled as IUnknown, and the destination in this app's
                    // list that matches it is removed.
                    appDest.RemoveDestination(GetShellItemFromPath(path));

                    Marshal.ReleaseComObject(appDest);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="wszAppID"></param>
        /// <returns></returns>
        public static bool DeleteJumpList(string wszAppID)
        {
            // This method has no app ID check; the value is passed straight to DeleteList.
            try
            {
                ICustomDestinationList customDestinationList = (ICustomDestinationList)
                    CoCreateInstance(CLSID_DestinationList, null, CLSCTX._INPROC_SERVER,
                    IID_ICustomDestinationList);
                if (customDestinationList != null)
                {
                    // DeleteList needs neither SetAppID nor a BeginList session, because it takes
                    // the app ID as its own argument.
                    customDestinationList.DeleteList(wszAppID);
                    Marshal.ReleaseComObject(customDestinationList);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
