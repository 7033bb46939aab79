/*
 * Bit flags for drop positions around a node; All equals 7.
 */
using System;

namespace GALMETRA.DataManagement.Core.Controls
{
	[Flags]
	internal enum DropLinePositionEnum
	{
		None = 0x0,
		OnNode = 0x1,
		AboveNode = 0x2,
		BelowNode = 0x4,
		All = OnNode | AboveNode | BelowNode
	}
}
