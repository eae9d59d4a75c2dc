// Stand-in for More Effective Coroutines' MovementEffects.Timing. The game only imports the namespace
// (`using MovementEffects;`) and calls nothing in it, so the class is empty.
namespace MovementEffects
{
	public class Timing
	{
	}
}
