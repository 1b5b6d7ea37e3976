using System;
using System.Collections.Generic;
using System.IO;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Basis für Bedienung von EDS Dateien im Format:
    /// keyName=value
    /// Implementiert verbindliches Interface für Anderung
    /// von EDS Dateien
    /// </summary>
    public abstract class EDSFile : IEDSCleaner
    {
        public enum Operation
        {
            HighLimit,
            LowLimit,
            DefaultValue
        }

        /// <summary>
        /// One key removal queued for a single section of the description file. DoProcess
        /// double-dispatches to the owner's overload for the runtime type.
        /// </summary>
        public class ObjectIndex
        {
            public ushort m_usMainIdx;
            public EDSFile.Operation m_eOperation;
            protected EDSFile m_pOwner;

            public ObjectIndex(ushort usMainIdx, EDSFile.Operation eOperation, EDSFile pOwner)
            {
                m_usMainIdx = usMainIdx;
                m_eOperation = eOperation;
                m_pOwner = pOwner;
            }

            public virtual void DoProcess()
            {
                // Overrides must keep their own call so that overload resolution picks the derived
                // DoProcess.
                m_pOwner.DoProcess(this);
            }
        }

        /// <summary>
        /// Erweiterung des ObjectIndex um einen array index
        /// </summary>
        public class ArrayObjectIndex : ObjectIndex
        {
            public byte m_ucSubIdx;

            public ArrayObjectIndex(ushort usMainIdx, byte ucSubIdx, EDSFile.Operation eOperation, EDSFile pOwner)
                : base(usMainIdx, eOperation, pOwner)
            {
                m_ucSubIdx = ucSubIdx;
            }

            public override void DoProcess()
            {
                m_pOwner.DoProcess(this);
            }
        }

        /// <summary>
        /// Erweiterung um Modul ID
        /// </summary>
        public class SubExtendObjectIndex : ObjectIndex
        {
            public ushort m_usModuleID;

            public SubExtendObjectIndex(ushort usModuleID, ushort usMainIdx, EDSFile.Operation eOperation, EDSFile pOwner)
                : base(usMainIdx, eOperation, pOwner)
            {
                m_usModuleID = usModuleID;
            }

            public override void DoProcess()
            {
                m_pOwner.DoProcess(this);
            }
        }

        /// <summary>
        /// Erweiterung um Modul ID
        /// </summary>
        public class FixedExtendObjectIndex : ObjectIndex
        {
            public ushort m_usModuleID;

            public FixedExtendObjectIndex(ushort usModuleID, ushort usMainIdx, EDSFile.Operation eOperation, EDSFile pOwner)
                : base(usMainIdx, eOperation, pOwner)
            {
                m_usModuleID = usModuleID;
            }

            public override void DoProcess()
            {
                m_pOwner.DoProcess(this);
            }
        }

        /// <summary>
        /// Erweiterung um Modul ID
        /// </summary>
        public class FixedExtendArrayObjectIndex : ArrayObjectIndex
        {
            public ushort m_usModuleID;

            public FixedExtendArrayObjectIndex(ushort usModuleID, ushort usMainIdx, byte ucSubIdx, EDSFile.Operation eOperation, EDSFile pOwner)
                : base(usMainIdx, ucSubIdx, eOperation, pOwner)
            {
                m_usModuleID = usModuleID;
            }


            public override void DoProcess()
            {
                m_pOwner.DoProcess(this);
            }
        }


        /// <summary>
        /// Container der ObjectIndex Elemente welch datei manipuliert werden
        /// </summary>
        private List<ObjectIndex> m_lstObjects = new List<ObjectIndex>();

        /// <summary>
        /// EDS Datei die bearbeitet werden soll
        /// </summary>
        protected String m_strFileName;
        /// <summary>
        /// Source path. The file itself is never written; all edits go to the temporary copy in
        /// m_strFileName.
        /// </summary>
        protected String m_strOrgFileName;
        /// <summary>
        /// Buffer size for the section and key reads in IniFile. It stays 0 when the source file is
        /// missing, and is capped at UInt32.MaxValue.
        /// </summary>
        protected uint m_lFilesize;

        /// <summary>
        /// One overload per index type, so each derived class can build its own section name.
        /// </summary>
        public abstract void DoProcess(EDSFile.ObjectIndex pIndex);
        public abstract void DoProcess(EDSFile.ArrayObjectIndex pIndex);
        public abstract void DoProcess(EDSFile.SubExtendObjectIndex pIndex);
        public abstract void DoProcess(EDSFile.FixedExtendObjectIndex pIndex);
        public abstract void DoProcess(EDSFile.FixedExtendArrayObjectIndex pIndex);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strFileName">
        /// Name der Datei
        /// </param>
        public EDSFile(String strFileName)
        {
            // Only the source path is stored. Open must run before Execute, because the working
            // copy's name is assigned there.
            m_strOrgFileName = strFileName;
        }

        /// <summary>
        /// Fügt dem Container von Objektindizes einen einfachen Objektindex hinzu
        /// </summary>
        /// <param name="usMainIdx">Objektindex</param>
        /// <param name="eOperation">Operation auf dem Objektindex</param>
        public void AddObject(UInt16 usMainIdx, Operation eOperation)
        {
            m_lstObjects.Add(new ObjectIndex(usMainIdx, eOperation, this));
        }

        /// <summary>
        /// Fügt dem Container von Objektindizes einen von ArrayObjectIndex abgeleiteten Objektindex hinzu
        /// </summary>
        /// <param name="usMainIdx">Objektindex</param>
        /// <param name="ucSubIndex">Array Index</param>
        /// <param name="eOperation">Operation auf dem Objektindex</param>
        public void AddObject(UInt16 usMainIdx, Byte ucSubIndex, Operation eOperation)
        {
            m_lstObjects.Add(new ArrayObjectIndex(usMainIdx, ucSubIndex, eOperation, this));
        }

        /// <summary>
        /// Fügt dem Container von Objektindizes einen von FixedExtendArrayObjectIndex abgeleiteten Objektindex hinzu
        /// </summary>
        /// <param name="usModuleID">Reservierte Moduladresse im Primary Bereich</param>
        /// <param name="usMainIdx">Objektindex</param>
        /// <param name="ucSubIndex">Array Index</param>
        /// <param name="eOperation">Operation auf dem Objektindex</param>
        public void AddObject(UInt16 usModuleID, UInt16 usMainIdx, Byte ucSubIndex, Operation eOperation)
        {
            m_lstObjects.Add(new FixedExtendArrayObjectIndex(usModuleID, usMainIdx, ucSubIndex, eOperation, this));
        }

        /// <summary>
        /// Fügt dem Container von Objektindizes einen von FixedExtendArrayObjectIndex oder SubExtendObjectIndex abgeleiteten Objektindex hinzu
        /// </summary>
        /// <param name="usModuleID">Reservierte Moduladresse im Primary Bereich</param>
        /// <param name="usMainIdx">Objektindex</param>
        /// <param name="eOperation">Operation auf dem Objektindex</param>
        /// <param name="bFixed">True für Fixed ansonsten Sub</param>
        public void AddObject(UInt16 usModuleID, UInt16 usMainIdx, Operation eOperation, bool bFixed)
        {
            if (bFixed)
                m_lstObjects.Add(new FixedExtendObjectIndex(usModuleID, usMainIdx, eOperation, this));
            else
                m_lstObjects.Add(new SubExtendObjectIndex(usModuleID, usMainIdx, eOperation, this));
        }

        /// <summary>
        /// Führt Bearbeitung der Datei aus
        /// </summary>
        /// <param name="strNewFile">Umnanename der Datei</param>
        /// <returns>true immer</returns>
        public bool Execute(out string strNewFile)
        {
            // Entries are processed in the order they were added. Duplicates repeat the removal,
            // which has no further effect.
            foreach (ObjectIndex objNdx in m_lstObjects)
                objNdx.DoProcess();

            // Hands over the temporary copy's path. Close deletes that file, so the caller must
            // use or copy it first.
            strNewFile = m_strFileName;
            return true;
        }

        /// <summary>
        /// Bearbeitung der Datei
        /// </summary>
        public bool Open()
        {
            // The size is read before copying. A missing file leaves the size at its earlier
            // value, and then the StreamReader below throws.
            FileInfo fInfo = new FileInfo(m_strOrgFileName);
            if (fInfo.Exists)
            {
                m_lFilesize = (UInt32)Math.Min(fInfo.Length, UInt32.MaxValue);
            }

            // Creates an empty temporary file, which the copy below overwrites.
            m_strFileName = System.IO.Path.GetTempFileName();


            //Copy Original File to temporary file
            using (StreamWriter wtTemp = new StreamWriter(m_strFileName))
            {
                using (StreamReader rdOriginal = new StreamReader(m_strOrgFileName))
                {
                    //write until endfile is reached
                    while (!rdOriginal.EndOfStream)
                    {
                        // The copy goes line by line through WriteLine, so line endings become the
                        // writer's default, and a final line ends with a line break even if the
                        // original did not.
                        wtTemp.WriteLine(rdOriginal.ReadLine());
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Schließt die Datei
        /// </summary>
        public void Close()
        {
            // Deletes the working copy. If Open has not run, the file name is null and the delete
            // throws.
            File.Delete(m_strFileName);
        }
    }
}
