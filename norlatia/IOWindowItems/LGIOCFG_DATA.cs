/*
 * Holds one device configuration as a concise DCF byte image plus an optional companion XML file
 * with the .cobr extension, and moves it between disk, byte arrays and a project upload.
 * SaveCoBrickFiles reads both files from disk, keeping the DCF as read and the XML
 * gzip-compressed, and the length and data properties expose those two streams. The reverse path
 * starts from SetConciseDCF plus SetCobrXML, which unpacks gzip bytes, or SetDummyCobrXML.
 * WriteToFile then puts the DCF and the unpacked XML back on disk, and Upload does that before
 * handing the path to the project. Reading from disk fills only the zipped XML stream, while the
 * setters fill only the raw one.
 */
namespace norlatia.IOWindowItems
{
    using Belrilor.BrickInterop.CanOpen;
    using System.ComponentModel.Design;
    using System.IO;
    using System.IO.Compression;
    using System.Windows.Forms;
    using System.Xml.Schema;

    public class LGIOCFG_DATA
    {
        private MemoryStream m_pConciseDCF = null;
        /// <summary>
        /// Gzip-compressed .cobr content, filled only by SaveCobrXML and read only through the
        /// _iCOBR_ properties.
        /// </summary>
        private MemoryStream m_pZippedCobrXML = null;
        /// <summary>
        /// Uncompressed .cobr content that WriteToFile writes out, filled by SetCobrXML or
        /// SetDummyCobrXML.
        /// </summary>
        private MemoryStream m_pRawCobrXML = null;
        /// <summary>
        /// Set true only by SetDummyCobrXML and cleared by SetCobrXML and SetNoCobrXML; Upload
        /// reads it to decide on a second pass.
        /// </summary>
        private bool m_bLegacyLORMENEX = false;

        public int _iCDCF_Length
        {
            get
            {
                if (m_pConciseDCF == null)
                {
                    return 0;
                }
                return ((int)(m_pConciseDCF.Length));
            }
        }
        public byte[] _iCDCF_Data
        {
            get
            {
                return m_pConciseDCF.ToArray();
            }
        }
        public int _iCOBR_Length
        {
            get
            {
                if (m_pZippedCobrXML == null)
                {
                    return 0;
                }
                return ((int)(m_pZippedCobrXML.Length));
            }
        }
        public byte[] _iCOBR_Data
        {
            get
            {
                if (m_pZippedCobrXML == null)
                {
                    return new byte[0];
                }
                return m_pZippedCobrXML.ToArray();
            }
        }

