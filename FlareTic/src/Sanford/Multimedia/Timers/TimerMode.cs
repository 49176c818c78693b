/*
 * Whether a timer fires once or repeatedly.
 */
namespace Sanford.Multimedia.Timers
{
	public enum TimerMode
	{
		OneShot,
		Periodic
	}
}
