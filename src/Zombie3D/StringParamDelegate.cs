/*
 * Callback type for handlers that take one string argument.
 */
namespace Zombie3D
{
    public delegate void StringParamDelegate(string param);
}
