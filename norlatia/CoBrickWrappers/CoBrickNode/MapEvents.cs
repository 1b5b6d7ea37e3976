/*
 * Mapping-event contracts: a generator is bound to an IO point and fires a mapped flag, and a
 * listener receives the object with that flag. PDO settings expose PDO information.
 */
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    public interface IMapEventGenerator
    {
        void SetIOPoint(norlatia.CatalogManager.IOPoint pListener);

        void FireMappedEvent(bool bMapped);
    }

    public interface IMapEventListener
    {
        void Mapped(MappedObjectWrapper pObject, bool bMapped);
    }

    public interface PDOSettingHolder
    {
        PdoInfo _stPDOInfo
        {
            get;
        }

        PdoCommPar _stPdoCommPar
        {
            set;
        }

        PdoConstraint _pPdoConstraint
        {
            get;
        }
    }
}
