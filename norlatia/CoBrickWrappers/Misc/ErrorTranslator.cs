/*
 * Turns error codes from COMExceptions raised by the CoBrick layer into message text for the user.
 * Initialize must run once before any lookup, since GetCoBrickErrorString reads the resource
 * manager it creates. Translate(COMException) first asks Translate(uint) for a fixed message, then
 * uses resource text for a known list of codes and wraps any other code in an unknown-error
 * message. ObjectMappingErrorTranslate puts a mapping-specific message in front of that chain for
 * a few range codes.
 */
using System;
using System.Text;

namespace norlatia.CoBrickWrappers.Misc
{
  public static class ErrorTranslator
  {
    private static System.Resources.ResourceManager m_rm;

    static ErrorTranslator() { }

    public static void Initialize()
    {
      System.Reflection.Assembly oAssembly =
      System.Reflection.Assembly.GetExecutingAssembly();
      // The resource base name is built from the executing assembly's name, so an assembly named
      // Sample looks up Sample.CoBrickWrappers.Misc.CoBrickMessages.
      var ns = string.Format("{0}.CoBrickWrappers.Misc.CoBrickMessages", oAssembly.GetName().Name);
      m_rm = new System.Resources.ResourceManager(ns, oAssembly);
    }

    private static string GetCoBrickErrorString(System.Runtime.InteropServices.COMException e)
    {
      // ErrorCode is a signed int, and the X format prints its two's-complement bits in upper case
      // without leading zeros, so the key for 0x20088191 is ERR_20088191.
      var hexcode = e.ErrorCode.ToString("X");
      string errorText = null;

      errorText = m_rm.GetString("ERR_" + hexcode);
      // Codes without a resource entry fall back to the exception's own message.
      if (errorText == null)
      {
        errorText = e.Message;
      }
      return errorText;
    }

    public static string ObjectMappingErrorTranslate(System.Runtime.InteropServices.COMException e)
    {
      // Casting to UInt32 lets negative codes compare with the unsigned case labels.
      UInt32 eCode = (UInt32)e.ErrorCode;
      switch (eCode)
      {
        case 0xA008000B:
        case 0xA008000C:
        case 0xA008000D:
        case 0xA008000E:
          // For these four codes, object mapping shows its own range message instead of the
          // general out-of-range text Translate(uint) would give.
          return norlatia.Misc.Messages.ERMSG_OBJMAP_BEYOND_RANGE;

        default:
          return Translate(e);
      }
    }

    /// <summary>
    /// Translate error codes from the cobrick to more human readable strings
    /// </summary>
    public static string Translate(System.Runtime.InteropServices.COMException e)
    {
      UInt32 eCode = (UInt32)e.ErrorCode;

      // Fixed messages from Translate(uint) take precedence over both resource text and the
      // unknown-code format.
      string strResult = Translate(eCode);
      if (strResult != null)
      {
        return strResult;
      }

      string strError;

      switch (eCode)
      {
        case 0x20088191:
        case 0x20088192:
        case 0x20088193:
        case 0x20088194:
        case 0x2008F34A:
        case 0x60088195:
        case 0x60088196:
        case 0x6008832C:
        case 0x6008F020:
        case 0x6008F021:
        case 0x6008F029:
        case 0x6008F137:
        case 0x6008F349:
        case 0xA0080002:
        case 0xA00800C9:
        case 0xA00800CA:
        case 0xA008012D:
        case 0xA008012E:
        case 0xA008012F:
        case 0xA0080130:
        case 0xA0080133:
        case 0xA0080136:
        case 0xA0084388:
        case 0xA0084389:
        case 0xA008438F:
        case 0xA0084390:
        case 0xA0084391:
        case 0xA0084392:
        case 0xA008F001:
        case 0xA008F00B:
        case 0xA008F028:
        case 0xA008F0D3:
        case 0xA008F137:
        case 0xA008F2C8:
        case 0xA008F2C9:
        case 0xA008F32B:
        case 0xA008F32C:
        case 0xA008F32D:
        case 0xA008F32E:
        case 0xA008F7D0:
        case 0xA008F7DA:
        case 0xE0082385:
        case 0xE0082386:
        case 0xE0084386:
        case 0xE0084387:
        case 0xE0088385:
        case 0xE008F00A:
        case 0xE008F335:
        case 0xE008F336:
        case 0xE008F33F:
        case 0xE008F340:
          // Codes in this list are shown with the text from the resource file alone.
          strError = GetCoBrickErrorString(e);
          break;

        default:
          // Any other code is wrapped in the unknown-error format with its hex code and the best
          // text available from the resource file or the exception.
          strError = string.Format(norlatia.Misc.Messages.ERMSG_UNKNOWN_COBRICK, e.ErrorCode.ToString("X"), GetCoBrickErrorString(e));
          break;
      }
      return strError;
    }

