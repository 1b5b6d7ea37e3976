/*
 * Reads and writes a catalog archive file in one of two layouts. WriteToFile puts a caller's
 * stream and a set of files into this object, serializes the whole object with BinaryFormatter,
 * and writes a four-byte stamp followed by the gzip-compressed serialized bytes. LoadFromFile uses
 * the first four bytes to pick a reader. A ZIP local file header selects the older layout, whose
 * whole file is read into a memory stream. The stamp selects the newer layout, which is
 * decompressed and deserialized back into an Archive. Anything else, or any exception, yields
 * null, and stored items are then fetched by key through the indexer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using norlatia.CatalogManager;
using System.IO.Compression;


namespace norlatia.CatalogManager
{
    /// <summary>
    /// WriteToFile serializes this instance as one object graph, so the item dictionary and the
    /// stored stream are written and restored with it.
    /// </summary>
    [Serializable]
    public class Archive
    {
        /// <summary>
        /// Result of CheckFormat, decided only from the first four bytes of the file.
        /// </summary>
        private enum ArchiveFormat
        {
            Invalid,
            New,
            Old
        }

        [Serializable]
        public class ImageArchive
        {
            /// <summary>
            /// Keys are the caller's keys from WriteToFile's path dictionary; Add throws on a key
            /// already present, so repeating a key across two WriteToFile calls on one instance
            /// fails.
            /// </summary>
            internal Dictionary<string, Item> m_dicItems = new Dictionary<string, Item>();
            [Serializable]
            public class Item
            {
                private string m_strName;
                public string _strName { get { return m_strName; } }
                private long m_lSize;
                public long _lSize { get { return m_lSize; } }
                private MemoryStream m_pData;
                /// <summary>
                /// Each read returns a new stream over a copy of the stored bytes, positioned at
                /// zero, so a caller reading or disposing it leaves the stored data untouched.
                /// </summary>
                public MemoryStream _pData { get { return new MemoryStream(m_pData.ToArray()); } }
                /// <summary>
                /// BitmapArchiveToMemory passes the file name without its directory and the length
                /// of the copied bytes.
                /// </summary>
                public Item(string strName, long lSize, MemoryStream pMemory)
                {
                    m_strName = strName;
                    m_pData = pMemory;
                    m_lSize = lSize;
                }
            }
        }

        private ImageArchive m_pData = new ImageArchive();
        /// <summary>
        /// Chunk size used by LoadArchive when draining the gzip stream.
        /// </summary>
        private const int DATALENGTH = 100;
        private static readonly byte[] STAMP = { 0x43, 0x41, 0x54, 0x41 }; // "CATA"
        /// <summary>
        /// The ZIP signature bytes 50 4B 03 04 read as a UInt32 in little-endian order.
        /// </summary>
        public const UInt32 PKZIP_header = 0x04034B50; // Local file header in ZIP archives 

        private MemoryStream m_pCoBrickInMemory;

        public Archive() { }

        /// <summary>
        /// Returns null for an unknown key instead of throwing; an archive loaded from the older
        /// layout has an empty dictionary, so every lookup on it returns null.
        /// </summary>
        public Archive.ImageArchive.Item this[string strKey]
        {
            get
            {
                if (m_pData.m_dicItems.ContainsKey(strKey))
                    return m_pData.m_dicItems[strKey];
                else
                    return null;
            }
        }

        /// <summary>
        /// Files shorter than four bytes are Invalid; the ZIP check runs before the stamp check.
        /// Errors opening the file propagate to LoadFromFile, which turns them into null.
        /// </summary>
        private static ArchiveFormat CheckFormat(string strPath)
        {
            using (var reader = new FileStream(strPath, FileMode.Open, FileAccess.Read))
                using (var file_reader = new BinaryReader(reader))
                {
                    if (file_reader.BaseStream.Length < STAMP.Length)
                        return ArchiveFormat.Invalid;
                    else
                    {
                        byte[] src = file_reader.ReadBytes(STAMP.Length);
                        // BitConverter uses the machine's byte order, so the match against the ZIP
                        // constant holds on little-endian machines.
                        UInt32 zip_ent = BitConverter.ToUInt32(src, 0);
                        if (PKZIP_header == zip_ent)
                        {
                            return ArchiveFormat.Old;
                        }
                        else
                            for (int i = 0; i < STAMP.Length; i++)
                            {
                                if (src[i] != STAMP[i])
                                    return ArchiveFormat.Invalid;
                            }
                        // New Archive Format
                        return ArchiveFormat.New;
                    }
                }
        }

        /// <summary>
        /// Each path's file is read whole into its own memory stream and added under its key, so
        /// items from earlier calls stay and accumulate.
        /// </summary>
        private void BitmapArchiveToMemory(Dictionary<string, string> dicFilePaths)
        {
            foreach (KeyValuePair<string,string> kvPair in dicFilePaths)
            {
                using (FileStream pReader = new FileStream(kvPair.Value, FileMode.Open, FileAccess.Read))
                    using (BinaryReader pFileReader = new BinaryReader(pReader))
                        using (MemoryStream pMemory = new MemoryStream())
                            using (BinaryWriter pWriter = new BinaryWriter(pMemory))
                            {
                                pWriter.Write(pFileReader.ReadBytes((int)pFileReader.BaseStream.Length));
                                m_pData.m_dicItems.Add(kvPair.Key, new ImageArchive.Item(Path.GetFileName(kvPair.Value), pMemory.Length, pMemory));
                            }
            }
        }

        /// <summary>
        /// Returns null for an unrecognised file, for any exception during reading, and when
        /// deserialization is rejected; an older-layout result carries only the raw stream.
        /// </summary>
        public static Archive LoadFromFile(string strSourcePath)
        {
            try
            {
                switch (CheckFormat(strSourcePath))
                {
                    case ArchiveFormat.Invalid:
                        return null;
                    case ArchiveFormat.Old:
                        return new Archive { m_pCoBrickInMemory = LoadOldArchive(strSourcePath) };
                    case ArchiveFormat.New:
                        return LoadArchive(strSourcePath);
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Skips the stamp, loads the rest of the file into memory, decompresses it and
        /// deserializes an Archive. A SerializationException, including one thrown by
        /// ArchiveBinder, gives null here; other exceptions reach LoadFromFile.
        /// </summary>
        private static Archive LoadArchive(string strSourcePath)
        {
            Archive reval = null;
            using (FileStream pSourceStream = new FileStream(strSourcePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader pSourceReader = new BinaryReader(pSourceStream))
                {
                    pSourceReader.BaseStream.Seek(STAMP.Length, SeekOrigin.Begin);
                    using (MemoryStream pCompressedMemory = new MemoryStream(pSourceReader.ReadBytes((int)pSourceStream.Length - STAMP.Length)))
                        using (GZipStream pGZipStream = new GZipStream(pCompressedMemory, CompressionMode.Decompress))
                            using (BinaryReader pGzipReader = new BinaryReader(pGZipStream))
                                using (MemoryStream pUncompressedMemory = new MemoryStream())
                                using (BinaryWriter pGzipWriter = new BinaryWriter(pUncompressedMemory))
                                {
                                    // read all data stored in gzip stream and put to memory buffer
                                    byte[] aData;
                                    // ReadBytes returns fewer bytes than asked only at the end of
                                    // the stream, so a short or empty chunk ends the loop: 250
                                    // decompressed bytes are read as 100, 100 and 50; 200 bytes as
                                    // 100, 100 and 0.
                                    do
                                    {
                                        aData = pGzipReader.ReadBytes(DATALENGTH);
                                        pGzipWriter.Write(aData);
                                    } while (aData.Length >= DATALENGTH);
                                    pGzipWriter.Flush();
                                    // deserialize class archive from memory buffer
                                    BinaryFormatter pArchiveDeserializer = new BinaryFormatter();
                                    // Set before Deserialize so every type name met in the stream
                                    // passes through BindToType.
                                    pArchiveDeserializer.Binder = new ArchiveBinder();
                                    // Writing left the position at the end; without rewinding,
                                    // Deserialize would start at the end of the data.
                                    pUncompressedMemory.Position = 0;
                                    try
                                    {
                                        reval = pArchiveDeserializer.Deserialize(pUncompressedMemory) as Archive;
                                    }
                                    catch (System.Runtime.Serialization.SerializationException)
                                    {
                                        return null;
                                    }
                                }
                }
            return reval;
        }

        /// <summary>
        /// Lets the reader build only the types that WriteToFile stores; any other type in the
        /// file stops the read with a SerializationException.
        /// </summary>
        private sealed class ArchiveBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// The comparer's runtime type is listed because the dictionary stores its comparer
            /// along with its entries.
            /// </summary>
            private static readonly Type[] ALLOWED_TYPES = {
                typeof(Archive), typeof(ImageArchive), typeof(ImageArchive.Item),
                typeof(Dictionary<string, ImageArchive.Item>), typeof(KeyValuePair<string, ImageArchive.Item>),
                EqualityComparer<string>.Default.GetType(), typeof(MemoryStream) };

            /// <summary>
            /// The type is resolved from its assembly-qualified name; a name that does not resolve
            /// gives null, which is not in the list, so it is rejected as well.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type pType = Type.GetType(typeName + ", " + assemblyName);
                if (Array.IndexOf(ALLOWED_TYPES, pType) >= 0)
                    return pType;
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in archive: " + typeName);
            }
        }

        /// <summary>
        /// Checks the signature again, then rewinds so the copied bytes include the header; returns
        /// null when the first four bytes are not the ZIP signature.
        /// </summary>
        private static MemoryStream LoadOldArchive(string strSourcePath)
        {
            using (FileStream pSourceStream = new FileStream(strSourcePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader pSourceReader = new BinaryReader(pSourceStream))
                {   
                    UInt32 value = pSourceReader.ReadUInt32();
                    if (PKZIP_header == value)
                    {
                        pSourceReader.BaseStream.Position = 0;
                        using (MemoryStream pMemoryStream = new MemoryStream(pSourceReader.ReadBytes((int)pSourceStream.Length)))
                        {
                            return pMemoryStream;
                        }
                    }
                }
            return null;
        }

        /// <summary>
        /// For the older layout this holds the file's bytes; for the newer layout it is the stream
        /// restored from the serialized archive.
        /// </summary>
        public MemoryStream _pCoBrickInMemory
        { 
            get { return m_pCoBrickInMemory; } 
        }

        /// <summary>
        /// The stream and items are attached before Serialize so they are part of the written
        /// graph. FileMode.Create replaces an existing file. The stamp is written uncompressed
        /// ahead of the gzip data, which LoadArchive skips by seeking past it.
        /// </summary>
        public void WriteToFile(string strTargetPath, MemoryStream pCobrick, Dictionary<string, string> dicPaths)
        {
            m_pCoBrickInMemory = pCobrick;
            BitmapArchiveToMemory(dicPaths);
            // Serialize to memory buffer
            BinaryFormatter pSerializer = new BinaryFormatter();
            using (FileStream pTargetStream = new FileStream(strTargetPath, FileMode.Create, FileAccess.Write))
                using (BinaryWriter pMainWriter = new BinaryWriter(pTargetStream))
                {
                    pMainWriter.Write(STAMP);
                    using (MemoryStream pArchiveInMemory = new MemoryStream())
                    {
                        // Compose archive
                        pSerializer.Serialize(pArchiveInMemory, this);
                        // Save and compress the whole archive via gzip
                        using (GZipStream pGZipStream = new GZipStream(pMainWriter.BaseStream, CompressionMode.Compress))
                            using (BinaryWriter pGZipWriter = new BinaryWriter(pGZipStream))
                                pGZipWriter.Write(pArchiveInMemory.ToArray());
                    }
                }
        }

    }
}