        private void SaveConciseDCF(string strFullPath)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(strFullPath)))
            {
                // Loads the whole file into a new stream, replacing any DCF held before.
                m_pConciseDCF = new MemoryStream(reader.ReadBytes(((int)(reader.BaseStream.Length))));
            }
        }

        private void SaveCobrXML(string strFullPath)
        {
            // The XML sits next to the DCF with only the extension changed, e.g. cfg.dcf becomes
            // cfg.cobr.
            using (BinaryReader reader = new BinaryReader(File.OpenRead(Path.ChangeExtension(strFullPath, "cobr"))))
            {
                m_pZippedCobrXML = new MemoryStream();
                // leaveOpen is true so that disposing the gzip stream writes the gzip footer
                // without closing m_pZippedCobrXML, which the properties read afterwards.
                using (GZipStream pZipper = new GZipStream(m_pZippedCobrXML, CompressionMode.Compress, true))
                {
                    using (BinaryWriter writerSimu = new BinaryWriter(pZipper))
                    {
                        writerSimu.Write(reader.ReadBytes(((int)(reader.BaseStream.Length))));
                    }
                }
            }
        }

        public bool SaveCoBrickFiles(string strFullPath)
        {
            try
            {
                // The DCF is read before the XML, and any exception returns false; if the .cobr
                // file cannot be opened, the newly read DCF is kept alongside whatever zipped XML
                // was there before.
                SaveConciseDCF(strFullPath);
                SaveCobrXML(strFullPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Upload(string strFullPath, CatalogKeyToNodeId[] aryDevKeyAndIDsToLoad, norlatia.CoBrickWrappers.ThreadGuarding.GuardedProject pProject, out ErrorList pError)
        {
            // The project upload reads from the path, so the in-memory DCF and XML must be on disk
            // first.
            WriteToFile(strFullPath);
            pProject.Upload(aryDevKeyAndIDsToLoad, strFullPath, (UploadRule.urIncludeAll | UploadRule.urTolerateMissingSlaves | UploadRule.urTolerateAdditionalSlaves), out pError);
            // The second call uses the same files and assigns pError again, so the caller sees
            // only the errors of that pass.
            if (m_bLegacyLORMENEX)
            {
                // A second upload with the LORMENEX rule runs only after SetDummyCobrXML.
                pProject.Upload(aryDevKeyAndIDsToLoad, strFullPath, (UploadRule.urIncludeAll | UploadRule.urIgnoreAllWriteErrors), out pError);
            }
        }

        public void WriteToFile(string strFullPath)
        {
            // Needs the DCF stream set first by SetConciseDCF or SaveCoBrickFiles; File.Create
            // overwrites an existing file.
            using (BinaryWriter writerDCF = new BinaryWriter(File.Create(strFullPath)))
            {
                writerDCF.Write(m_pConciseDCF.ToArray());
            }
            // With no raw XML only the DCF is written, and any older .cobr file beside it is left
            // as it is.
            if (m_pRawCobrXML != null)
            {
                // Write cobr out
                using (BinaryWriter writerCobr = new BinaryWriter(File.Create(Path.ChangeExtension(strFullPath, "cobr"))))
                {
                    writerCobr.Write(m_pRawCobrXML.ToArray());
                }
            }
        }

        public void SetConciseDCF(byte[] aryConsiseDCF)
        {
            // The stream wraps the caller's array rather than copying it, so later changes to that
            // array show up in what WriteToFile writes.
            m_pConciseDCF = new MemoryStream(aryConsiseDCF);
        }

        public void SetCobrXML(byte[] aryCobrXML)
        {
            m_bLegacyLORMENEX = false;

            // Each call starts a fresh raw stream, dropping any earlier or dummy XML.
            m_pRawCobrXML = new MemoryStream();

            using (GZipStream pUnZipper = new GZipStream(new MemoryStream(aryCobrXML), CompressionMode.Decompress))
            {
                using (BinaryReader readerUnzip = new BinaryReader(pUnZipper))
                {
                    // Disposing this writer closes m_pRawCobrXML, but MemoryStream.ToArray still
                    // returns its contents, which WriteToFile uses.
                    using (BinaryWriter writerUnzip = new BinaryWriter(m_pRawCobrXML))
                    {
                        byte[] aryToSave;
                        // Copies in 100-byte chunks until a read returns fewer bytes, which marks
                        // the end of the decompressed data; e.g. 250 bytes are read as 100, 100,
                        // 50. For an exact multiple of 100 the last read is empty and writes
                        // nothing.
                        do
                        {
                            aryToSave = readerUnzip.ReadBytes(100);
                            writerUnzip.Write(aryToSave);
                        } while (aryToSave.Length == 100);
                    }
                }
            }
        }

        /// <summary>
        /// The stream is kept, not copied, and marks the configuration as legacy LORMENEX so Upload adds
        /// the LORMENEX pass.
        /// </summary>
        public void SetDummyCobrXML(MemoryStream pXML)
        {
            m_bLegacyLORMENEX = true;
            m_pRawCobrXML = pXML;
        }

        public void SetNoCobrXML()
        {
            // Only the flag changes; a raw XML stream set earlier remains and WriteToFile still
            // writes it.
            m_bLegacyLORMENEX = false;
        }
    }
}
