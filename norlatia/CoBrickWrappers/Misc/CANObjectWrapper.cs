using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.CoBrickNode;
using Constraint = norlatia.CoBrickWrappers.Misc.Constraint;

namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// .NET wrapper for the CANObjectWrapper objects of the IOXCOM lib.
	/// </summary>
	[Serializable]
	public class CANObjectWrapper : norlatia.CatalogManager.IObjectData
	{
		//*********************************************************************
		/// <summary>
		/// The current value in decimal.
		/// </summary>
		private decimal? m_decCurrentDecValue;

		/// <summary>
		/// The default value in decimal.
		/// </summary>
		private decimal? m_decDefaultDecValue;
		
		/// <summary>
		/// Value of this object as string
		/// </summary>
		private string m_strCurrentValue; 

		/// <summary>
		/// true if the object could not be read from the node.
		/// </summary>
		protected bool m_bError;

		/// <summary>
		/// Flag for objects that are no array.
		/// </summary>
		protected bool m_bNoArray;

		/// <summary>
		/// Raw storage of the object.
		/// </summary>
		protected byte[] m_aryStorage;

		/// <summary>
		/// The force mode of this object.
		/// </summary>
		protected DCFForceMode m_eForceMode;

		/// <summary>
		/// The include mode of this object.
		/// </summary>
		protected DCFIncludeMode m_eIncludeMode;

		/// <summary>
		/// The node owning this object.
		/// </summary>
		protected NodeWrapper m_pOwnerNode;

		/// <summary>
		/// The EDS description of this object.
		/// </summary>
		protected EDSObjectWrapper m_pEDSObject;

		/// <summary>
		/// Flag for forced objects.
		/// </summary>
		protected bool m_bForced;

		/// <summary>
		/// true if the value differs from the default value.
		/// </summary>
		private bool m_bConfigured;

		/// <summary>
		/// true if the default value is written in hex.
		/// </summary>
		private bool m_bDefaultValueInHex;

		/// <summary>
		/// true if the parameter name includes the module info.
		/// </summary>
		private bool m_bIncludeModuleName;

		/// <summary>
		/// The parameter name including the module info.
		/// </summary>
		private string m_strParamNameWithModuleInfo;
		
		/// <summary>
		/// Gets the access type for a given number.
		/// </summary>
		/// <param name="eAccessType">the number.</param>
		/// <returns>the access type as readable string.</returns>		
		public static string GetAccTypeName(uint eAccessType)
		{
			switch ((eACCESSTYPE)eAccessType)
			{
				case eACCESSTYPE.OA_CONST :
					return norlatia.Misc.StringTbl.ACC_CONST;
				case eACCESSTYPE.OA_RO :
					return norlatia.Misc.StringTbl.ACC_READONLY;
				case eACCESSTYPE.OA_WO :
					return norlatia.Misc.StringTbl.ACC_WRITEONLY;
				case eACCESSTYPE.OA_RW :
					return norlatia.Misc.StringTbl.ACC_READWRITE;
				case eACCESSTYPE.OA_RWR :
					return norlatia.Misc.StringTbl.ACC_PDORONLY;
				case eACCESSTYPE.OA_RWW :
					return norlatia.Misc.StringTbl.ACC_PDOWONLY;
				case eACCESSTYPE.OA_UNKNOWN:
				default :
					return norlatia.Misc.StringTbl.ACC_UNKNOWN;
			}
		}

		/// <summary>
		/// Gets that an object is read only for a given access type.
		/// </summary>
		/// <param name="dwAccessType">the access type.</param>
		/// <returns>a boolean.</returns>
		public static bool IsReadOnly(uint dwAccessType)
		{
			switch ((eACCESSTYPE)dwAccessType)
			{
				case eACCESSTYPE.OA_UNKNOWN:
					return true;
				case eACCESSTYPE.OA_CONST:
					return true;
				case eACCESSTYPE.OA_RO:
					return true;
				case eACCESSTYPE.OA_WO:
					return false;
				case eACCESSTYPE.OA_RW:
					return false;
				case eACCESSTYPE.OA_RWR:
					return false;
				case eACCESSTYPE.OA_RWW:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Gets that an object is suistable for mapping for a given data type.
		/// </summary>
		/// <param name="dwDataType">the data type.</param>
		/// <returns>a boolean.</returns>
		public static bool IsSuitableForMapping(uint dwDataType)
		{
			switch ((eDATATYPE)dwDataType)
			{
				case eDATATYPE.DT_BOOLEAN:
				case eDATATYPE.DT_VISIBLESTRING:
				case eDATATYPE.DT_OCTETTSTRING:
				case eDATATYPE.DT_UNICODESTRING:
				case eDATATYPE.DT_TIMEOFDAY:
				case eDATATYPE.DT_TIMEDIFFERENCE:
				case eDATATYPE.DT_BITSTRING:
				case eDATATYPE.DT_DOMAIN:
				case eDATATYPE.DT_UNKNOWN:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Translates given canopen data type into readable string.
		/// </summary>
		/// <param name="ulDataType">canopen data type as number.</param>
		/// <returns>canopen data type as readable string.</returns>
		public static string TranslateDataType(uint ulDataType)
		{
			switch ((eDATATYPE)ulDataType)
			{
				case eDATATYPE.DT_BOOLEAN :
					return norlatia.Misc.StringTbl.DT_Boolean;
				case eDATATYPE.DT_INTEGER8 :
					return norlatia.Misc.StringTbl.DT_Integer8;
				case eDATATYPE.DT_INTEGER16 :
					return norlatia.Misc.StringTbl.DT_Integer16;
				case eDATATYPE.DT_INTEGER32 :
					return norlatia.Misc.StringTbl.DT_Integer32;
				case eDATATYPE.DT_UNSIGNED8 :
					return norlatia.Misc.StringTbl.DT_Unsigned8;
				case eDATATYPE.DT_UNSIGNED16 :
					return norlatia.Misc.StringTbl.DT_Unsigned16;
				case eDATATYPE.DT_UNSIGNED32 :
					return norlatia.Misc.StringTbl.DT_Unsigned32;
				case eDATATYPE.DT_REAL32:
					return norlatia.Misc.StringTbl.DT_Float;
				case eDATATYPE.DT_VISIBLESTRING:
					return norlatia.Misc.StringTbl.DT_VisibleString;
				case eDATATYPE.DT_OCTETTSTRING:
					return norlatia.Misc.StringTbl.DT_OctetString;
				case eDATATYPE.DT_UNICODESTRING:
					return norlatia.Misc.StringTbl.DT_UnicodeString;
				case eDATATYPE.DT_TIMEOFDAY:
					return norlatia.Misc.StringTbl.DT_TimeOfDay;
				case eDATATYPE.DT_TIMEDIFFERENCE:
					return norlatia.Misc.StringTbl.DT_TimeSpan;
				case eDATATYPE.DT_BITSTRING:
					return norlatia.Misc.StringTbl.DT_BitString;
				case eDATATYPE.DT_DOMAIN:
					return norlatia.Misc.StringTbl.DT_Domain;
				case eDATATYPE.DT_INTEGER24:
					return norlatia.Misc.StringTbl.DT_Integer24;
				case eDATATYPE.DT_REAL64:
					return norlatia.Misc.StringTbl.DT_Float64;
				case eDATATYPE.DT_INTEGER40:
					return norlatia.Misc.StringTbl.DT_Integer40;
				case eDATATYPE.DT_INTEGER48:
					return norlatia.Misc.StringTbl.DT_Integer48;
				case eDATATYPE.DT_INTEGER56:
					return norlatia.Misc.StringTbl.DT_Integer56;
				case eDATATYPE.DT_INTEGER64:
					return norlatia.Misc.StringTbl.DT_Integer64;
				case eDATATYPE.DT_UNSIGNED24:
					return norlatia.Misc.StringTbl.DT_Unsigned24;
				case eDATATYPE.DT_RESERVED:
					return norlatia.Misc.StringTbl.DT_Reserved;
				case eDATATYPE.DT_UNSIGNED40:
					return norlatia.Misc.StringTbl.DT_Unsigned40;
				case eDATATYPE.DT_UNSIGNED48:
					return norlatia.Misc.StringTbl.DT_Unsigned48;
				case eDATATYPE.DT_UNSIGNED56:
					return norlatia.Misc.StringTbl.DT_Unsigned56;
				case eDATATYPE.DT_UNSIGNED64:
					return norlatia.Misc.StringTbl.DT_Unsigned64;
				default:
					return norlatia.Misc.StringTbl.DT_UNKNOWN;
			}
		}

		/// <summary>
		/// Decides that this data type is possible to edit or not.
		/// </summary>
		/// <param name="ulDataType">this data type.</param>
		/// <returns>true only if it is editable.</returns>
		public static bool IsEditableType(uint ulDataType)
		{
			switch ((eDATATYPE)ulDataType)
			{
				case eDATATYPE.DT_BOOLEAN:
				case eDATATYPE.DT_INTEGER8:
				case eDATATYPE.DT_INTEGER16:
				case eDATATYPE.DT_INTEGER32:
				case eDATATYPE.DT_UNSIGNED8:
				case eDATATYPE.DT_UNSIGNED16:
				case eDATATYPE.DT_UNSIGNED32:
				case eDATATYPE.DT_REAL32:
				case eDATATYPE.DT_INTEGER24:
				case eDATATYPE.DT_REAL64:
				case eDATATYPE.DT_INTEGER40:
				case eDATATYPE.DT_INTEGER48:
				case eDATATYPE.DT_INTEGER56:
				case eDATATYPE.DT_INTEGER64:
				case eDATATYPE.DT_UNSIGNED24:
				case eDATATYPE.DT_UNSIGNED40:
				case eDATATYPE.DT_UNSIGNED48:
				case eDATATYPE.DT_UNSIGNED56:
				case eDATATYPE.DT_UNSIGNED64: 
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Calculates bit size for a given data type.
		/// </summary>
		/// <param name="ulDataType">given data type.</param>
		/// <returns>bit size.</returns>
		public static sbyte BitSize(uint ulDataType)
		{
			switch ((eDATATYPE)ulDataType)
			{
				case eDATATYPE.DT_INTEGER8:
					return 8;
				case eDATATYPE.DT_INTEGER16:
					return 16;
				case eDATATYPE.DT_INTEGER32:
					return 32;
				case eDATATYPE.DT_INTEGER24:
					return 24;
				case eDATATYPE.DT_INTEGER40:
					return 40;
				case eDATATYPE.DT_INTEGER48:
					return 48;
				case eDATATYPE.DT_INTEGER56:
					return 56;
				case eDATATYPE.DT_INTEGER64:
					return 64;
				case eDATATYPE.DT_UNSIGNED8:
					return 8;
				case eDATATYPE.DT_UNSIGNED16:
					return 16;
				case eDATATYPE.DT_UNSIGNED24:
					return 24;
				case eDATATYPE.DT_UNSIGNED32:
					return 32;
				case eDATATYPE.DT_UNSIGNED40:
					return 40;
				case eDATATYPE.DT_UNSIGNED48:
					return 48;
				case eDATATYPE.DT_UNSIGNED56:
					return 56;
				case eDATATYPE.DT_UNSIGNED64:
					return 64;
				case eDATATYPE.DT_REAL32:
					return 32;
				case eDATATYPE.DT_REAL64:
					return 64;
				case eDATATYPE.DT_BOOLEAN:
					return 1;
				default:
					return 8;
			}
		}

		/// <summary>
		/// Gets the EDS description of this object.
		/// </summary>
		public EDSObjectWrapper _pEDSObject
		{
			get
			{
				return m_pEDSObject;
			}
		}

		/// <summary>
		/// Value for m_bNoArray
		/// </summary>
		public bool _bNoArray
		{
			get
			{
				return m_pEDSObject._bNoArray;
			}
			set
			{
				m_pEDSObject._bNoArray = value;
			}
		}

		/// <summary>
		/// Value of the object as ObjectIndex structure.
		/// </summary>
		public ObjectIndex _stIndex
		{
			get
			{
				ObjectIndex stIndex = new ObjectIndex();

				stIndex.dwMainIndex = this.m_pEDSObject._stOBJEDS.dwMainIndex;
				stIndex.dwSubIndex = this.m_pEDSObject._stOBJEDS.dwSubIndex;

				return stIndex;
			}
		}

		/// <summary>
		/// Gets wether this object is numeric.
		/// </summary>
		public bool _bIsNumeric
		{
			get
			{
				return IsNumeric(m_pEDSObject._stOBJEDS.dwDataType);
			}
		}

		/// <summary>
		/// Value of wether this object is read only
		/// </summary>
		public bool _bReadOnly
		{
			get
			{
				// An unknown data type makes the object read-only whatever its access type.
				if ( m_pEDSObject._stOBJEDS.dwDataType == (uint)eDATATYPE.DT_UNKNOWN )
				{	// unknown data type,
					// treat it read-only to be safe
					return true;
				}
				else
					return IsReadOnly( m_pEDSObject._stOBJEDS.dwAccessType ); 
			}
		}

		/// <summary>
		/// Gets or sets the force mode of this object.
		/// </summary>
		public DCFForceMode _eForceMode
		{
			get
			{
				return m_eForceMode;
			}
			set
			{
				// Exclude is always written to the node again, even when it is unchanged. Any
				// other mode is written only when it changes.
				if ( m_eForceMode != value 
					|| value == DCFForceMode.Exclude)
				{
					SetForceMode(value);
					this.m_eForceMode = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the include mode of this object.
		/// </summary>
		public DCFIncludeMode _eIncludeMode
		{
			get
			{
				return m_eIncludeMode;
			}
			set
			{
				// Read-only objects keep their include mode; a set on them is ignored.
				if ( _bReadOnly )
					return;

				if ( m_eIncludeMode != value )
				{
					this.m_eIncludeMode = value;
				}
			}
		}

		public static bool IsSigned(eDATATYPE eDataType)
		{
			switch (eDataType)
			{
				case eDATATYPE.DT_INTEGER8:
				case eDATATYPE.DT_INTEGER16:
				case eDATATYPE.DT_INTEGER32:
				case eDATATYPE.DT_INTEGER24:	
				case eDATATYPE.DT_INTEGER40:	
				case eDATATYPE.DT_INTEGER48:	
				case eDATATYPE.DT_INTEGER56:	
				case eDATATYPE.DT_INTEGER64:	
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Value of wether this object is signed
		/// </summary>
		private bool _bIsSigned
		{
			get
			{
				return IsSigned((eDATATYPE)m_pEDSObject._stOBJEDS.dwDataType); 
			}
		}
		
		/// <summary>
		/// Value of the object as number of bits.
		/// e.g. for Int8, returns 8.
		/// </summary>
		public sbyte _cBitSize
		{
			get
			{
				return BitSize( m_pEDSObject._stOBJEDS.dwDataType );
			}
		}
		
		/// <summary>
		/// true if this is a valid CANopen object.
		/// </summary>
		public virtual bool _bIsValid
		{
			get
			{
				return !m_bError;
			}
		}

		/// <summary>
		/// Gets that this object is possible to edit
		/// </summary>
		public virtual bool _bIsEdittable
		{
			get
			{
				// Objects of the master node are never editable.
				if ( this.m_pOwnerNode is MasterNodeWrapper )
				{
					return false;
				}

				return this.m_pEDSObject._bIsEdittable;
			}
		}
		
		/// <summary>
		/// Gets wether the object is configured.
		/// </summary>
		public virtual bool _bIsConfigured
		{
			get
			{
				if ( _bReadOnly )
					return false;

				// NULL objects never count as configured.
				if ( this._stOBJEDS.dwObjectType == (uint)eOBJECT_TYPE.NULL )
					return false;

				return m_bConfigured;
			}
		}

		/// <summary>
		/// Gets the current value of the object as decimal.
		/// </summary>
		public decimal _ulObjValui
		{
			get
			{
				// A null value is reported as 0.
				return m_decCurrentDecValue ?? 0;
			}
		}

		/// <summary>
		/// Gets the default value of the object.
		/// </summary>
		public decimal? _ulDefaultObjValueDecimal 
		{
			get 
			{
				return this.m_decDefaultDecValue;
			}
		}
		/// <summary>
		/// Gets the string value for the object.
		/// </summary>
		public string _strObjValue
		{
			get 
			{
				return m_strCurrentValue;
			}
			set
			{
				SetObjectValue(value);
			}
		}

		/// <summary>
		/// Value of the EDSOBJECT structure.
		/// </summary>
		public ObjectInfoEDS _stOBJEDS
		{
			get
			{
				return m_pEDSObject._stOBJEDS;
			}
		}

		/// <summary>
		/// Gets the string parameter name of the object.
		/// </summary>
		public string _strParameterName 
		{
			get 
			{
				if (m_bIncludeModuleName)
					return m_strParamNameWithModuleInfo;

				return m_pEDSObject._stOBJEDS.bstrParameterName;
			}
		}

		public virtual string _strObjIndexTwoDigitsSubIdx
		{
			get
			{
				return this.m_pEDSObject._strObjIndexTwoDigitsSubIdx;
			}
		}


		//*********************************************************************
		//
		//	Private Methods
		//
		//*********************************************************************


		/// <summary>
		/// Compares the current value and the default value.
		/// returns true if there is a difference, false if they are identic
		/// </summary>
		private bool CheckConfigured()
		{
			if ( this._bIsNumeric )
			{
				// For numeric objects both values must have been set. GetDefaultDecimalValue and
				// GetObjectValue must run before this, or .Value throws.
				if (this.m_decCurrentDecValue.Value != this.m_decDefaultDecValue.Value)
					return true;

				return false;
			}
			else
			{
				// For non-numeric objects, m_strCurrentValue must not be null here.
				return !m_strCurrentValue.Equals( this.m_pEDSObject._stOBJEDS.bstrDefaultValue, StringComparison.Ordinal );
			}
		}

		/// <summary>
		/// Sets the forced status of the current object.
		/// </summary>
		/// <param name="eForceMode">the new force mode.</param>
		private void SetForceMode(DCFForceMode eForceMode)
		{

			ObjectInfoBool info;

			switch (eForceMode)
			{
				case DCFForceMode.Default:
					info.IsTrueNotFalse = false;
					break;
				case DCFForceMode.Exclude:
					info.IsTrueNotFalse = true;
					break;
				case DCFForceMode.Include:
					info.IsTrueNotFalse = false;
					break;
				default:
					throw new ArgumentException();
			}

			// Only oiExcludeWrite is written here. Include sets it to false just like Default,
			// so Include is kept only in m_eForceMode.
			m_pOwnerNode.SetObjectInfo(this._stIndex, ObjectInfoKind.oiExcludeWrite, info);
		}

		private DCFForceMode? GetForceMode()
		{
			object pValue;
			// The mode is read back from two flags, and oiExcludeWrite wins over
			// oiForceWrite.
			m_pOwnerNode.GetObjectInfo(this._stIndex, ObjectInfoKind.oiExcludeWrite, out pValue);
			ObjectInfoBool optExInfo = (ObjectInfoBool)pValue;

			m_pOwnerNode.GetObjectInfo(this._stIndex, ObjectInfoKind.oiForceWrite, out pValue);
			ObjectInfoBool optInInfo = (ObjectInfoBool)pValue;

			if (optExInfo.IsTrueNotFalse)
			{
				m_eForceMode = DCFForceMode.Exclude;
			}
			else if(optInInfo.IsTrueNotFalse)
			{
				m_eForceMode = DCFForceMode.Include;
			}
			else
			{
				m_eForceMode = DCFForceMode.Default;
			}

			return this.m_eForceMode;
			
		}

		/// <summary>
		/// Validates the overall consistency of the object description for numeric objects 
		/// including COB-ID objects.
		/// </summary>
		/// <param name="pEDS">
		/// The EDS reference to the object.
		/// </param>
		/// <returns>
		/// A flag, if the object description is consistent.
		/// </returns>
		public static ObjectConsistency ObjectConsistencyCheck(ObjectInfoEDS pEDS)
		{
			bool bNonPredefined;
			if (IsCOBID(pEDS, out bNonPredefined))
			{
				// COB-ID objects must not carry any high or low limit.
				if (pEDS.bstrHighLimit.Length != 0 || pEDS.bstrLowLimit.Length != 0)
				{
					return ObjectConsistency.IllegalRange;
				}

				if (bNonPredefined)
				{
					bool bInHex;
					// The number 63 is the node ID used to resolve $NODEID in the EDS default,
					// because this static check has no node.
					decimal? ulValue = CANObjectWrapper.Parse(
											pEDS.bstrDefaultValue, 63, (eDATATYPE)pEDS.dwDataType, out bInHex);
					// For a PDO that is not predefined, a parsed default that is nonzero and below
					// 0x08000000 is reported as an illegal COB-ID. A default of 0, and any value
					// with a bit at 0x08000000 or higher, is accepted.
					if (ulValue != null && ulValue < 0x08000000 && ulValue != 0)
					{
						return ObjectConsistency.IllegalCOBID;
					}
				}
			}

			if (!ValidateObjectType(pEDS.dwObjectType))
			{
				return ObjectConsistency.UnknownObjectType;
			}

			if (pEDS.dwDataType == (uint)eDATATYPE.DT_UNKNOWN)
			{
				return ObjectConsistency.UnknownDataType;
			}

			return RangeConsistencyCheck(
						pEDS.bstrDefaultValue, 
						pEDS.bstrHighLimit, 
						pEDS.bstrLowLimit, 
						pEDS.dwDataType );
		}

		/// <summary>
		/// Validates the overall consistency of the object description for extend objects.
		/// </summary>
		/// <param name="pExtend">
		/// The EDS extend reference to the object.
		/// </param>
		/// <returns>
		/// A flag, if the object description is consistent.
		/// </returns>
		public static ObjectConsistency ObjectConsistencyCheck(ObjectInfoEDSSubExtend pExtend, bool bFixed)
		{
			// check the object type
			if (!ValidateObjectType(pExtend.dwObjectType))
			{
				return ObjectConsistency.UnknownObjectType;
			}

			// An entry whose count and count bits are both zero holds nothing, so it is reported
			// as a null object before its types are checked.
			if (pExtend.bCount == 0 && pExtend.bCountBits == 0)
			{
				return ObjectConsistency.NullObject;
			}

			// check wether the access type is known
			if (pExtend.dwAccessType > (uint)eACCESSTYPE.OA_RWW)
			{
				return ObjectConsistency.UnknownAccessType;
			}

			// check wether the data type is known
			if (pExtend.dwDataType > (uint)eDATATYPE.DT_UNSIGNED64)
			{
				return ObjectConsistency.UnknownDataType;
			}

			if (pExtend.dwDataType == (uint)eDATATYPE.DT_UNKNOWN)
			{
				// Arrays and records may leave the data type unknown; every other object type may
				// not.
				switch (pExtend.dwObjectType)
				{
					case (uint)eOBJECT_TYPE.ARRAY:
					case (uint)eOBJECT_TYPE.RECORD:
						return ObjectConsistency.OK;
					default:
						return ObjectConsistency.UnknownDataType;
				}
			}

			// check validity of the range
			return RangeConsistencyCheck(
						pExtend.bstrDefaultValue, 
						pExtend.bstrHighLimit, 
						pExtend.bstrLowLimit, 
						pExtend.dwDataType );
		}

		/// <summary>
		/// Validates the object type.
		/// </summary>
		/// <param name="uiObjectType">
		/// The type of the object.
		/// </param>
		/// <returns>
		/// A flag, if the type valid.
		/// </returns>
		private static bool ValidateObjectType(uint uiObjectType)
		{
			switch (uiObjectType)
			{
				case (uint)eOBJECT_TYPE.NULL:
				case (uint)eOBJECT_TYPE.VAR:				
				case (uint)eOBJECT_TYPE.RECORD:	
				case (uint)eOBJECT_TYPE.ARRAY:	
				case (uint)eOBJECT_TYPE.DOMAIN:	
				case (uint)eOBJECT_TYPE.DEFTYPE:	
				case (uint)eOBJECT_TYPE.DEFSTRUCT:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Checks wether the object is the COB-ID of a PDO.
		/// </summary>
		/// <param name="pEDS">
		/// The EDS reference to the object.
		/// </param>
		/// <param name="bNonPredefined">
		/// false if the COB-ID belongs to one of the predefined PDOs.
		/// </param>
		/// <returns>
		/// A flag, if the object is a COB-ID.
		/// </returns>
		private static bool IsCOBID(ObjectInfoEDS pEDS, out bool bNonPredefined)
		{
			bNonPredefined = true;
			// The COB-ID of a PDO is subindex 1 of a receive PDO parameter (0x1400–0x15FF) or a
			// transmit PDO parameter (0x1800–0x19FF).
			if ( (pEDS.dwMainIndex >= 0x1400 && pEDS.dwMainIndex < 0x1600)
				|| (pEDS.dwMainIndex >= 0x1800 && pEDS.dwMainIndex < 0x1a00))
			{
				if (pEDS.dwSubIndex == 1)
				{
					// The first four PDOs in each range (low nibble 0–3) count as predefined. For
					// example, 0x1803 is predefined and 0x1804 is not.
					if ( (pEDS.dwMainIndex & 0x0f) < 4)
						bNonPredefined = false;
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Validates the overall consistency of the numeric object description.
		/// </summary>
		/// <param name="strDefault">
		/// Default Value of the object.
		/// </param>
		/// <param name="strHigh">
		/// High Limit of the object.
		/// </param>
		/// <param name="strLow">
		/// Low Limit of the object.
		/// </param>
		/// <param name="uiDataType">
		/// Data Type of the object.
		/// </param>
		/// <returns>
		/// A flag, if the range consistency is valid.
		/// </returns>
		private static ObjectConsistency RangeConsistencyCheck(
			string strDefault, 
			string strHigh, 
			string strLow, 
			uint uiDataType )
		{
			// An undefined data type skips the range check, so it yields OK. Any limit that cannot
			// be parsed is null, and the comparison that uses it is skipped.
			if (Enum.IsDefined(typeof(eDATATYPE), (int)uiDataType))
			{
				bool bInHex;
				decimal? ulDefaultValue = CANObjectWrapper.Parse(
											strDefault, 63, (eDATATYPE)uiDataType, out bInHex);
				decimal? ulHigh = CANObjectWrapper.Parse(
											strHigh, 63, (eDATATYPE)uiDataType, out bInHex);
				decimal? ulLow = CANObjectWrapper.Parse(
											strLow, 63, (eDATATYPE)uiDataType, out bInHex);

				if (ulHigh != null && ulLow != null)
				{
					// The range is checked before the default, so an inverted range is reported as
					// IllegalRange even when the default is also outside it.
					if (ulHigh < ulLow)
						return ObjectConsistency.IllegalRange;
				}

				if (ulDefaultValue != null)
				{
					if (ulHigh != null)
					{
						if (ulHigh < ulDefaultValue)
					    	return ObjectConsistency.IllegalDefaultValue;
					}

					if (ulLow != null)
					{
						if (ulLow > ulDefaultValue)
							return ObjectConsistency.IllegalDefaultValue;
					}
				}
			}

			return ObjectConsistency.OK;
		}

		/// <summary>
		/// Enumeration for the error types
		/// </summary>
		public enum ObjectConsistency
		{
			/// <summary>
			/// The object description is consistent.
			/// </summary>
			OK = 0,

			/// <summary>
			/// The data type of the object is unknown, which is cannot 
			/// be addressed.
			/// </summary>
			UnknownDataType = 1,


			/// <summary>
			/// The access type is unknown.
			/// </summary>
			UnknownAccessType = 2,

			/// <summary>
			/// A mappable object can only be read or written by the CANopen
			/// stack. Therefore, it cannot be edited.
			/// </summary>
			UnclearAccessTypeMapObject = 3,

			/// <summary>
			/// The range is inconsistent.
			/// </summary>
			IllegalRange = 4,

			/// <summary>
			/// The default value is out of range.
			/// </summary>
			IllegalDefaultValue = 5,


			/// <summary>
			/// The object is unknown.
			/// </summary>
			UnknownObjectType = 6,

			/// <summary>
			/// The main index of the object is illegal.
			/// </summary>
			IllegalMainIndex = 7,

			/// <summary>
			/// This object holds no value.
			/// </summary>
			NullObject = 8,

			/// <summary>
			/// This object is not defined in the device description.
			/// </summary>
			MissingDefinition = 9,

			/// <summary>
			/// Illegal COB Identifier.
			/// </summary>
			IllegalCOBID = 10,

			/// <summary>
			/// Duplicate objects with fixed addresses.
			/// </summary>
			DuplicateFixed = 11
		}

		/// <summary>
		/// Gets wether the given CANopen data type is numeric.
		/// </summary>
		/// <param name="ulDataType">the data type.</param>
		/// <returns>true if the data type is numeric.</returns>
		public static bool IsNumeric(uint ulDataType)
		{
			switch ((eDATATYPE)ulDataType)
			{
				case eDATATYPE.DT_BOOLEAN:
					return true;
				case eDATATYPE.DT_INTEGER8:
					return true;
				case eDATATYPE.DT_INTEGER16:
					return true;
				case eDATATYPE.DT_INTEGER32:
					return true;
				case eDATATYPE.DT_UNSIGNED8:
					return true;
				case eDATATYPE.DT_UNSIGNED16:
					return true;
				case eDATATYPE.DT_UNSIGNED32:
					return true;
				case eDATATYPE.DT_REAL32:
					return true;
				case eDATATYPE.DT_VISIBLESTRING:
					return false;
				case eDATATYPE.DT_OCTETTSTRING:
					return false;
				case eDATATYPE.DT_UNICODESTRING:
					return false;
				case eDATATYPE.DT_TIMEOFDAY:
					return false;
				case eDATATYPE.DT_TIMEDIFFERENCE:
					return false;
				case eDATATYPE.DT_BITSTRING:
					return false;
				case eDATATYPE.DT_DOMAIN:
					return false;
				case eDATATYPE.DT_INTEGER24:
					return true;
				case eDATATYPE.DT_REAL64:
					return true;
				case eDATATYPE.DT_INTEGER40:
					return true;
				case eDATATYPE.DT_INTEGER48:
					return true;
				case eDATATYPE.DT_INTEGER56:
					return true;
				case eDATATYPE.DT_INTEGER64:
					return true;
				case eDATATYPE.DT_UNSIGNED24:
					return true;
				case eDATATYPE.DT_RESERVED:
					return false;
				case eDATATYPE.DT_UNSIGNED40:
					return true;
				case eDATATYPE.DT_UNSIGNED48:
					return true;
				case eDATATYPE.DT_UNSIGNED56:
					return true;
				case eDATATYPE.DT_UNSIGNED64:
					return true;
				default:
					return false;
			}
		}


		/// <summary>
		/// Parses a value of the given CANopen data type.
		/// </summary>
		/// <param name="strUnTrimmedValue">the value as string.</param>
		/// <param name="usNodeID">the node id added for $NODEID values.</param>
		/// <param name="eDataType">the data type.</param>
		/// <param name="bHex">true if the value was given in hex.</param>
		/// <returns>the value, or null if it cannot be parsed.</returns>
		public static decimal? Parse(
			string strUnTrimmedValue,
			int usNodeID,
			eDATATYPE eDataType,
			out bool bHex)
		{
			bool bRounded;
			// The rounding flag is discarded here.
			return Parse(strUnTrimmedValue, usNodeID, eDataType, out bHex, out bRounded);
		}

		/// <summary>
		/// Parses a value of the given CANopen data type.
		/// 
		/// for signed types, hex values are read in 2s-complement logic
		/// with the bit size of the data type.
		/// </summary>
		/// <param name="strUnTrimmedValue"></param>
		/// <param name="usNodeID"></param>
		/// <param name="eDataType"></param>
		/// <param name="bHex"></param>
		/// <param name="bRounded">Rounded due to higher accuracy than the decimal type can handle</param>
		/// <returns>the value, or null if it cannot be parsed.</returns>
		public static decimal? Parse(
			string strUnTrimmedValue,
			int usNodeID,
			eDATATYPE eDataType,
			out bool bHex,
			out bool bRounded
			)
		{
			bHex = false;
			bRounded = false;

			try
			{
				// A null input throws here and is swallowed by the catch below, so null returns
				// null just like an empty or unparsable string.
				string strValue = strUnTrimmedValue.Trim();

				if (strValue.Length == 0)
					return new decimal?();
				else
				{
					// Group 1 is a leading "$NODEID +" and group 5 a trailing "+ $NODEID"; either
					// one adds the node ID. Group 2 is "-" or "0x", group 3 the digits, group 4
					// the decimal separator. Because the digit class [0-F] also allows letters,
					// decimal input such as "1A" matches here and is then rejected by
					// decimal.TryParse.
					System.Text.RegularExpressions.Regex pRegex
						= new System.Text.RegularExpressions.Regex(
							//0                               | 1                  | 2   | 3   |  4  | 5                  
							@"^(\$?NODEID\s*\+\s*)?(-|0x)?([0-F]+(\.|\,)?[0-9]*)(\s*\+\s*\$?NODEID)?$"
							, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

					System.Text.RegularExpressions.Match match = pRegex.Match(strValue);
					bool bFloat = eDataType == eDATATYPE.DT_REAL32 || eDataType == eDATATYPE.DT_REAL64;
					bool bSigned = IsSigned(eDataType) || bFloat;
					bool bSuffixed = match.Groups[1].Success || match.Groups[5].Success;
					bool bPositive = true;
					bool bMinus = false;

					if (match.Groups[2].Success)
					{
						// The "0x" prefix switches to hex parsing. A minus is only accepted for
						// signed or float types, and for any other type the method returns null at
						// once.
						switch (match.Groups[2].Value[0])
						{
							case '-' :
								bMinus = true;
								bPositive = true;
								if(!bSigned)
									return null;
								break;
							case '0':
								bPositive = false;
								bHex = true;
								break;
							default :
								bPositive = true;
								break;
						}
					}

					System.Globalization.NumberFormatInfo pNfi 
						= new System.Globalization.NumberFormatInfo();
					if (match.Groups[4].Success)
					{
						// The separator that was actually matched is the one used, so both "1.5"
						// and "1,5" parse as 1.5.
						pNfi.NumberDecimalSeparator = match.Groups[4].Value;
					}


					if (match.Groups[3].Success)
					{
						if (bPositive)
						{
							decimal ulValue = 0;
							if (decimal.TryParse(match.Groups[3].Value, 
									bFloat ? System.Globalization.NumberStyles.Number : System.Globalization.NumberStyles.Integer, 
									pNfi,
									out ulValue))
							{
								decimal ulValueOrigin = ulValue;
								switch (eDataType)
								{
									case eDATATYPE.DT_REAL32:
										// Float values are narrowed to float or double precision
										// so that the stored value is one the device can hold. If
										// this changes the value, bRounded reports it.
										ulValue = (decimal)(float)ulValue;
										break;
									case eDATATYPE.DT_REAL64:
										ulValue = (decimal)(double)ulValue;
										break;
								}

								if (ulValueOrigin != ulValue)
								{
									bRounded = true;
								}


								// With a minus and a node ID, the result is nodeID minus the
								// value. For example, "$NODEID+-3" on node 5 gives 2.
								if(bMinus)
									return (decimal)(bSuffixed ? usNodeID : 0) - ulValue;
								else
									return ulValue + (decimal)(bSuffixed ? usNodeID : 0);
							}
							else
							{
								return null;
							}
						}
						else
						{
							ulong ulHexValue;
							if (!ulong.TryParse( match.Groups[3].Value, 
								System.Globalization.NumberStyles.HexNumber, 
								null, out ulHexValue ))
								return null;

							// The node ID is added before the sign check, so "0x7E+$NODEID" on
							// node 5 for Integer8 becomes 0x83, and that is read as negative.
							ulHexValue += (ulong)(bSuffixed ? usNodeID : 0);

							if (bSigned)
							{
								int iBit = BitSize((uint)eDataType);
								bool bOverflow = false;
								if (iBit < 64)
								{
									// The sum must fit into the bit size of the type; otherwise
									// the result is null. For Integer8, 0x100 overflows and 0xFF
									// does not.
									bOverflow = (ulHexValue >> iBit) != 0;
								}
								else
								{
									// A shift count of 64 or more is taken modulo 64 for ulong, so
									// the 64-bit case splits the shift in two. For 64-bit types no
									// value can overflow here.
									bOverflow = ((ulHexValue >> iBit-63) >> 63) != 0;
								}

								// if everything is within the signed range,
								// check wether it overflows, and if yes
								// apply 2s-complement logic
								if (!bOverflow)
								{
									// When the top bit of the type is set, the value is negative
									// in two's complement. For Integer8, 0xFF has bit 7 set,
									// becomes ~0xFF & 0xFF = 0, plus 1 = 1, and the result is -1.
									if ( ((long)ulHexValue & (1L << iBit-1)) != 0 )
									{
										ulong ulFilter = iBit < 64 ? ((ulong)1 << iBit) - 1 : ulong.MaxValue;
										// undo 2s-complement
										ulHexValue = ~ulHexValue & ulFilter;
										ulHexValue++;

										return decimal.Negate(ulHexValue);
									}
									else
									{
										// This parses the digits again and adds the node ID again,
										// giving the same number as ulHexValue for values that are
										// not negative.
										return long.Parse(match.Groups[3].Value, 
											System.Globalization.NumberStyles.HexNumber) 
											+ ( bSuffixed ? usNodeID : 0);
									}
								}
								else
								{
									return null;
								}
							}
							else
							{
								// Unsigned hex values are returned as they are, with no check
								// against the bit size of the type.
								return ulHexValue;
							}
						}
					}
					else
					{
						// This branch is only taken when the regex did not match. The whole
						// untrimmed input, including forms such as "1e3", is then read as a double
						// with "." as the separator.
						System.Globalization.NumberFormatInfo pNfi2
							= new System.Globalization.NumberFormatInfo();
						pNfi2.NumberDecimalSeparator = ".";

						double fNum;
						if (double.TryParse(
							strUnTrimmedValue, 
							System.Globalization.NumberStyles.Float, 
							pNfi2, out fNum))
						{
							// otherwise positive and negative infinity exception
							try
							{
								// The cast to decimal throws for infinity, NaN, or values beyond
								// the decimal range, so those give null.
								return (decimal)fNum;
							}
							catch (OverflowException)
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}

				}

				
			}
			catch (OverflowException )
			{
			}
			catch (Exception )
			{
			}

			return null;
		}

		public decimal? Parse(
			string strUnTrimmedValue
			)
		{
			bool bInHex;
			return Parse(
				strUnTrimmedValue,
				(int)this.m_pOwnerNode._usNodeID,
				(eDATATYPE)this._stOBJEDS.dwDataType,
				out bInHex);
		}

		public decimal? Parse(
			string strUnTrimmedValue, out bool bInHex
			)
		{
			return Parse(
				strUnTrimmedValue,
				(int)this.m_pOwnerNode._usNodeID,
				(eDATATYPE)this._stOBJEDS.dwDataType,
				out bInHex);
		}


		/// <summary>
		/// Sets the uint value for the object.
		/// This overload allow the conversion from an uint type to an enumeration.
		/// e.g. APP_TYPE
		/// </summary>
		/// <param name="uiValue">
		/// The new uint value for the object.
		/// </param>
		public void SetObjectValueUint32(uint uiValue)
		{
			m_pOwnerNode.SetObjectValui(this._stIndex, uiValue);

			// The value is read back so that the string and decimal copies match what the node now
			// holds.
			this.GetObjectValue();
		}

		public void SetModuleCaption(List<norlatia.CatalogManager.IModularUnit> lstUnits)
		{
			m_bIncludeModuleName = true;

			// The list must hold at least one element. Its first unit gives the name, and it must
			// not be null.
			string strName = lstUnits[0]._strName;
			bool bMixed = false;

			StringBuilder pBuilder = new StringBuilder();

			foreach (norlatia.CatalogManager.IModularUnit pUnit in lstUnits)
			{
				if (pUnit != null)
				{
					// check if all units have same Unit name
					if (strName != pUnit._strName)
						bMixed = true;

					// append position info for modular unit
					if (pBuilder.Length != 0)
						pBuilder.Append(", ");

					pBuilder.Append(pUnit._iPosition);
				}
			}

			// Unit name (all positions of processor unit, passive, output unit)
			m_strParamNameWithModuleInfo = System.String.Format("{0} ({1} [{2}])",
				m_pEDSObject._stOBJEDS.bstrParameterName,
				bMixed ? norlatia.Properties.Resources.MOD_MIXED : strName,
				pBuilder.ToString());
		}

		public void RecoverObjectValue()
		{
			if (! this._bReadOnly )
			{
				if (this._bIsNumeric)
					m_pOwnerNode.SetObjectValue(this._stIndex, this.m_decCurrentDecValue.Value.ToString());
				else
					m_pOwnerNode.SetObjectValue(this._stIndex, this.m_strCurrentValue);
			}
		}

		/// <summary>
		/// Sets the string value for the object.
		/// </summary>
		/// <remarks>
		/// <para> This method will call the GetObjectValue function of the
		/// IOXCOM.NodeWrapper to update the string and value members of the wrapper.
		/// </para>
		/// <para>
		/// The method will throw an FormatException if 
		/// a numerical value was expected and the value to write is invalid.
		/// A COMException is possible.
		/// </para>
		/// </remarks> 
		/// <param name="strVal">
		/// the new value formatted as string.
		/// </param>
		public void SetObjectValue(string strVal)
		{
			if (this._bIsNumeric)
			{
				decimal? ulObjectValui = this.Parse(strVal);

				if (ulObjectValui != null)
				{
					// Object 0x1006 is not written directly. The value is divided by 1000 and
					// passed on as the slave sync period, so 10000 becomes 10.
					if (m_pEDSObject._stOBJEDS.dwMainIndex == 0x1006)
					{
						ProjectWrapper project = 
							(ProjectWrapper)m_pOwnerNode._pParent;
						// The owner's parent must be a ProjectWrapper, or the cast throws.
						project._stSyncPeriod.SetSlaveSyncPeriod(
							m_pOwnerNode, (uint)(ulObjectValui.Value / 1000L));
					}
					else
					{
						// The parsed value is written as plain decimal text, so hex and $NODEID
						// forms are already resolved before they reach the node.
						m_pOwnerNode.SetObjectValue(this._stIndex, ulObjectValui.Value.ToString());
					}
				}
				else
					throw new FormatException();
			}
			else
				m_pOwnerNode.SetObjectValue(this._stIndex, strVal);
			
			GetObjectValue();
		}

		/// <summary>
		/// Gets the value of the object. 
		/// The string and the numeric values are update automatically.
		/// </summary>
		/// <remarks> 
		/// This method is virtual to allow the overwrite for devne specific initialization.
		/// </remarks>
		public virtual void GetObjectValue()
		{
			// Non-numeric read-only objects take their value from the EDS instead of the node: the
			// parameter value if one is present, otherwise the default.
			if (this._bReadOnly && !this._bIsNumeric)
			{
				if (m_pEDSObject._stOBJEDS.bstrParameterValue.Length != 0)
					m_strCurrentValue = m_pEDSObject._stOBJEDS.bstrParameterValue;
				else
					m_strCurrentValue = m_pEDSObject._stOBJEDS.bstrDefaultValue;
			}
			else
			{
				try
				{
					string strValue;

					ObjectIndex stIndex;
					stIndex.dwMainIndex = m_pEDSObject._stOBJEDS.dwMainIndex;
					stIndex.dwSubIndex = m_pEDSObject._stOBJEDS.dwSubIndex;

					m_pOwnerNode.GetObjectValue(stIndex, out strValue);

					m_decCurrentDecValue = this.Parse(strValue);
					if ( m_pEDSObject._bIsNumeric && this.m_decCurrentDecValue == null )
					{
						// numeric objects always hold a value
						this.m_decCurrentDecValue = 0;
					}
					
					if ( m_pEDSObject._bIsNumeric )
					{
						bool bHex = false;

						// unsigned values may be shown in hex
						if (this._bIsSigned == false)
						{
							// Unsigned values are shown in hex for 0x6421, 0x6422 and 0x67FF, for
							// nonzero subindexes in 0x6000–0x641F, and elsewhere only when the EDS
							// default was written in hex.
							if (this.m_pEDSObject._stOBJEDS.dwMainIndex >= 0x6420)
							{
								bHex = 0x6421 == this.m_pEDSObject._stOBJEDS.dwMainIndex
									|| 0x6422 == this.m_pEDSObject._stOBJEDS.dwMainIndex
									|| 0x67FF == this.m_pEDSObject._stOBJEDS.dwMainIndex;
							}
							else if (this.m_pEDSObject._stOBJEDS.dwMainIndex >= 0x6000 
									&& this.m_pEDSObject._stOBJEDS.dwMainIndex < 0x6420)
							{
								bHex = ( this.m_pEDSObject._stOBJEDS.dwSubIndex != 0) ;
							}
							else
							{
								bHex = m_bDefaultValueInHex;
							}
						}
						else
						{
							bHex = false;
						}

						// Because && binds tighter than ||, 0x1016 is always shown in hex, even
						// when the hex flag is false.
						if (bHex 
							&& this.m_decCurrentDecValue >= 0
							|| this.m_pEDSObject._stOBJEDS.dwMainIndex == 0x1016
							)
						{
							// The cast to ulong throws for a negative value. The catch below then
							// leaves m_strCurrentValue unchanged.
							m_strCurrentValue = "0x" + ((ulong)this.m_decCurrentDecValue).ToString("X");
						}
						else
						{
							m_strCurrentValue = this.m_decCurrentDecValue.Value.ToString();
						}
					}
					else
						m_strCurrentValue = strValue;

				}
				catch ( Exception )
				{
				}
			}

			// if the value differs from the default value,
			// mark the value as configured.
			this.m_bConfigured = this.CheckConfigured();
			// Configured is set or cleared only here, from the comparison with the default. A mode
			// of Default or Include set by the user stays as it is when the value is unchanged.
			if (this.m_bConfigured)
				m_eIncludeMode = DCFIncludeMode.Configured;
			else if (m_eIncludeMode == DCFIncludeMode.Configured)
				m_eIncludeMode = DCFIncludeMode.Default;
		}


		/// <summary>
		/// Std. Ctor.
		/// </summary>
		protected CANObjectWrapper()
		{
		}

		/// <summary>
		/// Gets the default value of the object as decimal. 
		/// </summary>
		private void GetDefaultDecimalValue()
		{
			if (this._bIsNumeric)
			{
				decimal? ulDefaultObjectValui = this.Parse(
					m_pEDSObject._stOBJEDS.bstrDefaultValue,
					out m_bDefaultValueInHex);

				if (ulDefaultObjectValui != null)
				{
					m_decDefaultDecValue = ulDefaultObjectValui.Value;
				}
				else
				{
					m_decDefaultDecValue = 0;
				}
			}
		}

		public CANObjectWrapper(NodeWrapper pOwner, ObjectIndex stIndex)
		{
			// save owner node
			m_pOwnerNode = pOwner;

			try
			{
				object objEDS;
				m_pOwnerNode.GetObjectInfo(stIndex, ObjectInfoKind.oiEDS, out objEDS);
				ObjectInfoEDS pEDS = (ObjectInfoEDS)objEDS;
				m_pEDSObject = new EDSObjectWrapper(pEDS);

				// The default must be parsed before GetObjectValue, because CheckConfigured in
				// that method compares against it.
				this.GetDefaultDecimalValue();

				this.GetObjectValue();
				// The second constructor reads the force mode before the value, and this one reads
				// it after; in both, the default is parsed first.
				this.GetForceMode();
			}
			catch (COMException )
			{
				// object not contained in node
				m_bError = true;
			}
		}

		public CANObjectWrapper(NodeWrapper pOwner, EDSObjectWrapper pEDSObject)
		{
			// save owner node
			m_pOwnerNode = pOwner;

			m_pEDSObject = pEDSObject;
			this.GetDefaultDecimalValue();
			this.GetForceMode();
			this.GetObjectValue();
		}



		/// <summary>
		/// Gets wether the object can be mapped into a PDO.
		/// </summary>
		/// <returns>true if the object is mappable.</returns>
		public virtual bool IsMappable()
		{
			return this.m_pEDSObject.IsMappable();
		}


		/// <summary>
		/// Sets the default value of the object.
		/// </summary>
		/// <returns>
		/// The value of the object after the reset.
		/// </returns>
		public string SetDefault()
		{
			// The node resets the value, and it is then read back to refresh the string, the
			// decimal and the configured state.
			m_pOwnerNode.ResetObjectValue(this._stIndex);
			this.GetObjectValue();
			return m_strCurrentValue;
		}
		/// <summary>
		/// Retrieves the constraint of the given object from the node.
		/// </summary>
		public static Constraint GetConstraint( 
			ushort usMainIdx, 
			eDATATYPE eDataType, 
			ushort usNodeID,
			string strHighLimit,
			string strLowLimit,
			NodeWrapper pNode)
		{
			bool bInHex;

			return Constraint.GetConstraint( 
					usMainIdx,
					eDataType,
					Parse(strHighLimit, usNodeID, eDataType, out bInHex),
					Parse(strLowLimit, usNodeID, eDataType, out bInHex),
					pNode);
		}

		/// <summary>
		/// Retrieves the constraint of this object from the node.
		/// </summary>
		public Constraint GetConstraint()
		{
			return GetConstraint( 
				_stOBJEDS.dwMainIndex,
				(eDATATYPE)_stOBJEDS.dwDataType,
				m_pOwnerNode._usNodeID,
				m_pEDSObject._stOBJEDS.bstrHighLimit,
				m_pEDSObject._stOBJEDS.bstrLowLimit,
				m_pOwnerNode			);
		}

		/// <summary>
		/// Adapts a NumericUpDown
		/// </summary>
		/// <param name="pGUI"></param>
		public void SetNumericUpDownMinMax(System.Windows.Forms.NumericUpDown pGUI)
		{

			Constraint pConstraint = this.GetConstraint();

			// The control's limits are only narrowed, never widened beyond their current bounds.
			pGUI.Maximum = Math.Min(pConstraint.MaxInDecimal, pGUI.Maximum);
			pGUI.Minimum = Math.Max(pConstraint.MinInDecimal, pGUI.Minimum);
			
		}


	};
}
