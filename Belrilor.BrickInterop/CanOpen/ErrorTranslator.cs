/*
 * Maps 32-bit status codes to readable messages and, for failures, to exceptions. HRESULTtoMessage
 * tests the code against a long chain of hex constants. Each match picks a resource key or the
 * literal "Reserved", and unknown codes or missing entries fall back to the E_DEFAULT resource.
 * HRESULTtoException lets the two listed success codes and any code whose top four bits are
 * exactly 0010 return quietly. For every other value it throws a COMException carrying the text
 * from HRESULTtoMessage and the raw code. Neither method keeps state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Has only static members and a private constructor, so it serves as a holder for the two
    /// translation routines. HRESULTtoMessage is public. HRESULTtoException is internal, so only
    /// code inside this assembly (or an assembly granted access) can call it. To add a new code,
    /// edit the chain in HRESULTtoMessage and, if the code must not throw, also the switch in
    /// HRESULTtoException.
    /// </summary>
    public class ErrorTranslator
    {
        /// <summary>
        /// Private and empty, so code outside the class cannot write new ErrorTranslator(); neither
        /// method reads instance state, so an instance would serve no purpose. The class is not
        /// marked static or sealed, so this constructor is what blocks construction. Because any
        /// derived constructor must call a base constructor and this one is private, a class
        /// declared outside this type also cannot derive from it.
        /// </summary>
        private ErrorTranslator()
        {
        }

        /// <summary>
        /// Returns display text for a status code by testing it against each constant in turn, top
        /// to bottom, and reading the resource string named by the first equal test. Each constant
        /// is written as unchecked((Int32)0x...) because hex literals above 0x7FFFFFFF are
        /// unsigned. The cast reinterprets the bits, so 0x80004005 becomes -2147467259 and equals
        /// the negative Int32 a failing call hands in. Example: -2147024809, the Int32 form of
        /// 0x80070057, passes every earlier test and yields the E_INVALIDARG resource. Several
        /// codes share one key; 0x80070002 and 0x80030002 both yield STG_E_FILENOTFOUND.
        /// </summary>
        public static String HRESULTtoMessage(Int32 hresult)
        {
            // Not assigned at declaration. The if/else chain ends in an unconditional else, so the
            // compiler can prove every path sets it before the null check below. Branches that
            // assign the literal "Reserved" bypass the resources, so that English text is never
            // localised and is never null. Only the first equal test in the chain takes effect, so
            // a later test for the same value never changes the result. When adding a code, first
            // search the chain for the value and place the intended key in the earliest branch
            // that matches it.
            String message;

            // dummy call - to ensure that upcoming lines are forced to be present in resx 
            Resources.ResourceManager.GetString("E_DEFAULT");

            // success codes
            if (hresult == unchecked((Int32)0x00000000)) message = Resources.ResourceManager.GetString("S_OK");
            else if (hresult == unchecked((Int32)0x00030001)) message = Resources.ResourceManager.GetString("STG_S_CONSOLIDATIONFAILED");

            // error codes
            else if (hresult == unchecked((Int32)0x80070002)) message = Resources.ResourceManager.GetString("STG_E_FILENOTFOUND");
            else if (hresult == unchecked((Int32)0x80030002)) message = Resources.ResourceManager.GetString("STG_E_FILENOTFOUND");
            else if (hresult == unchecked((Int32)0x80070003)) message = Resources.ResourceManager.GetString("STG_E_PATHNOTFOUND");
            else if (hresult == unchecked((Int32)0x80070005)) message = Resources.ResourceManager.GetString("STG_E_ACCESSDENIED");
            else if (hresult == unchecked((Int32)0x80030005)) message = Resources.ResourceManager.GetString("STG_E_ACCESSDENIED");
            else if (hresult == unchecked((Int32)0x80070008)) message = Resources.ResourceManager.GetString("STG_E_INSUFFICIENTMEMORY");
            else if (hresult == unchecked((Int32)0x80030004)) message = Resources.ResourceManager.GetString("STG_E_TOOMANYOPENFILES");
            else if (hresult == unchecked((Int32)0x80070009)) message = Resources.ResourceManager.GetString("STG_E_INVALIDPOINTER");
            else if (hresult == unchecked((Int32)0x80030019)) message = Resources.ResourceManager.GetString("STG_E_INVALIDFUNCTION");
            else if (hresult == unchecked((Int32)0x00030200)) message = Resources.ResourceManager.GetString("STG_E_FILEALREADYEXISTS");
            else if (hresult == unchecked((Int32)0x800300FF)) message = Resources.ResourceManager.GetString("STG_E_FILEALREADYEXISTS");
            else if (hresult == unchecked((Int32)0x800700B7)) message = Resources.ResourceManager.GetString("ERROR_ALREADY_EXISTS");
            else if (hresult == unchecked((Int32)0x80030100)) message = Resources.ResourceManager.GetString("STG_E_INVALIDFLAG");
            else if (hresult == unchecked((Int32)0x80030001)) message = Resources.ResourceManager.GetString("STG_E_INVALIDNAME");
            else if (hresult == unchecked((Int32)0x80030300)) message = Resources.ResourceManager.GetString("STG_E_TOOMANYOPENFILES");
            else if (hresult == unchecked((Int32)0x80030300)) message = Resources.ResourceManager.GetString("STG_E_MEDIUMFULL");
            else if (hresult == unchecked((Int32)0x80030101)) message = Resources.ResourceManager.GetString("STG_E_SHAREVIOLATION");
            else if (hresult == unchecked((Int32)0x80030021)) message = Resources.ResourceManager.GetString("STG_E_LOCKVIOLATION");
            else if (hresult == unchecked((Int32)0x800300F0)) message = Resources.ResourceManager.GetString("STG_E_FILEALREADYEXISTS");
            else if (hresult == unchecked((Int32)0x80030101)) message = Resources.ResourceManager.GetString("STG_E_SHAREVIOLATION");
            else if (hresult == unchecked((Int32)0x80030105)) message = Resources.ResourceManager.GetString("STG_E_OLDDLL");
            else if (hresult == unchecked((Int32)0x80030102)) message = Resources.ResourceManager.GetString("STG_E_OLDFORMAT");
            else if (hresult == unchecked((Int32)0x80030106)) message = Resources.ResourceManager.GetString("STG_E_NOTCURRENT");
            else if (hresult == unchecked((Int32)0x00070001)) message = Resources.ResourceManager.GetString("ERROR_DLL_NOT_FOUND");
            else if (hresult == unchecked((Int32)0x00070490)) message = Resources.ResourceManager.GetString("ERROR_NOT_FOUND");
            else if (hresult == unchecked((Int32)0x80004005)) message = Resources.ResourceManager.GetString("E_FAIL");
            else if (hresult == unchecked((Int32)0x80030102)) message = Resources.ResourceManager.GetString("STG_E_NOTIMPL");
            else if (hresult == unchecked((Int32)0x80004001)) message = Resources.ResourceManager.GetString("E_NOTIMPL");
            else if (hresult == unchecked((Int32)0x80004002)) message = Resources.ResourceManager.GetString("E_NOINTERFACE");
            else if (hresult == unchecked((Int32)0x80004004)) message = Resources.ResourceManager.GetString("E_ABORT");
            else if (hresult == unchecked((Int32)0x80030012)) message = Resources.ResourceManager.GetString("STG_E_TOOMANYOPENFILES");
            else if (hresult == unchecked((Int32)0x8007000E)) message = Resources.ResourceManager.GetString("E_OUTOFMEMORY");
            else if (hresult == unchecked((Int32)0x80070057)) message = Resources.ResourceManager.GetString("E_INVALIDARG");

            // CANopen IL errors
            // Project Editor Connection Monitoring API
            else if (hresult == unchecked((Int32)0xA0FC0001)) message = Resources.ResourceManager.GetString("E_CALC_NOMOREPDO");
            else if (hresult == unchecked((Int32)0xA0FC0002)) message = Resources.ResourceManager.GetString("E_CONN");
            else if (hresult == unchecked((Int32)0xA0FC0003)) message = Resources.ResourceManager.GetString("E_NOTSUPP");
            else if (hresult == unchecked((Int32)0xA0FC0004)) message = Resources.ResourceManager.GetString("E_OBJINUSE");
            else if (hresult == unchecked((Int32)0xA0FC0005)) message = Resources.ResourceManager.GetString("E_NORPDO");
            else if (hresult == unchecked((Int32)0xA0FC0006)) message = Resources.ResourceManager.GetString("E_NOTPDO");
            else if (hresult == unchecked((Int32)0xA0FC0007)) message = Resources.ResourceManager.GetString("E_TPDOINIT");
            else if (hresult == unchecked((Int32)0xA0FC0008)) message = Resources.ResourceManager.GetString("E_RPDOINIT");
            else if (hresult == unchecked((Int32)0xA0FC0009)) message = Resources.ResourceManager.GetString("E_TPDOFULL");
            else if (hresult == unchecked((Int32)0xA0FC000A)) message = Resources.ResourceManager.GetString("E_RPDOFULL");
            else if (hresult == unchecked((Int32)0xA0FC000B)) message = Resources.ResourceManager.GetString("E_TPDOCNT");
            else if (hresult == unchecked((Int32)0xA0FC000C)) message = Resources.ResourceManager.GetString("E_RPDOCNT");
            else if (hresult == unchecked((Int32)0xE0FC000D)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_NOENTRY");
            else if (hresult == unchecked((Int32)0xE0FC000E)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_NOTMAPPABLE");
            else if (hresult == unchecked((Int32)0xE0FC000F)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_INVALIDDATATYPE");
            else if (hresult == unchecked((Int32)0xE0FC0010)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_LENGTHDATATYPEMISMATCH");
            else if (hresult == unchecked((Int32)0xE0FC0011)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_ACCESSTYPE");
            else if (hresult == unchecked((Int32)0xE0FC0012)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_PDOLENGTH");
            else if (hresult == unchecked((Int32)0xE0FC0013)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_GRANULARITY");
            else if (hresult == unchecked((Int32)0xA0FC0014)) message = Resources.ResourceManager.GetString("E_STATICTPDO");
            else if (hresult == unchecked((Int32)0xA0FC0015)) message = Resources.ResourceManager.GetString("E_STATICRPDO");
            else if (hresult == unchecked((Int32)0xA0FC0016)) message = Resources.ResourceManager.GetString("E_STATICPDO");
            else if (hresult == unchecked((Int32)0xA0FC0017)) message = Resources.ResourceManager.GetString("E_TPDOMAPPCNT");
            else if (hresult == unchecked((Int32)0xA0FC0018)) message = Resources.ResourceManager.GetString("E_RPDOMAPPCNT");
            else if (hresult == unchecked((Int32)0xE0FC0063)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGMAND");
            else if (hresult == unchecked((Int32)0xE0FC0064)) message = Resources.ResourceManager.GetString("E_IMP_ILLDATATYPE");
            else if (hresult == unchecked((Int32)0xE0FC0065)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGSYNCCYCLE");
            else if (hresult == unchecked((Int32)0xE0FC0072)) message = Resources.ResourceManager.GetString("W_IMP_MAPP_EMPTY");
            else if (hresult == unchecked((Int32)0xE0FC0075)) message = Resources.ResourceManager.GetString("W_IMP_MAPP_NOENTRY");
            else if (hresult == unchecked((Int32)0xA0FC0055)) message = Resources.ResourceManager.GetString("E_IMP_CORR_OBSOLETECOMMPAR");
            else if (hresult == unchecked((Int32)0xA0FC0056)) message = Resources.ResourceManager.GetString("E_IMP_CORR_ILLCOMMPAR");
            else if (hresult == unchecked((Int32)0xA0FC0057)) message = Resources.ResourceManager.GetString("E_IMP_CORR_DEFVALUE");
            else if (hresult == unchecked((Int32)0xA0FC0058)) message = Resources.ResourceManager.GetString("E_IMP_CORR_DEFVALUECOMMPAR");
            else if (hresult == unchecked((Int32)0xE0FC0066)) message = Resources.ResourceManager.GetString("E_IMP_CORR_ADDMAP");
            else if (hresult == unchecked((Int32)0xE0FC0067)) message = Resources.ResourceManager.GetString("E_IMP_CORR_INVALIDATEPDO");
            else if (hresult == unchecked((Int32)0xFFFC0019)) message = Resources.ResourceManager.GetString("F_UPLOAD_NOTFOUND");
            else if (hresult == unchecked((Int32)0xFFFC001A)) message = Resources.ResourceManager.GetString("F_UPLOAD_CORRUPT");
            else if (hresult == unchecked((Int32)0xFFFC001B)) message = Resources.ResourceManager.GetString("F_UPLOAD_TRUNCATED");
            else if (hresult == unchecked((Int32)0xE0FC0035)) message = Resources.ResourceManager.GetString("E_CALC_MAPP_MULTIPLERPDO");
            else if (hresult == unchecked((Int32)0xA0FC0042)) message = Resources.ResourceManager.GetString("E_GEN_MONITORING");
            else if (hresult == unchecked((Int32)0xE0FC0076)) message = Resources.ResourceManager.GetString("W_GEN_MAPP_EMPTY");
            else if (hresult == unchecked((Int32)0xE0FC0079)) message = Resources.ResourceManager.GetString("W_GEN_MAPP_NOENTRY");
            else if (hresult == unchecked((Int32)0xE0FC007A)) message = Resources.ResourceManager.GetString("W_GEN_NOTALLOWEDMASTER");
            else if (hresult == unchecked((Int32)0xE0FC007B)) message = Resources.ResourceManager.GetString("W_GEN_NOTALLOWEDSLAVE");
            else if (hresult == unchecked((Int32)0xE0FC0081)) message = Resources.ResourceManager.GetString("E_NETWORK_M_ABORT");
            else if (hresult == unchecked((Int32)0xE0FC0082)) message = Resources.ResourceManager.GetString("E_NETWORK_M_TIMEOUT");
            else if (hresult == unchecked((Int32)0xE0FC0085)) message = Resources.ResourceManager.GetString("E_MISSING_CGD_NODEIDTYPE");
            else if (hresult == unchecked((Int32)0xFFFC0086)) message = Resources.ResourceManager.GetString("F_GENERATOR_DCFACCESS");
            else if (hresult == unchecked((Int32)0xFFFC0001)) message = Resources.ResourceManager.GetString("0xE1CB0001");
            else if (hresult == unchecked((Int32)0xFFFC0003)) message = Resources.ResourceManager.GetString("0xE1CB0003");
            else if (hresult == unchecked((Int32)0xE0FC007D)) message = Resources.ResourceManager.GetString("E_INVALID_CGD_NODEIDTYPE");
            else if (hresult == unchecked((Int32)0xE0FC007E)) message = Resources.ResourceManager.GetString("E_MISSING_CGD_NODEIDROLE");
            else if (hresult == unchecked((Int32)0xE0FC007F)) message = Resources.ResourceManager.GetString("E_INVALID_CGD_NODEIDROLE");
            else if (hresult == unchecked((Int32)0xE0FC0080)) message = Resources.ResourceManager.GetString("E_MISSING_CGD_NODEID");
            else if (hresult == unchecked((Int32)0xFFFC0002)) message = Resources.ResourceManager.GetString("F_DOCUMENT_ALREADY_CLOSED");


            // CANopen Link Generation API 
            else if (hresult == unchecked((Int32)0xA0DE0001)) message = Resources.ResourceManager.GetString("E_DEFAULT");
            else if (hresult == unchecked((Int32)0xE0DE0001)) message = Resources.ResourceManager.GetString("W_GEN_EMPTY");
            else if (hresult == unchecked((Int32)0xE0DE0002)) message = Resources.ResourceManager.GetString("W_GEN_OBJECTLINKSLOST");

            // CANopen LC API

            // Consistency checks
            else if (hresult == unchecked((Int32)0xA0CB0001)) message = Resources.ResourceManager.GetString("E_CYCLELENGTH");
            else if (hresult == unchecked((Int32)0xA0CB0002))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0003))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0004)) message = Resources.ResourceManager.GetString("E_NODEINIT");
            else if (hresult == unchecked((Int32)0xA0CB0005))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0006))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0007))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0008))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0009))
                message = "Reserved";

            // Configuration issues
            else if (hresult == unchecked((Int32)0xA0CB0044)) message = Resources.ResourceManager.GetString("E_NODEEXISTS");
            else if (hresult == unchecked((Int32)0xA0CB0045)) message = Resources.ResourceManager.GetString("E_NODENOTREMOVABLE");
            else if (hresult == unchecked((Int32)0xA0CB0081))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0082))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0083))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA0CB0053)) message = Resources.ResourceManager.GetString("E_CONSISTENCY_CYCLECNT");
            else if (hresult == unchecked((Int32)0xA0CB0054)) message = Resources.ResourceManager.GetString("E_CONSISTENCY_PAYLOAD");
            else if (hresult == unchecked((Int32)0xA0CB0055)) message = Resources.ResourceManager.GetString("E_CONSISTENCY_CYCLEASSIGN");

            // CANopen Download and Persistency API
            else if (hresult == unchecked((Int32)0xA1CB0001)) message = Resources.ResourceManager.GetString("0xE1CB0001");
            else if (hresult == unchecked((Int32)0xA1CB0003)) message = Resources.ResourceManager.GetString("0xE1CB0003");
            else if (hresult == unchecked((Int32)0xA1CB0025)) message = Resources.ResourceManager.GetString("E_GEN_REF_NOTFOUND");
            else if (hresult == unchecked((Int32)0xA1CB0027)) message = Resources.ResourceManager.GetString("E_GEN_NODEID_INVALID");
            else if (hresult == unchecked((Int32)0xA1CB0028)) message = Resources.ResourceManager.GetString("E_GEN_NODEID_ALREADYEXISTS");
            else if (hresult == unchecked((Int32)0xA1CB0029)) message = Resources.ResourceManager.GetString("E_GEN_NODEID_NOTFOUND");
            else if (hresult == unchecked((Int32)0xA1CB002A)) message = Resources.ResourceManager.GetString("E_GEN_NODEID_ACCESSDENIED");
            else if (hresult == unchecked((Int32)0xA1CB002C)) message = Resources.ResourceManager.GetString("E_UPLOAD_MISMATCH");
            else if (hresult == unchecked((Int32)0xA1CB002F)) message = Resources.ResourceManager.GetString("E_UPLOAD_ADDITIONALNODEID");
            else if (hresult == unchecked((Int32)0xA1CB0030)) message = Resources.ResourceManager.GetString("E_UPLOAD_NOSUCHNODEID");
            else if (hresult == unchecked((Int32)0xA1CB0031)) message = Resources.ResourceManager.GetString("E_UPLOAD_DUPNODEID");
            else if (hresult == unchecked((Int32)0xA1CB0032)) message = Resources.ResourceManager.GetString("E_GEN_CATA_PATH_NOT_FOUND");
            else if (hresult == unchecked((Int32)0xA1CB0034)) message = Resources.ResourceManager.GetString("E_UPLOAD_NOSUCHCATAKEY");
            else if (hresult == unchecked((Int32)0xA1CB0008)) message = Resources.ResourceManager.GetString("E_IMP_COBID");
            else if (hresult == unchecked((Int32)0xA1CB000B)) message = Resources.ResourceManager.GetString("E_IMP_PDO_COBID");
            else if (hresult == unchecked((Int32)0xA1CB000F)) message = Resources.ResourceManager.GetString("E_GEN_REF_ALREADYEXISTS");
            else if (hresult == unchecked((Int32)0xA1CB0023)) message = Resources.ResourceManager.GetString("E_GEN_NWV_LINKED");
            else if (hresult == unchecked((Int32)0xA1CB0022)) message = Resources.ResourceManager.GetString("E_GEN_PDO_DUPCOBID");
            else if (hresult == unchecked((Int32)0xA1CB0005)) message = Resources.ResourceManager.GetString("E_GEN_PDO_NOMORECOBID");
            else if (hresult == unchecked((Int32)0xA1CB0004)) message = Resources.ResourceManager.GetString("E_CALC_NOMOREPISPACE");
            else if (hresult == unchecked((Int32)0xA1CB0007)) message = Resources.ResourceManager.GetString("E_CALC_NOMORENWV");
            else if (hresult == unchecked((Int32)0xA1CB0018)) message = Resources.ResourceManager.GetString("E_UPLOAD_VERSION");
            else if (hresult == unchecked((Int32)0xA1CB0021)) message = Resources.ResourceManager.GetString("E_GEN_MAPP_GAP");
            else if (hresult == unchecked((Int32)0xA1CB0038)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_NOENTRY");
            else if (hresult == unchecked((Int32)0xA1CB0039)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_NOTMAPPABLE");
            else if (hresult == unchecked((Int32)0xA1CB003A)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_INVALIDDATATYPE");
            else if (hresult == unchecked((Int32)0xA1CB003B)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_LENGTHDATATYPEMISMATCH");
            else if (hresult == unchecked((Int32)0xA1CB003C)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_ACCESSTYPE");
            else if (hresult == unchecked((Int32)0xA1CB003D)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_PDOLENGTH");
            else if (hresult == unchecked((Int32)0xA1CB003E)) message = Resources.ResourceManager.GetString("E_IMP_MAPP_GRANULARITY");
            else if (hresult == unchecked((Int32)0xA1CB005B)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGSYNCCYCLE");
            else if (hresult == unchecked((Int32)0xA1CB005E)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGSYNC");
            else if (hresult == unchecked((Int32)0xA1CB005F)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGPDOCOBID");
            else if (hresult == unchecked((Int32)0xA1CB0060))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA1CB0061))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA1CB0065)) message = Resources.ResourceManager.GetString("E_IMP_ILLDATATYPE");
            else if (hresult == unchecked((Int32)0xA1CB0066)) message = Resources.ResourceManager.GetString("E_IMP_MISSINGSYNCCYCLE");
            else if (hresult == unchecked((Int32)0xA1CB002B)) message = Resources.ResourceManager.GetString("I_GEN_MOREDATA");

            // error-code (2) for W_IMP_MISSINGPDOCOMM, W_IMP_MISSINGPDOMAP 

            else if (hresult == unchecked((Int32)0xA1CB005D)) message = Resources.ResourceManager.GetString("E_GEN_NOTFOUND");

            // error-code (4) for W_IMP_CORR_INVALID_ODID_INDEX and W_IMP_CORR_INVALID_ODID_SUBINDEX

            else if (hresult == unchecked((Int32)0xA1CB0040)) message = Resources.ResourceManager.GetString("E_IMP_CORR_OBSOLETECOMMPAR");
            else if (hresult == unchecked((Int32)0xA1CB0041)) message = Resources.ResourceManager.GetString("E_IMP_CORR_ILLCOMMPAR");
            else if (hresult == unchecked((Int32)0xA1CB0042)) message = Resources.ResourceManager.GetString("E_IMP_CORR_DEFVALUE");
            else if (hresult == unchecked((Int32)0xA1CB0043)) message = Resources.ResourceManager.GetString("E_IMP_CORR_DEFVALUECOMMPAR");
            else if (hresult == unchecked((Int32)0xE1CB0025))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xE1CB0026))
                message = "Reserved";

            // error-code (3) for I_IMP_CORR_ADDMAP

            else if (hresult == unchecked((Int32)0xE1CB0004)) message = Resources.ResourceManager.GetString("I_IMP_CORR_OBSOLETECOMMPAR");
            else if (hresult == unchecked((Int32)0xE1CB0005)) message = Resources.ResourceManager.GetString("I_IMP_CORR_ILLCOMMPAR");
            else if (hresult == unchecked((Int32)0xE1CB0006)) message = Resources.ResourceManager.GetString("I_IMP_CORR_DEFVALUE");
            else if (hresult == unchecked((Int32)0xE1CB0007)) message = Resources.ResourceManager.GetString("I_IMP_CORR_DEFVALUECOMMPAR");
            else if (hresult == unchecked((Int32)0xE1CB0008)) message = Resources.ResourceManager.GetString("I_IMP_CORR_INVALIDATEPDO");
            else if (hresult == unchecked((Int32)0xFFCB0004)) message = Resources.ResourceManager.GetString("F_IMP_COBDNOTFOUND");
            else if (hresult == unchecked((Int32)0xE1CB0022)) message = Resources.ResourceManager.GetString("W_IMP_MISSINGPDOCOMM");
            else if (hresult == unchecked((Int32)0xE1CB0025)) message = Resources.ResourceManager.GetString("W_IMP_MISSINGPDOMAP");
            else if (hresult == unchecked((Int32)0xE1CB002C)) message = Resources.ResourceManager.GetString("W_IMP_ALREADYEXISTS");
            else if (hresult == unchecked((Int32)0xE1CB0001)) message = Resources.ResourceManager.GetString("I_CALC_MAPP_MULTIPLERPDO");
            else if (hresult == unchecked((Int32)0xE1CB0003)) message = Resources.ResourceManager.GetString("I_CALC_MAPP_MULTIPLETPDO");
            else if (hresult == unchecked((Int32)0xE1CB0002)) message = Resources.ResourceManager.GetString("I_CALC_MAPP_RPDOTPDO");
            else if (hresult == unchecked((Int32)0xA1CB0047)) message = Resources.ResourceManager.GetString("E_INNETWORK_BITLOSS");
            else if (hresult == unchecked((Int32)0xA1CB0048)) message = Resources.ResourceManager.GetString("E_INNETWORK_TIMING");
            else if (hresult == unchecked((Int32)0xA1CB0049)) message = Resources.ResourceManager.GetString("E_INNETWORK_MASTERTIMING");
            else if (hresult == unchecked((Int32)0xA1CB004A)) message = Resources.ResourceManager.GetString("E_INNETWORK_SLAVETIMING");
            else if (hresult == unchecked((Int32)0xA1CB004B)) message = Resources.ResourceManager.GetString("E_INNETWORK_ABORT");
            else if (hresult == unchecked((Int32)0xA1CB004C)) message = Resources.ResourceManager.GetString("E_INNETWORK_TIMEOUT");
            else if (hresult == unchecked((Int32)0xA1CB0069)) message = Resources.ResourceManager.GetString("E_NETWORK_S_ABORT");
            else if (hresult == unchecked((Int32)0xA1CB006A)) message = Resources.ResourceManager.GetString("E_NETWORK_S_TIMEOUT");
            else if (hresult == unchecked((Int32)0xA1CB006D)) message = Resources.ResourceManager.GetString("E_GEN_UNKINFOKIND");
            else if (hresult == unchecked((Int32)0xA1CB0010)) message = Resources.ResourceManager.GetString("E_GEN_BADVARIANT");
            else if (hresult == unchecked((Int32)0xA1CB001C)) message = Resources.ResourceManager.GetString("E_CONSOBJMAPP");
            else if (hresult == unchecked((Int32)0xA1CB006E)) message = Resources.ResourceManager.GetString("E_PRODRPDOMAXDESCRMEM");
            else if (hresult == unchecked((Int32)0xA1CB006F)) message = Resources.ResourceManager.GetString("E_CONSRPDOMAXDESCRMEM");
            else if (hresult == unchecked((Int32)0xA1CB0011)) message = Resources.ResourceManager.GetString("E_NODEID");
            else if (hresult == unchecked((Int32)0xA1CB001D)) message = Resources.ResourceManager.GetString("E_PRODNODEID");
            else if (hresult == unchecked((Int32)0xA1CB001E)) message = Resources.ResourceManager.GetString("E_CONSNODEID");
            else if (hresult == unchecked((Int32)0xA1CB0080)) message = Resources.ResourceManager.GetString("E_PRODGRANULARITY");
            else if (hresult == unchecked((Int32)0xA1CB0081)) message = Resources.ResourceManager.GetString("E_CONSGRANULARITY");
            else if (hresult == unchecked((Int32)0xA1CB0086)) message = Resources.ResourceManager.GetString("E_PRODNODYNMAP");
            else if (hresult == unchecked((Int32)0xA1CB0087)) message = Resources.ResourceManager.GetString("E_CONSNODYNMAP");
            else if (hresult == unchecked((Int32)0xA1CB0012)) message = Resources.ResourceManager.GetString("E_PRODTPDOMAXMEM");
            else if (hresult == unchecked((Int32)0xA1CB001F)) message = Resources.ResourceManager.GetString("E_CONSTPDOMAXMEM");
            else if (hresult == unchecked((Int32)0xA1CB0013)) message = Resources.ResourceManager.GetString("E_PRODRPDOMAXMEM");
            else if (hresult == unchecked((Int32)0xA1CB0020)) message = Resources.ResourceManager.GetString("E_CONSRPDOMAXMEM");
            else if (hresult == unchecked((Int32)0xA1CB00AA)) message = Resources.ResourceManager.GetString("E_NOFREEDYNCHANNEL");
            else if (hresult == unchecked((Int32)0xA1CB00AB)) message = Resources.ResourceManager.GetString("E_NODYNOBJECT");
            else if (hresult == unchecked((Int32)0xA1CB00AC)) message = Resources.ResourceManager.GetString("E_DYNOUTOFRANGE");
            else if (hresult == unchecked((Int32)0xA1CB002E)) message = Resources.ResourceManager.GetString("E_CONSPDOMAXDESCRMEM");
            else if (hresult == unchecked((Int32)0xA1CB00A3)) message = Resources.ResourceManager.GetString("E_PROJECTFILE");
            else if (hresult == unchecked((Int32)0xA1CB00A4)) message = Resources.ResourceManager.GetString("E_EDS");
            else if (hresult == unchecked((Int32)0xA1CB00A8)) message = Resources.ResourceManager.GetString("E_CONN");
            else if (hresult == unchecked((Int32)0xA1CB00A9)) message = Resources.ResourceManager.GetString("E_CONNACTIVE");
            else if (hresult == unchecked((Int32)0xA1CB00B2)) message = Resources.ResourceManager.GetString("E_SAVED");
            else if (hresult == unchecked((Int32)0xA1CB00B3))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA1CB00B4))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xA1CB00B5)) message = Resources.ResourceManager.GetString("E_DATATYPE");
            else if (hresult == unchecked((Int32)0xA1CB00AE)) message = Resources.ResourceManager.GetString("E_OUTOFRANGE");
            else if (hresult == unchecked((Int32)0xA1CB00AF))
                message = "Reserved";
            else if (hresult == unchecked((Int32)0xE1CB0009)) message = Resources.ResourceManager.GetString("W_GEN_MISSINGMONITORING");
            else if (hresult == unchecked((Int32)0xA1CB00A6)) message = Resources.ResourceManager.GetString("E_NODYNCHANNEL");
            else if (hresult == unchecked((Int32)0xA1CB00A7)) message = Resources.ResourceManager.GetString("E_NODEINIT");
            else if (hresult == unchecked((Int32)0xA1CB00B0)) message = Resources.ResourceManager.GetString("NOERROR");
            else if (hresult == unchecked((Int32)0xA1CB00B1)) message = Resources.ResourceManager.GetString("E_NOTEDITABLE");
            else if (hresult == unchecked((Int32)0xA1CB00AD)) message = Resources.ResourceManager.GetString("E_OBJNOTPERMITTED");
            else if (hresult == unchecked((Int32)0xA1CB00B6)) message = Resources.ResourceManager.GetString("E_CYCLELENGTH");
            else
            {
                // Reached for any code no test equals, for example 0x00000001 or a value such as
                // 0xA0FC00FF that is not in the list. All of these share the generic E_DEFAULT
                // text, so the returned string alone does not identify which code came in.
                // HRESULTtoException also passes the number separately as the exception's error
                // code, so the exception still carries it.
                message = Resources.ResourceManager.GetString("E_DEFAULT");
            }

            // A matched branch can still leave message null when the lookup returns null for the
            // key that branch names. One test here, after the chain, covers every branch instead
            // of needing a check in each. The literal "Reserved" branches always pass through
            // unchanged. The else branch reaches this line null only if its own E_DEFAULT lookup
            // returned null.
            if (null == message)
            {
                // This is a second lookup of the same key the final else uses. If E_DEFAULT itself
                // yields null, this does too, and the method returns null, so code that displays
                // the result cannot rely on it being non-null. The dummy E_DEFAULT call at the top
                // does not change this, because its result is discarded.
                message = Resources.ResourceManager.GetString("E_DEFAULT");
            }

            // The text is returned exactly as the resource holds it; the numeric code is not
            // appended. The same text can therefore stand for several codes. For example,
            // E_IMP_MAPP_NOENTRY is returned for both 0xE0FC000D and 0xA1CB0038, and E_CONN for
            // both 0xA0FC0002 and 0xA1CB00A8.
            return message;
        }

        /// <summary>
        /// Turns a status code into either a normal return or a thrown COMException. It returns for
        /// the two success values in the switch and for any code whose top four bits are exactly
        /// 0010. Every other value throws with text from HRESULTtoMessage, including nonzero
        /// positive codes that are not listed. It returns void and keeps no state, so a caller that
        /// must tell the non-throwing codes apart has to inspect the value itself.
        /// </summary>
        internal static void HRESULTtoException(Int32 hresult)
        {
            // The case labels match exact values only. The HifAppControl test is a bit mask, which
            // a case label cannot express, so it lives in default. Example: 0x00000000 hits the
            // first case and returns. 0x80004005 falls to default, its top nibble 0x8 fails the
            // mask test, and a COMException is thrown with the E_FAIL text and ErrorCode
            // -2147467259.
            switch (hresult)
            {
                // Stacked labels share one body, so both success values reach the break below and
                // return without any message lookup. Their entries in HRESULTtoMessage are used
                // only when a caller asks for the text directly.
                case unchecked((Int32)0x00000000): 	// S_OK
                // 0x00030001 has the high bit clear and would fit Int32 without the unchecked
                // cast, but it keeps the same form as the other constants. A different positive
                // code with a top nibble of 0, such as 0x00030200, is not listed here. It
                // therefore falls to default, fails the mask test and throws, even though
                // HRESULTtoMessage maps it to a key.
                case unchecked((Int32)0x00030001): 	// STG_S_CONSOLIDATIONFAILED
                    // Leaving the switch here ends the method without an exception. Since the
                    // method returns void, that absence of an exception is the only success signal
                    // it gives.
                    break;
                // Everything not matched above arrives here, whatever its sign. The test keeps
                // only the top four bits with the 0xF0000000 mask and compares them with
                // 536870912, which is 0x20000000, so only a top nibble of exactly 2 passes.
                // 0x2ABC0001 masks to 0x20000000 and returns quietly. 0xA0FC0001 masks to
                // 0xA0000000 and throws, even though A (1010) contains the 2 bit. The same holds
                // for nibbles 3, 6 and E, because the comparison is equality, not a bit test.
                default:
                    // The HifAppControl bit is set in the high nibble of the HResult
                    if ((hresult & unchecked((Int32)0xF0000000)) == 536870912 /* HifAppControl */)
                    {
                        // CAN-CiA Application specific errors
                    }
                    else
                    {
                        // Builds the exception from the translated text and the raw code, so a
                        // catcher can read the number back from ErrorCode even when the text is
                        // the generic E_DEFAULT one. HRESULTtoMessage runs only on this failing
                        // path, so passing codes skip the long comparison chain and the resource
                        // lookup. If the translation came back null, null is what is passed as the
                        // message.
                        throw new COMException(HRESULTtoMessage(hresult), hresult);
                    }
                    // Reached only from the HifAppControl branch, because the other branch always
                    // throws. Those codes therefore return exactly like S_OK, with nothing
                    // recorded. A caller cannot tell them from success through this method.
                    break;
            }
        }
    }
}
