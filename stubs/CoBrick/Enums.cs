// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The object codes and the
// data type code that the engine reports in ObjectInfoEDS.
namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>CANopen object codes as the engine reports them in ObjectInfoEDS.dwObjectType.</summary>
    public enum ObjectType : uint
    {
        eObjectTypeVar = 7,
        eObjectTypeArray = 8,
        eObjectTypeRecord = 9
    }

    /// <summary>CANopen data type indices as the engine reports them in ObjectInfoEDS.dwDataType.</summary>
    public enum DataType : uint
    {
        eDataTypeVoid = 0
    }
}
