/*
 * The data a state is pushed with. Interrupt tells the machine to leave the running state without
 * waiting for its End.
 */
namespace GALNELOR
{
    public interface IFSMContext
    {
        bool Interrupt { get; }
    }
}
