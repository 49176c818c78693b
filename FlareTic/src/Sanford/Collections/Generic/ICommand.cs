/*
 * Internal command contract with Execute and Undo, for operations that can be reversed.
 */
namespace Sanford.Collections.Generic
{
	internal interface ICommand
	{
		void Execute();
		void Undo();
	}
}
