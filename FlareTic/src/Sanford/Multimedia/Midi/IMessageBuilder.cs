/*
 * Contract for an object that builds a message when Build is called.
 */
namespace Sanford.Multimedia.Midi
{
	public interface IMessageBuilder
	{
		void Build();
	}
}
