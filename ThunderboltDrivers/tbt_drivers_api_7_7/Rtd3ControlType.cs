/*
 * Defines the two RTD3 control request codes: get power (0) and return power (1).
 */
namespace tbt_drivers_api_7_7
{
    internal enum Rtd3ControlType
    {
        GetPower = 0x0,
        ReturnPower = 0x1,
    }
}
