/*
 * Packs an I/O point's main index and sub index into one 32-bit key so points sort by main index
 * first and then by sub index, and extends that key into an abstract I/O point. The point also
 * holds its owning module, bit size, the I/O type derived from the main index, and the mapped
 * object it is currently bound to. The mapping callback attaches or detaches a MappedObjectWrapper
 * and switches the enabled state with it. An IOPoint's key stays zero until SetOffset supplies the
 * sub index and recomputes it.
 */
namespace norlatia.CatalogManager
{
    using System;
    using System.Collections.Generic;


    using norlatia.Exceptions;

    using norlatia.CoBrickWrappers.Misc;
    using norlatia.Misc;
    using norlatia.CoBrickWrappers.CoBrickNode;

    [Serializable]
    public class IOIndex : IComparable< IOIndex >
    {
        protected UInt16 m_usMain;
        protected Byte m_ucSub;
        protected UInt32 m_uiKey;

        public uint _uiKey
        {
            get { return m_uiKey; }
        }

        /// <summary>
        /// Used by the IOPoint constructor, which leaves the sub index and key at zero.
        /// </summary>
        protected IOIndex()
        {
        }

        public IOIndex( UInt16 usMain, Byte ucSub )
        {
            m_usMain = usMain;
            m_ucSub = ucSub;
            // Shifting by 8 leaves the low byte free, so adding the sub index acts as a bitwise
            // OR. For example, main 0x6000 and sub 3 give 0x600003. A 16-bit main shifted by 8
            // fits in 24 bits, so this cannot overflow.
            m_uiKey = ( ( UInt32 ) usMain << 8 ) + ucSub;
        }

        public int CompareTo( IOIndex x )
        {
            // Ordering looks only at the packed key, so two indexes with the same main and sub
            // index compare equal.
            return m_uiKey.CompareTo( x.m_uiKey );
        }
    }

    [Serializable]
    public abstract class IOPoint : IOIndex, IMapEventListener
    {
        protected IModularUnit m_pModule;
        protected Profile_401.IO_TYPE m_eIO_TYPE;

        protected MappedObjectWrapper m_pMappedObject;

        private List<IMapEventListener> m_pRelatedMappedObjects=
            new List<IMapEventListener>();

        protected int m_iBitSize;

        protected bool m_bEnabled;

        protected StrategyGeneric m_pStrategy;

        protected System.Collections.ArrayList m_lstTerminals=
            new System.Collections.ArrayList();

        public IOPoint( UInt16 usMainIndex, int iBitSize, IModularUnit pModule, StrategyGeneric pStrategy )
        {
            m_usMain = usMainIndex;
            m_pModule = pModule;
            m_iBitSize = iBitSize;
            // The I/O type comes from the main index through Profile_401, but the public _eIO_TYPE
            // setter can overwrite it later.
            m_eIO_TYPE = Profile_401.GetIO_TYPE( m_usMain );

            m_pStrategy = pStrategy;
        }

        public abstract void BackupTerminals();

        public abstract IModularUnit[] GetConnectedModules();

        public abstract IModularUnit GetConnectedModule( int iTerminalNo );

        public abstract void Register( ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors );

        public abstract void Remove( ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors );

        public virtual bool _bAssignedToStaticPDO
        {
            get
            {
                // Unmapped points always report false, whatever PDO they last used.
                if( null != m_pMappedObject && m_pMappedObject._pPDO._bIsStatic ) return true;
                return false;
            }
        }

        public virtual MappedObjectWrapper _pMappedObject
        {
            get
            {
                return this.m_pMappedObject;
            }
        }

        public virtual bool VariableAffected()
        {
            return false;
        }

        public virtual bool _bIsVarAssigned
        {
            get
            {
                return m_pMappedObject != null && m_pMappedObject._bIsVarAssigned;
            }
        }

        public virtual bool _bIsVarAffectedInDisabling
        {
            get
            {
                return this._bIsVarAssigned;
            }
        }

        public virtual List<int> _lstSharingModules
        {
            get
            {
                // The base point reports only its own module's position.
                return new List<int>() { m_pModule._iPosition };
            }
        }

        public ushort _usMain
        {
            get { return m_usMain; }
        }

        public byte _ucSub
        {
            get { return m_ucSub; }
        }

        public Boolean _bIsDigital
        {
            // Digital means DIN or DOUT, and analog types give false.
            get{ return m_eIO_TYPE == Profile_401.IO_TYPE.DIN || m_eIO_TYPE == Profile_401.IO_TYPE.DOUT ; }
        }

        public Boolean _bIsInput
        {
            // Inputs are DIN and AIN, so DOUT and analog outputs give false.
            get { return m_eIO_TYPE == Profile_401.IO_TYPE.DIN || m_eIO_TYPE == Profile_401.IO_TYPE.AIN ; }
        }

        public int _iBitSize
        {
            get { return m_iBitSize; }
        }

        public virtual Boolean _bEnabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        public Profile_401.IO_TYPE _eIO_TYPE
        {
            get { return m_eIO_TYPE; }
            set { m_eIO_TYPE = value; }
        }

        public virtual void EraseVarID()
        {
            if( m_pMappedObject != null )
                m_pMappedObject.EraseVarID();
        }

        /// <summary>
        /// When mapping, a caption built by the strategy is stored on the mapped object, so
        /// m_pStrategy must be set. When unmapping, pArg is ignored. Both branches go through the
        /// virtual _bEnabled setter, so subclass overrides take effect.
        /// </summary>
        public void Mapped( MappedObjectWrapper pArg, bool bMapped )
        {
            if( bMapped )
            {
                m_pMappedObject = pArg;
                m_pMappedObject._pCaption = m_pStrategy.CreateModularCaption( this, pArg );
                this._bEnabled = true;
            }
            else
            {
                m_pMappedObject = null;
                this._bEnabled = false;
            }
        }

        public virtual void SetOffset( byte ucSubIndex, int uiBitOffset )
        {
            m_ucSub = ucSubIndex;
            // Same packing as the IOIndex constructor. With main 0x6000 and sub 3, the key becomes
            // 0x600003.
            m_uiKey = ( ( UInt32 ) m_usMain << 8 ) + m_ucSub;
        }
    }
}
