/*
 * Keeps a per-catalog table that maps catalog keys to icon file names stored in a metadata folder
 * beside the catalog file, and loads icons from those files. ReloadImageList must run before any
 * method that reads m_ImgNames, because it creates or deserializes the table. RegisterIcon,
 * UnregisterIcon and ReregisterIcon each change the in-memory table, rewrite the whole image list
 * file and then add, delete or move one icon file. LoadIcon and SearchIcon return the shared
 * embedded DefaultIcon when nothing usable is found. ImageListBinder limits the type names the
 * image list file may name during deserialization.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Drawing;
using ComSystem.IODriver.Library;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
    public class IconCatalog
    {
        /// <summary>
        /// Catalog key to icon file name, relative to m_MetaInfoDirecotry; null until
        /// ReloadImageList has run.
        /// </summary>
        private Hashtable m_ImgNames;

        /// <summary>
        /// Static, so one default icon instance is shared by every IconCatalog; HasIcon relies on
        /// comparing against this exact reference.
        /// </summary>
        static private System.Drawing.Icon m_DefaultIcon;

        static public System.Drawing.Icon DefaultIcon
        {
            get
            {
                // Loaded lazily from the embedded resource on first access and cached for the rest
                // of the process.
                if (m_DefaultIcon == null)
                {
                    System.Reflection.Assembly execAssm = System.Reflection.Assembly.GetExecutingAssembly();
                    System.IO.Stream iconStream = execAssm.GetManifestResourceStream("norlatia.CatalogManager.Welredor-LCS2048-Base-Unit.ico");
                    m_DefaultIcon = new System.Drawing.Icon(iconStream);
                }

                return m_DefaultIcon;
            }
        }

        protected string m_MetaInfoDirecotry;

	    /// <summary>
	    /// The metadata folder sits next to the given file: for "C:\Data\catalog.dat" and a
	    /// MetaInfoDirectory setting of "Meta" it becomes "C:\Data\Meta".
	    /// </summary>
	    public IconCatalog(string path)
        {
            m_MetaInfoDirecotry = System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(path),
                norlatia.Properties.Settings.Default.MetaInfoDirectory);
	    }

        /// <summary>
        /// Returns false only when the saved list could not be deserialized; the table is then
        /// reset to empty and the broken file removed. I/O errors other than SerializationException
        /// are not caught here.
        /// </summary>
        public bool ReloadImageList()
        {
            System.IO.DirectoryInfo di = new DirectoryInfo(m_MetaInfoDirecotry);

            string imgPath = 
                System.IO.Path.Combine(m_MetaInfoDirecotry, norlatia.Properties.Settings.Default.ImageListFile);

            if (File.Exists(imgPath))
            {
                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(imgPath, System.IO.FileMode.Open, FileAccess.Read))
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        // The binder throws SerializationException for disallowed types, which
                        // lands in the catch below just like a corrupt file.
                        bf.Binder = new ImageListBinder();
                        m_ImgNames = bf.Deserialize(fs) as System.Collections.Hashtable;
                    }
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    try
                    {
                        // Failure to delete is ignored; the empty table is still installed.
                        System.IO.File.Delete(imgPath);
                    }
                    catch
                    {
                    }

                    m_ImgNames = new Hashtable(CaseInsensitiveHashCodeProvider.DefaultInvariant, CaseInsensitiveComparer.DefaultInvariant);
                    return false;
                }
            }
            else
            {
                // A plain file occupying the metadata folder's path is removed so the directory
                // can be created there.
                if (File.Exists(m_MetaInfoDirecotry))
                {
                    File.Delete(m_MetaInfoDirecotry);
                }

                if (!Directory.Exists(m_MetaInfoDirecotry))
                {
                    di.Create();
                }

                // Keys compare case-insensitively under the invariant culture, so "abc" and "ABC"
                // are the same entry.
                m_ImgNames = new Hashtable(CaseInsensitiveHashCodeProvider.DefaultInvariant, CaseInsensitiveComparer.DefaultInvariant);
            }

            return true;
        }

        /// <summary>
        /// Tries each configured extension in setting order on the given path; the first existing
        /// file that decodes wins, and an existing file that fails to decode just moves on to the
        /// next extension.
        /// </summary>
        public System.Drawing.Icon SearchIcon(string path)
        {
            foreach (string ext in norlatia.Properties.Settings.Default.IconExtention)
            {
                string fullPath = System.IO.Path.ChangeExtension(path, ext);

                System.IO.FileInfo fiInfo = new System.IO.FileInfo(fullPath);

                if (fiInfo.Exists)
                {
                    System.Drawing.Icon icon = CreateIcon(fullPath);
                    if (icon != null)
                    {
                        return icon;
                    }
                }
            }

            return DefaultIcon;
        }

        /// <summary>
        /// Devices without a table entry are left out; duplicate catalog keys among pDevices make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GenerateBitmapList(List<CatalogDevice> pDevices)
        {
            System.Collections.Generic.Dictionary<string, string> result =
                new Dictionary<string, string>();

            foreach (CatalogDevice dev in pDevices)
            {
                string catalogKey = dev.bstrDeviceCatalogKey;

                if (m_ImgNames.ContainsKey(catalogKey))
                {
                    string bitmapPath = m_ImgNames[catalogKey] as string;
                    result.Add(catalogKey, System.IO.Path.Combine(m_MetaInfoDirecotry, bitmapPath));
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the whole file into memory so the file handle is closed on return while the icon
        /// is built from the in-memory copy.
        /// </summary>
        public Icon CreateIcon(string path)
        {
            using (System.IO.FileStream fs = new FileStream(
                path, FileMode.Open, FileAccess.Read))
            {
                using (System.IO.BinaryReader br = new BinaryReader(fs))
                {
                    return CreateIcon(new MemoryStream(br.ReadBytes((int)br.BaseStream.Length)));
                }
            }
        }

        /// <summary>
        /// Accepts real icon data first, then any image format Bitmap can read; returns null only
        /// when Bitmap rejects the data with ArgumentException.
        /// </summary>
        public Icon CreateIcon(MemoryStream pStream)
        {
            try
            {
                return new Icon(pStream);
            }
            catch
            {
                try
                {
                    // The failed Icon attempt may have advanced the stream, so it is rewound
                    // before Bitmap reads it.
                    pStream.Position = 0;
                    Bitmap btMap = new Bitmap(pStream);
                    IntPtr intPtr = btMap.GetHicon();
                    return Icon.FromHandle(intPtr);
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike CreateIcon there is no bitmap fallback here; the entry's bytes must be icon data
        /// for the Icon constructor.
        /// </summary>
        public Icon LoadIconFromArchive(string key, Archive pArchive)
        {
            if (pArchive[key] != null)
            {
                return new Icon(new MemoryStream(pArchive[key]._pData.ToArray()));
            }
            else
            {
                return DefaultIcon;
            }
        }

        public bool ContainsIconForKey(string key)
        {
            return m_ImgNames.ContainsKey(key);
        }

        /// <summary>
        /// When the key is mapped but its file is missing or undecodable, the undecodable file is
        /// deleted and the key dropped from the in-memory table only; the saved list changes on the
        /// next register, unregister or reregister.
        /// </summary>
        public Icon LoadIcon(string key)
        {
            if (m_ImgNames.ContainsKey(key))
            {
                string iconFile = m_ImgNames[key] as string;
                string path = System.IO.Path.Combine(m_MetaInfoDirecotry, iconFile);

                if (File.Exists(path))
                {
                    System.Drawing.Icon icon = null;

                    try
                    {
                        icon = CreateIcon(path);
                    }
                    catch { }

                    if (icon != null)
                    {
                        return icon;
                    }

                    try
                    {
                        File.Delete(path);
                    }
                    catch { }
                }

                m_ImgNames.Remove(key);
            }

            return DefaultIcon;
        }

        /// <summary>
        /// Unknown keys are ignored. The list is saved before the icon file is deleted, so a failed
        /// delete still leaves the saved list without the entry.
        /// </summary>
        public void UnregisterIcon(string catalogKey)
        {
            if (m_ImgNames.ContainsKey(catalogKey))
            {
                string iconFile = m_ImgNames[catalogKey] as string;
                string path = System.IO.Path.Combine(m_MetaInfoDirecotry, iconFile);

                m_ImgNames.Remove(catalogKey);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                string tempImgPath = System.IO.Path.Combine(m_MetaInfoDirecotry, norlatia.Properties.Settings.Default.ImageListFile);

                try
                {
                    System.IO.FileInfo imgListInfo = new System.IO.FileInfo(tempImgPath);

                    if (imgListInfo.Exists)
                    {
                        // Clearing read-only lets Delete succeed on a list file that was marked
                        // read-only.
                        imgListInfo.IsReadOnly = false;
                        imgListInfo.Delete();
                    }

                    using (System.IO.FileStream fs = imgListInfo.Create())
                    {
                        formatter.Serialize(fs, m_ImgNames);
                    }
                }
                catch (Exception ex)
                {
                    throw new CatalogException(
                        CatalogException.Code.SaveImageList, m_MetaInfoDirecotry, ex);
                }

                try
                {
                    System.IO.File.Delete(path);
                }
                catch (Exception ex)
                {
                    throw new CatalogException(
                        CatalogException.Code.RemoveBitmap, path, ex);
                }
            }
        }

	    /// <summary>
	    /// Renames an entry: the icon file keeps its extension and takes the new key as base name,
	    /// e.g. "A1.ico" for key "B2" becomes "B2.ico" in the same folder. An existing entry for
	    /// newCatalogKey is overwritten.
	    /// </summary>
	    public void ReregisterIcon(string catalogKey, string newCatalogKey)
        {
            if (m_ImgNames.ContainsKey(catalogKey))
            {
                string iconFile = m_ImgNames[catalogKey] as string;
                string path = System.IO.Path.Combine(m_MetaInfoDirecotry, iconFile);
                string pathExt = System.IO.Path.GetExtension(path);
                string dir = System.IO.Path.GetDirectoryName(path);

                string newPath = System.IO.Path.ChangeExtension(
                    System.IO.Path.Combine(dir, newCatalogKey), pathExt);


                m_ImgNames.Remove(catalogKey);

                if (m_ImgNames.ContainsKey(newCatalogKey))
                {
                    m_ImgNames[newCatalogKey] = System.IO.Path.GetFileName(newPath);
                }
                else
                {
                    m_ImgNames.Add(newCatalogKey, System.IO.Path.GetFileName(newPath));
                }

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                string tempImgPath = System.IO.Path.Combine(m_MetaInfoDirecotry, norlatia.Properties.Settings.Default.ImageListFile);


                try
                {
                    System.IO.FileInfo imgListInfo = new System.IO.FileInfo(tempImgPath);

                    if (imgListInfo.Exists)
                    {
                        imgListInfo.IsReadOnly = false;
                        imgListInfo.Delete();
                    }

                    using (System.IO.FileStream fs = imgListInfo.Create())
                    {
                        formatter.Serialize(fs, m_ImgNames);
                    }
                }
                catch (Exception ex)
                {
                    throw new CatalogException(
                        CatalogException.Code.SaveImageList, m_MetaInfoDirecotry, ex);
                }

                try
                {
                    // File.Move throws when a file already exists at newPath; that and other move
                    // errors are reported with the RemoveBitmap code.
                    System.IO.File.Move(path, newPath);
                }
                catch (Exception ex)
                {
                    throw new CatalogException(
                        CatalogException.Code.RemoveBitmap, path, ex);
                }
            }
        }

        /// <summary>
        /// Writes the icon as "&lt;catalogKey&gt;.ico" in the metadata folder, overwriting any
        /// earlier file, then records it and saves the list. path is used only in the SaveImageList
        /// error.
        /// </summary>
        public void RegisterIcon(string path, string catalogKey, System.Drawing.Icon pIcon)
        {
            string bitmapExt = "ico";

            string tempPath = System.IO.Path.ChangeExtension(
                System.IO.Path.Combine(m_MetaInfoDirecotry, catalogKey), bitmapExt);

            try
            {
                if (!Directory.Exists(m_MetaInfoDirecotry))
                {
                    Directory.CreateDirectory(m_MetaInfoDirecotry);
                }

                using (FileStream fs = new System.IO.FileStream(
                   tempPath, FileMode.Create, System.IO.FileAccess.Write))
                {
                    pIcon.Save(fs);
                }
            }
            catch (Exception ex)
            {
                throw new CatalogException(
                    CatalogException.Code.SaveBitmap, catalogKey, ex);
            }

            // Replacing in place rather than Add avoids the ArgumentException Hashtable.Add throws
            // on an existing key.
            if (m_ImgNames.ContainsKey(catalogKey))
            {
                m_ImgNames[catalogKey] = System.IO.Path.GetFileName(tempPath);
            }
            else
            {
                m_ImgNames.Add(catalogKey, System.IO.Path.GetFileName(tempPath));
            }

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            string tempImgPath = System.IO.Path.Combine(m_MetaInfoDirecotry, norlatia.Properties.Settings.Default.ImageListFile);

            try
            {
                System.IO.FileInfo imgListInfo = new System.IO.FileInfo(tempImgPath);

                if (imgListInfo.Exists)
                {
                    imgListInfo.IsReadOnly = false;
                    imgListInfo.Delete();
                }

                using (System.IO.FileStream fs = imgListInfo.Create())
                {
                    formatter.Serialize(fs, m_ImgNames);
                }
            }
            catch (Exception ex)
            {
                // If the list cannot be saved the new icon file is removed again; when that
                // removal also fails, the reported code becomes SaveImageListAndDeleteBitmap
                // instead of SaveImageList.
                try
                {
                    // in error handling
                    File.Delete(tempPath);
                }
                catch(Exception ex2)
                {
                    throw new CatalogException(
                        CatalogException.Code.SaveImageListAndDeleteBitmap, tempPath, ex2);
                }

                throw new CatalogException(
                    CatalogException.Code.SaveImageList, path, ex);
            }
        }

	    /// <summary>
	    /// Returns false only when the file's data is neither an icon nor a readable bitmap; a
	    /// missing file makes CreateIcon throw. The device's icon is set before RegisterIcon, so it
	    /// stays set if registering throws.
	    /// </summary>
	    public bool SetIcon(string path, CatalogDevice pDevice)
        {
            Icon icon = CreateIcon(path);

            if (icon == null)
            {
                return false;
            }

            pDevice.pIcon = icon;
            RegisterIcon(path /*not necessary*/, pDevice.bstrDeviceCatalogKey, icon);

            return true;
        }

        public bool HasIcon(CatalogDevice pDevice)
        {
            // Reference comparison: any icon loaded from a file counts as own, even if its image
            // matches the default.
            return pDevice.pIcon != DefaultIcon;
        }
    }

    /// <summary>
    /// Used only when reading the image list back; returning null from BindToType leaves type
    /// resolution to the formatter for accepted names.
    /// </summary>
    internal sealed class ImageListBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Both checks must pass: the assembly name must start with "mscorlib" and IsAllowed
            // must accept the type name; anything else aborts deserialization with
            // SerializationException.
            if (assemblyName != null
                && assemblyName.StartsWith("mscorlib", StringComparison.OrdinalIgnoreCase)
                && IsAllowed(typeName))
            {
                return null;
            }

            throw new System.Runtime.Serialization.SerializationException(
                "Unexpected type in image list: " + typeName);
        }

        private static bool IsAllowed(string typeName)
        {
            if (typeName == null)
            {
                return false;
            }

            // These four are accepted by exact name, ahead of the '[' rejection that follows.
            if (typeName == "System.String" || typeName == "System.Object"
                || typeName == "System.String[]" || typeName == "System.Object[]")
            {
                return true;
            }

            // Rejects array, generic ('`') and nested ('+') type names, e.g.
            // "System.Collections.Generic.List`1".
            if (typeName.IndexOfAny(new char[] { '[', '`', '+' }) >= 0)
            {
                return false;
            }

            int lastDot = typeName.LastIndexOf('.');
            if (lastDot < 0)
            {
                return false;
            }

            string ns = typeName.Substring(0, lastDot);
            // The namespace must match exactly: "System.Collections.Hashtable" passes, while
            // "System.Collections.Specialized.StringCollection" fails because its namespace is
            // "System.Collections.Specialized".
            return ns == "System.Collections" || ns == "System.Globalization";
        }
    }
}
