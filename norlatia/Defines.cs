/*
 * Holds the library's shared compile-time constants: CANopen object dictionary indices and
 * subindices, node ID and timing limits, default values, file extensions and model identifiers.
 * Being const, each value is copied into calling code when that code is compiled, so changing one
 * means rebuilding those callers.
 */
using System;

namespace norlatia
{
	public class Defines
	{
		public const string CANDBS2PATH = "CoBrick 3.0";
		public const string CANDBS2 = @"candbs2";
        public const string MODULAR_LORMENEX_EDS = @"PFHTB_001E";
        public const ushort LEGACY_LORMENEX_MODULE_ID = 20;
        public const int MAX_LGIOINF_SIZE = 32768;
        public const int SEMAPHORE_INITIAL_COUNT = 100;
        /// <summary>
        /// Extensions have no leading dot, so building a file name needs one added, e.g. name + "."
        /// + COBRICK_PROJ_EXT.
        /// </summary>
        public const string COBRICK_PROJ_EXT = @"fbr";
        public const string COBRICK_CDC_EXT = @"CDC";
        public const string COBRICK_CBR_EXT = @"CoBr";
        public const string COBRICK_EDS_EXT = @"eds";
        public const string COBRICK_DCF_EXT = @"dcf";
        public const string CATALOG_ICO_WILDCARD = @"*.ico";
        public const string CATALOG_ICO_EXT = @"ico";
        /// <summary>
        /// Equals SLAVE_MAX_ID (0x3F), so slave IDs 1 to 63 allow at most 63 slaves, all below the
        /// master's 0x7F.
        /// </summary>
        public const int MAX_NUM_SLAVES = 63;
        public const int MAX_RESTORE_MODE = 127;
		public const Int32 DEVICE_RESTORE_OBJECT = 0x1011;
        public const Int32 DEVICE_TYPE_CAN_INDEX = 0x1000;
        public const Int32 DEVICE_IDENT_CAN_INDEX = 0x1018;

        public const Int32 RESTORE_BEHAVIOR_INDEX = 0x1F8A;

        /// <summary>
        /// Each PDO's object sits at its base plus the PDO number counted from zero, e.g. the third
        /// TPDO's mapping is 0x1A00 + 2 = 0x1A02. The four 0x200-wide blocks together fill 0x1400
        /// to 0x1BFF.
        /// </summary>
        public const UInt16 RPDO_TRANSMISSION_INDEX_BASE = 0x1400;
        public const UInt16 TPDO_TRANSMISSION_INDEX_BASE = 0x1800;
        public const UInt16 RPDO_MAPPING_INDEX_BASE = 0x1600;
        public const UInt16 TPDO_MAPPING_INDEX_BASE = 0x1A00;
        public const UInt16 VENDOR_AREA_START = 0x2000;

        public const int PDO_INDEX_START = 0x1400; //5120;
        public const int PDO_INDEX_END = 0x1BFF;   //7167;
        /// <summary>
        /// Subindices inside a PDO communication object (0x14xx or 0x18xx) for transmission type,
        /// inhibit time and event timer.
        /// </summary>
        public const byte PDO_TRANS_TYPE_SUBINDEX = 2;
        public const byte PDO_INHIBITTIME_SUBINDEX = 3;
        public const byte PDO_EVENTTIMER_SUBINDEX = 5;

        public const int NMT_MASTER_INDEX = 0x1F80;
        public const int DEVICE_IDENT_MASTER_INDEX = 0x1F84;
        public const int NMT_INHIBIT_INDEX = 0x102A;
        /// <summary>
        /// Sets bits 0, 1 and 2 (1 + 2 + 4 = 7); the masks below test single bits, 0x40 being 1
        /// &lt;&lt; 6 and 0x10 being 1 &lt;&lt; 4.
        /// </summary>
        public const uint NMT_MASTER_INIT_VALUE = 0x00000007;
        public const uint BIT_6_MASK = 0x00000040;
        public const uint BIT_4_MASK = 0x00000010;
        /// <summary>
        /// Decimal keeps 1.1 exact, so 100 × 1.1m gives 110.0 with no binary rounding.
        /// </summary>
        public const decimal SYNC_MT_SL_RATIO = 1.1m;
        public const int GLOBAL_SYNC_MINIMUM = 3;

        public const int PDO_AREA_START = 0x1400; //5120;
        public const int PDO_AREA_END = 0x1BFF;   //7167;
        public const int CONSUMER_HB_INDEX = 0x1016;
        public const int PRODUCER_HB_INDEX = 0x1017;
        public const Int32 GUARD_TIME = 0x100C;
        public const Int32 LIFETIME_FACTOR = 0x100D;
        public const int RESTORE_INITIAL_VALUE = 0x1;
        public const uint RESTORE_NOTAVAILABLE = 0x0;
        /// <summary>
        /// Under node guarding the life time is guard time times the factor, so these defaults give
        /// 200 × 2 = 400.
        /// </summary>
        public const int GUARDTIME_DEFAULT = 200;
        public const int LIFETIME_FACTOR_DEFAULT = 2;
        public const int SYNC_PERIOD_INDEX = 0x1006;
        public const int MASTER_NODE_ID = 0x7F;
        public const uint SLAVE_MIN_ID = 0x1;
        public const uint SLAVE_MAX_ID = 0x3F;
        public const uint COMMUNICATION_OBJ_START = 0x1000;
        public const uint COMMUNICATION_OBJ_END = 0x1FFF;
        public const UInt16 LGIOINF_LV0_SIZE = 6;
        public const UInt16 LGIOINF_LV1_SIZE = 24;
        public const UInt16 LGIOINF_LV2_SIZE = 4;
        public const UInt16 LGIOINF_LV3_SIZE = 18;
        public const UInt16 LGIOINF_DUMMY_SIZE = 0;
        public const int MAX_ALIAS_CHARS = 18;

        public const string LIBNAME = "NORLATIA";

        public const uint GLOBAL_HEARTBEAT_MINIMUM = 50;
        /// <summary>
        /// Synchronous PDO transmission types run from 1 to 240, counting SYNC messages between
        /// sends; these are that range's two ends.
        /// </summary>
        public const uint PDO_TRANSMISSION_TYPE_1 = 1;
        public const uint PDO_TRANSMISSION_TYPE_240 = 240;
        public const uint SLAVE_HB_MINIMUM = 50;
        public const uint SLAVE_HB_MAXIMUM = 32768;

        public const uint TPDO_DUP_OBJECT = 0x2008117A;
        public const uint TPDO_RPDO_DUP_OBJECT = 0x2008117B;
        public const uint NOMORE_COBID = 0xA008F321;
        /// <summary>
        /// 0xFDFF is 65023.
        /// </summary>
        public const int LGIOCFG_MAX_SIZE = 0xFDFF;
        public const string COBRICK_XML_EXT = @"cobr";

        public const Int32 MODEL_ID_LT4201TAM = 198912;
        public const Int32 MODEL_ID_LT4201TDM = 133376;
        public const Int32 MODEL_ID_LT4301TAM = 67307776;
        public const Int32 MODEL_ID_LT4301TDM = 67242240;
        public const Int32 MODEL_ID_LT4000TAM = 201525504;
        public const Int32 MODEL_ID_LT4000TDM = 201459968;
    }
}
