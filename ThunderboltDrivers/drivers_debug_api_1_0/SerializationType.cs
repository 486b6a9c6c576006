/*
 * Lists this namespace's serialization formats; Text, valued 0, is the only one.
 */
namespace drivers_debug_api_1_0
{
    public enum SerializationType : int
    {
        Text
    };
}
