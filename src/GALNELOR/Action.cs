/*
 * The callback without arguments used by the skills and the state contexts.
 */
namespace GALNELOR
{
    public delegate void Action();
}
