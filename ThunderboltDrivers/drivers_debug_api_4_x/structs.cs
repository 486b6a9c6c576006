namespace drivers_debug_api_4_x
{
}
