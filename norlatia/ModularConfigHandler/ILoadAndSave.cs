/*
 * Base for objects that load and save the settings of one configuration control. Its Create
 * overloads pick the concrete class from the control's compile-time type (generic or LORMENEX,
 * analog in or out) and pass each the same ConfigurationData.
 */
using norlatia.GenericIO;
using norlatia.CatalogManager;
using norlatia.LORMENEX_Configuration;

namespace norlatia.ModularConfigHandler
{
	public abstract class ILoadAndSave
	{
		internal abstract void Load();

		internal abstract void Save();

		internal static ILoadAndSave Create( GenericAnalogIN ctrlAnalogIn,
			ConfigurationData pObjects )
		{
			return new Gen_AnalogIn( ctrlAnalogIn, pObjects );
		}

		internal static ILoadAndSave Create( GenericAnalogOUT ctrlAnalogOut,
			ConfigurationData pObjects )
		{
			return new Gen_AnalogOut( ctrlAnalogOut, pObjects );
		}

		internal static ILoadAndSave Create( LORMENEXAnalogIN ctrlAnalogIn,
			ConfigurationData pObjects )
		{
			return new EXM_AnalogIn( ctrlAnalogIn, pObjects );
		}

		internal static ILoadAndSave Create( LORMENEXAnalogOUT ctrlAnalogOut,
			ConfigurationData pObjects )
		{
			return new EXM_AnalogOut( ctrlAnalogOut, pObjects );
		}

	}
}
