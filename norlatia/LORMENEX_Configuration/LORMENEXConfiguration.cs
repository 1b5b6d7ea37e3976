/*
 * Contracts for module configuration: visitor acceptance, channel selectors, standard IO warnings,
 * setting panels that load and confirm ConfigurationData, and a module configuration DLL. The
 * result enums give the outcomes of inserting, configuring and structure-checking modules.
 */
using System.Collections.Generic;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    internal interface Acceptor
    {
        void Accept(Visitor pVisitor);
    }

    public enum ConfigureModuleCode
    {
        OK = 0,
        Canceled = 1
    }

    internal interface IChannelSelector
    {
        ChannelSelector _pChannelSelector
        {
            get;
        }
    }

    internal interface IStandardIOWarner
    {
        void SetStandardIOWarner(StandardIOWarner pStandardIO);
    }

    public enum InsertModuleCode
    {
        OK = 0,
        IOMapping = 1,
        MaxModule = 2,
        CoBrickError = 3,
        TooManySubIndex = 4,
        VariableAssigned = 5,
        BadModule = 6,
        AddressGap = 7,
        VariableLocation = 8,
        IOMapping_VariableLocation = 9,
        Warnings = 10,
        ForceEnabled = 11,
        SemiStaticForceEnabled = 12,
        DuplicateFixedObject = 13
    }

    public interface ModuleConfigDll
    {
        /// <summary>
        /// Checks a module ID at a position against the modules already present and the supported
        /// ones; a failing result names the limit that was reached, such as module count,
        /// consumption, inputs or outputs.
        /// </summary>
        StructureResultLORMENEX CheckAddModuleAllowd(List<ushort> lstModules, ushort usModuleID, int iPosition, Dictionary<ushort, Module> lstSupported);

        ConfigureModuleCode OpenModuleConfig(ConfigurationData pConfData, bool bShowHeaderIcon);
    }

    public interface SettingPanel
    {
        void ConfirmSettings();

        void LoadSettings(ConfigurationData pConfData);
    }

    public enum StructureResultLORMENEX
    {
        OK = 0,
        TooManyModules = 1,
        TooMuchConsumption = 2,
        TooManyInput = 3,
        TooManyOutput = 4
    }
}
