/*
 * Static helpers used across the program. They marshal layout-defined objects into one contiguous
 * byte array and back, as PDOGroup does for serialization, and pick an unused timestamp-named temp
 * folder. Others remove leftover work folders and files, clear read-only attributes, measure
 * directory size and free drive space, and show message boxes with the program's standard
 * captions. The byte conversions must match: ConvertFromBYTEs reads objects back in the order and
 * sizes that ConvertToBYTEs wrote them.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.IO;

namespace norlatia.Misc
{
    public static class Utility
    {

        public static byte[] ConvertToBYTEs(Array aryObjectsToBeConverted)
        {
            if (aryObjectsToBeConverted != null)
            {
                // The first pass sums the marshalled size of every element so the buffer can be
                // allocated at its exact length. For elements of 8 and 4 bytes the buffer is 12
                // bytes, and the second element starts at offset 8.
                int iLen = 0;

                for (int iPos = 0; iPos < aryObjectsToBeConverted.Length; iPos++)
                {
                    if (aryObjectsToBeConverted != null)
                        iLen += Marshal.SizeOf(aryObjectsToBeConverted.GetValue(iPos));
                }

                byte[] aryRetVal = new byte[iLen];

                // Pinning stops the garbage collector from moving the array while raw addresses
                // into it are in use.
                GCHandle hPinned = GCHandle.Alloc(aryRetVal, GCHandleType.Pinned);
                IntPtr hPStorage = hPinned.AddrOfPinnedObject();
                for (int iPos = 0; iPos < aryObjectsToBeConverted.Length; iPos++)
                {
                    // The buffer is newly allocated, so there is no old content to release and
                    // false is passed.
                    Marshal.StructureToPtr(aryObjectsToBeConverted.GetValue(iPos), hPStorage, false);
                    // The pointer moves on by this element's marshalled size; going through
                    // ToInt64 keeps the whole address on 64-bit.
                    hPStorage = new IntPtr(hPStorage.ToInt64() + Marshal.SizeOf(aryObjectsToBeConverted.GetValue(iPos)));
                }
                hPinned.Free();

                return aryRetVal;
            }
            // A null array gives null; an empty one gives a zero-length buffer.
            return null;
        }

        public static void ConvertFromBYTEs(byte[] aryBuffer,ArrayList lstTypes)
        {
            // With a null buffer or list nothing is read, and the list keeps its entries.
            if ((aryBuffer != null) &&
                (lstTypes != null))
            {
                GCHandle hPinned = GCHandle.Alloc(aryBuffer, GCHandleType.Pinned);
                try
                {
                    IntPtr hPStorage = hPinned.AddrOfPinnedObject();
                    for (int iPos = 0; iPos < lstTypes.Count; iPos++)
                    {
                        // Each entry's runtime type is the template for the structure read at the
                        // current offset, and the entry is replaced by the result before the
                        // offset advances by its size.
                        lstTypes[iPos] = Marshal.PtrToStructure(hPStorage,lstTypes[iPos].GetType());
                        hPStorage = new IntPtr(hPStorage.ToInt64() + Marshal.SizeOf(lstTypes[iPos]));
                    }
                }
                finally
                {
                    // The finally block releases the pin even when reading a structure fails.
                    hPinned.Free();
                }
            }
        }

        // Method:  GetTempFolderName
        public static String GetTempFolderName(String strDirectory)
        {
            String strBasePath = strDirectory;
            String strNextTempFolderName = null;
            // The name is a UTC timestamp down to ten-thousandths of a second. The loop retries
            // until no folder with that name plus ".fbr" exists in the directory.
            do
            {
                strNextTempFolderName = DateTime.UtcNow.ToString("yyyyMMddHHmmssffff");
            }
            while (Directory.Exists(Path.ChangeExtension(Path.Combine(strBasePath, strNextTempFolderName), ".fbr")));
            // The returned path lacks the ".fbr" extension that the existence check added.
            return Path.Combine(strBasePath, strNextTempFolderName);
        }


        /// <summary>
        /// Secures the destination file.
        /// </summary>
        /// <param name="strPath">The file name.</param>
        public static void SecureDestinationFile(String strPath)
        {
            FileInfo fiFile = new FileInfo(strPath);
            if (fiFile.Exists)
            {
                // The read-only attribute is cleared first, since deleting a read-only file fails.
                if ((File.GetAttributes(strPath) & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(strPath, File.GetAttributes(strPath) & ~FileAttributes.ReadOnly);
                }
                fiFile.Delete();
            }
        }

        // Method:  SecureDestinationDir
        public static void SecureDestinationDir(String strPath, bool bRecursive)
        {
            // Clears read-only on the directory, its files and its subdirectories, but deletes
            // nothing. The contents of subdirectories are handled only when bRecursive is true,
            // and a missing directory is left alone.
            DirectoryInfo diDir = new DirectoryInfo(strPath);

            if (diDir.Exists)
            {

                // File.GetAttributes and File.SetAttributes also accept directory paths, so the
                // same calls serve folders.
                if ((File.GetAttributes(strPath) & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(strPath, File.GetAttributes(strPath) & ~FileAttributes.ReadOnly);
                }

                FileInfo[] lstFiles = diDir.GetFiles();
                foreach (FileInfo fiFile in lstFiles)
                {
                    if ((File.GetAttributes(fiFile.FullName) & FileAttributes.ReadOnly) != 0)
                    {
                        File.SetAttributes(fiFile.FullName, File.GetAttributes(fiFile.FullName) & ~FileAttributes.ReadOnly);
                    }
                }

                DirectoryInfo[] lstDirs = diDir.GetDirectories();
                foreach (DirectoryInfo diSubDir in lstDirs)
                {
                    if ((File.GetAttributes(diSubDir.FullName) & FileAttributes.ReadOnly) != 0)
                    {
                        File.SetAttributes(diSubDir.FullName, File.GetAttributes(diSubDir.FullName) & ~FileAttributes.ReadOnly);
                    }
                    if (bRecursive)
                        SecureDestinationDir(diSubDir.FullName, true);
                }
            }
        }
 
        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so the debugger steps over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Clean(string strDirectory)
        {
            // Removes work folders ending in ".fbr" with all their contents, then files with the
            // CDC and CoBr extensions. Each failed deletion is ignored and the next item is tried.
            string[] pDirs = Directory.GetDirectories(strDirectory, "*.fbr");

            foreach (string strDir in pDirs)
            {
                try
                {
                    Directory.Delete(strDir, true);
                }
                catch (Exception)
                {
                }
            }

            string[] pFiles = Directory.GetFiles(strDirectory, "*.CDC");

            foreach (string strFile in pFiles)
            {
                try
                {
                    File.Delete(strFile);
                }
                catch (Exception)
                {
                }
            }

            string[] pFiles1 = Directory.GetFiles(strDirectory, "*.CoBr");

            foreach (string strFile in pFiles1)
            {
                try
                {
                    File.Delete(strFile);
                }
                catch (Exception)
                {
                }
            }
            return;
        }
        // Method:  GetDirectorySize
        public static long GetDirectorySize(string strPath)
        {
            // Adds the lengths of all files here and, recursively, in every subdirectory; a
            // missing path gives 0.
            long lSize = 0;

            DirectoryInfo diDir = new DirectoryInfo(strPath);

            if (diDir.Exists)
            {
                FileInfo[] lstFiles = diDir.GetFiles();
                foreach (FileInfo fiFile in lstFiles)
                {
                    lSize += fiFile.Length;
                }

                DirectoryInfo[] lstDirs = diDir.GetDirectories();
                foreach (DirectoryInfo fiSubDir in lstDirs)
                {
                    lSize += GetDirectorySize(fiSubDir.FullName);
                }
                return lSize;
            }
            return 0;
        }

        public static bool DriveCheck(String strPath, long lSizeNeeded)
        {
            // Only the root of the path is used, and it names the drive whose free space is
            // checked.
            DirectoryInfo diDir = new DirectoryInfo(strPath);

            DriveInfo drive = new DriveInfo(diDir.Root.Name);
            // Returns true when the free space is at least lSizeNeeded, so an exactly equal amount
            // counts as enough.
            if (drive.AvailableFreeSpace < lSizeNeeded)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static void Alert(Exception exception)
        {
        }

        public static void ShowErrorMessageWithDiskspaceCheck(IWin32Window pParent, string strMessage)
        {
            DirectoryInfo diDir = new DirectoryInfo(NORLATIAConfig.p_ProjectRoot);

            DriveInfo drive = new DriveInfo(diDir.Root.Name);
            // With fewer than 20000000 bytes free on the project root's drive, the low disk space
            // text replaces the caller's message.
            if (drive.AvailableFreeSpace < 20000000)
            {
                Utility.ShowErrorMessage(pParent, Messages.LOW_DISK_SPACE);
            }
            else
            {
                Utility.ShowErrorMessage(pParent, strMessage);
            }
        }

        public static void ShowErrorMessage(IWin32Window pParent, string strMessage)
        {
            MessageBox.Show(pParent,
                            strMessage,
                            StringTbl.MSG_BOX_CAP_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }

        public static void ShowWarningMessage(IWin32Window pParent, string strMessage)
        {
            MessageBox.Show(pParent,
                            strMessage,
                            StringTbl.MSG_BOX_CAP_INFO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
        }

        public static void ShowInfoMessage(IWin32Window pParent, string strMessage)
        {
            MessageBox.Show(pParent,
                            strMessage,
                            StringTbl.MSG_BOX_CAP_INFO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        public static DialogResult ShowQueryContinueMessage(IWin32Window pParent, string strMessage)
        {
            StringBuilder strbMessage = new StringBuilder();

            // The caller's text is followed on a new line by the continue confirmation, and the
            // user's Yes or No choice is returned.
            strbMessage.AppendLine(strMessage);
            strbMessage.Append(Messages.ERMSG_MSG_CONTINUE_CONFIRM);

            return MessageBox.Show(pParent,
                            strbMessage.ToString(),
                            StringTbl.MSG_BOX_CAP_QUERY,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
        }
       public static void ArugumentOutOfRangeError(ArgumentOutOfRangeException outOfRangeException,
                                                    Control pCtrl,Control pParent)
        {
          
            // The message combines the general range error text with the control's text in
            // parentheses, shown over pParent.
            MessageBox.Show(pParent,String.Format("{0} ({1})",Messages.ERMSG_GEN_HIGHLOW_ILLEGAL,pCtrl.Text),
                            StringTbl.MSG_BOX_CAP_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }
    }
}