    public static string Translate(uint pCode)
    {
      // Stays null for any code without a fixed message, which the COMException overload takes as
      // its signal to look further.
      string resultString = null;

      switch (pCode)
      {
        case 0xA0080065:
          resultString = norlatia.Misc.Messages.ERMSG_ADV_CONF_COBID_FORMAT;
          break;
        case 0xA0080131:
          resultString = norlatia.Misc.Messages.ERMSG_OBJMAP_ACCESSTYPE;
          break;
        case 0xA0080132:
          resultString = norlatia.Misc.Messages.ERMSG_OBJMAP_LEN_EXCEED;
          break;
        case 0xA008F321:
          resultString = norlatia.Misc.Messages.ERMSG_OBJMAP_NOMORE_COBID;
          break;
        case 0xA008F003:
          resultString = norlatia.Misc.Messages.ERMSG_GEN_DATATYPE;
          break;
        case 0xA0080005:
          resultString = norlatia.Misc.Messages.ERMSG_GEN_READONLY;
          break;
        case 0xA008000B:
        case 0xA008000C:
        case 0xA008000D:
        case 0xA008000E:
          resultString = norlatia.Misc.Messages.ERMSG_GEN_VALUE_OUTOFRANGE;
          break;
        case 0xA0080002:
          resultString = norlatia.Misc.Messages.ERMSG_GEN_INVALID;
          break;
        case 0xE0084385:
          resultString = norlatia.Misc.Messages.ERMSG_DOC_PATH_GENERATE_DCF;
          break;
        case 0xA0088065:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_INCONSISTENT;
          break;
        case 0xA00880C9:
        case 0xA00880CA:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_INVALID_PDO_SETTING;
          break;
        case 0xA008812D:
        case 0xA008812E:
        case 0xA008812F:
        case 0xA0088130:
        case 0xA0088131:
        case 0xA0088132:
        case 0xA0088133:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_INVALID_MAPPING;
          break;
        case 0xA00883E8:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_MISSING_MAND_OBJ;
          break;
        case 0xA00883E9:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_INVALID_OBJ;
          break;
        case 0xA00883EE:
        case 0xA00883EF:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_INCONSISTENT;
          break;
        case 0x600883FC:
        case 0x600883FD:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_PDO_IGNORED;
          break;
        case 0xA00883FE:
          resultString = norlatia.Misc.Messages.ERMSG_IMP_CORRUPT_PDO;
          break;
        case 0x2008117A:
        case 0x2008117B:
        case 0xA0081179:
          resultString = norlatia.Misc.Messages.ERMSG_CALC_DUP_OBJECTS;
          break;
        case 0xA0081322:
          resultString = norlatia.Misc.Messages.ERMSG_CALC_NOMORE_PDO;
          break;
        case 0xA0081323:
          resultString = norlatia.Misc.Messages.ERMSG_CALC_NOMOREIO;
          break;
        case 0xA0081324:
          resultString = norlatia.Misc.Messages.ERMSG_CALC_NOMORENWV;
          break;
      }
      return resultString;
    }
  }
}
