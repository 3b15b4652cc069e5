/*
 * Names the two kinds of staged file action applied after an update.
 */
namespace Dranefen.PendingProcessor
{
	enum PendingActionType
	{
		Copy,
		Delete
	}
}
