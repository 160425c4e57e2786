/*
 * Folder picker on the Windows common item dialog (IFileOpenDialog in folder mode), which can
 * return several folders at once. Title and InitialDirectory are applied before the dialog shows;
 * FileName holds the chosen folder paths after ShowDialog returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace DupInOut.Classes
{
    /// <summary>
    /// Wraps the shell's file open dialog in folder-picking mode. Each ShowDialog call creates,
    /// configures, shows and releases its own dialog object, so one instance can be shown again
    /// with the same Title and InitialDirectory.
    /// </summary>
    public class FolderSelectDialog
    {
        #region Global Declarations

        /// <summary>
        /// Set once at construction, it decides on every show whether FOS_ALLOWMULTISELECT is
        /// added.
        /// </summary>
        private readonly bool multiSelect;

        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>
        /// This is replaced only when the dialog is confirmed, so a cancelled dialog leaves the
        /// paths of the previous pick in place.
        /// </summary>
        public string[] FileName { get; private set; }

        #endregion Global Declarations

        public FolderSelectDialog(bool multiSelect)
        {
            this.multiSelect = multiSelect;
            // An empty array rather than null lets callers read Length before any dialog has been
            // confirmed.
            FileName = new string[0];
        }

        #region Dialog

        /// <summary>
        /// Shows the modal picker; true when the user chose at least one folder.
        /// </summary>
        public bool ShowDialog(IntPtr hWndOwner)
        {
            // Instantiating the ComImport class makes the runtime create the COM object registered
            // under its Guid, and the cast queries that object for IFileOpenDialog.
            IFileOpenDialog dialog = (IFileOpenDialog)new FileOpenDialogRCW();

            try
            {
                uint options;
                // Reading the current options first and OR-ing in the new flags keeps the dialog's
                // default flags instead of replacing them.
                dialog.GetOptions(out options);
                options |= FOS_PICKFOLDERS | FOS_FORCEFILESYSTEM;
                if (multiSelect) { options |= FOS_ALLOWMULTISELECT; }
                dialog.SetOptions(options);

                if (!string.IsNullOrEmpty(Title)) { dialog.SetTitle(Title); }

                // A path that no longer exists is skipped, so the dialog opens at its own default
                // folder instead.
                if (!string.IsNullOrEmpty(InitialDirectory) && Directory.Exists(InitialDirectory))
                {
                    Guid shellItemGuid = typeof(IShellItem).GUID;
                    IShellItem folder;
                    // The native call returns an HRESULT. Only 0 (success) sets the start folder;
                    // any failure is ignored and the dialog still shows.
                    if (SHCreateItemFromParsingName(InitialDirectory, IntPtr.Zero, ref shellItemGuid, out folder) == 0)
                    {
                        dialog.SetFolder(folder);
                    }
                }

                // Show is declared PreserveSig, so a cancel comes back as a nonzero HRESULT
                // instead of an exception, and the call ends with false.
                if (dialog.Show(hWndOwner) != 0) { return false; }

                IShellItemArray results;
                // GetResults is used instead of GetResult because it returns every selected folder
                // when multiselect is on.
                dialog.GetResults(out results);

                uint count;
                results.GetCount(out count);

                List<string> paths = new List<string>();
                for (uint i = 0; i < count; i++)
                {
                    IShellItem item;
                    results.GetItemAt(i, out item);

                    IntPtr pathPointer;
                    // SIGDN_FILESYSPATH asks for a plain file-system path, and FOS_FORCEFILESYSTEM
                    // set above keeps items without such a path out of the results.
                    item.GetDisplayName(SIGDN_FILESYSPATH, out pathPointer);
                    paths.Add(Marshal.PtrToStringUni(pathPointer));
                    // The shell allocates the name with the COM task allocator, so it is freed
                    // here once it has been copied into a managed string.
                    Marshal.FreeCoTaskMem(pathPointer);
                }

                FileName = paths.ToArray();
                // With one folder picked, this gives a one-element array and true.
                return FileName.Length > 0;
            }
            finally
            {
                // This runs on every exit, including the cancel path, so the dialog's COM object
                // is released whether or not a folder was chosen.
                Marshal.ReleaseComObject(dialog);
            }
        }

        #endregion Dialog

        #region Native Declarations

        private const uint FOS_PICKFOLDERS = 0x20;
        private const uint FOS_FORCEFILESYSTEM = 0x40;
        private const uint FOS_ALLOWMULTISELECT = 0x200;
        private const uint SIGDN_FILESYSPATH = 0x80058000;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = true)]
        private static extern int SHCreateItemFromParsingName(string pszPath, IntPtr pbc, ref Guid riid, out IShellItem ppv);

        [ComImport, Guid("DC1C5A9C-E88A-4dde-A5A1-60F82A20AEF7")]
        private class FileOpenDialogRCW
        {
        }

        /// <summary>
        /// Methods are bound by slot position, not by name. They must stay in the native
        /// interface's order, with the inherited IModalWindow and IFileDialog members first, even
        /// those that are never called.
        /// </summary>
        [ComImport, Guid("d57c7288-d4ad-4768-be02-9d969532d960"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IFileOpenDialog
        {
            [PreserveSig] int Show(IntPtr parent);
            void SetFileTypes(uint cFileTypes, IntPtr rgFilterSpec);
            void SetFileTypeIndex(uint iFileType);
            void GetFileTypeIndex(out uint piFileType);
            void Advise(IntPtr pfde, out uint pdwCookie);
            void Unadvise(uint dwCookie);
            void SetOptions(uint fos);
            void GetOptions(out uint pfos);
            void SetDefaultFolder(IShellItem psi);
            void SetFolder(IShellItem psi);
            void GetFolder(out IShellItem ppsi);
            void GetCurrentSelection(out IShellItem ppsi);
            void SetFileName([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetFileName(out IntPtr pszName);
            void SetTitle([MarshalAs(UnmanagedType.LPWStr)] string pszTitle);
            void SetOkButtonLabel([MarshalAs(UnmanagedType.LPWStr)] string pszText);
            void SetFileNameLabel([MarshalAs(UnmanagedType.LPWStr)] string pszLabel);
            void GetResult(out IShellItem ppsi);
            void AddPlace(IShellItem psi, int fdap);
            void SetDefaultExtension([MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);
            void Close(int hr);
            void SetClientGuid(ref Guid guid);
            void ClearClientData();
            void SetFilter(IntPtr pFilter);
            void GetResults(out IShellItemArray ppenum);
            void GetSelectedItems(out IShellItemArray ppsai);
        }

        /// <summary>
        /// Only GetDisplayName is called; the other members hold the vtable slots before and after
        /// it.
        /// </summary>
        [ComImport, Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellItem
        {
            void BindToHandler(IntPtr pbc, ref Guid bhid, ref Guid riid, out IntPtr ppv);
            void GetParent(out IShellItem ppsi);
            void GetDisplayName(uint sigdnName, out IntPtr ppszName);
            void GetAttributes(uint sfgaoMask, out uint psfgaoAttribs);
            void Compare(IShellItem psi, uint hint, out int piOrder);
        }

        /// <summary>
        /// The interface is declared in full so that GetCount and GetItemAt land on their native
        /// slots.
        /// </summary>
        [ComImport, Guid("b63ea76d-1f85-456f-a19c-48159efa858b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellItemArray
        {
            void BindToHandler(IntPtr pbc, ref Guid bhid, ref Guid riid, out IntPtr ppvOut);
            void GetPropertyStore(int flags, ref Guid riid, out IntPtr ppv);
            void GetPropertyDescriptionList(IntPtr keyType, ref Guid riid, out IntPtr ppv);
            void GetAttributes(int attribFlags, uint sfgaoMask, out uint psfgaoAttribs);
            void GetCount(out uint pdwNumItems);
            void GetItemAt(uint dwIndex, out IShellItem ppsi);
            void EnumItems(out IntPtr ppenumShellItems);
        }

        #endregion Native Declarations
    }
}
