/*
 * Names the two capabilities that IScrutinizable.GetCapabilities can report.
 */
namespace ThunderboltVisualScrutinizer
{
    public enum IScrutinizableTypes
    {
        ObjectInfoReflections,
        ObjectsTree
    }
}
